/*
 * Lists stored temperature logging records in a paged list box and lets the user open one record
 * or delete several. The list box pulls rows on demand through GetData, draws them with DrawItem,
 * and takes its total count from TemControlDataManager. IsDeleteStyle switches between two modes.
 * In browse mode a tap opens ResultDetailForm. In delete mode taps toggle check marks collected in
 * selectedItems, and the bottom toolbar button removes the checked records and their files after a
 * confirmation. The top toolbar button leaves delete mode, or in browse mode closes the form with
 * Cancel.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Core.Module;

using DRADETO.Resources;
using SelreFen.OS;
using SelreFen.Application.Core;
#endregion

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    public class ResultsForm : ucForm
    {        
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        ucToolButton btnDelete;
        ucListBox _listBox = null;
        /// <summary>
        /// Records checked in delete mode. The list is emptied on every mode change and after a
        /// delete.
        /// </summary>
        List<TemControlDataLoggingInfo> selectedItems = new List<TemControlDataLoggingInfo>();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_Results";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Results";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ((DRADETO.UI.Components.TitleButtons)(((DRADETO.UI.Components.TitleButtons.Menu | DRADETO.UI.Components.TitleButtons.Help) 
            | DRADETO.UI.Components.TitleButtons.Reset)));
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(10, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDeleteMgr_Tapped);
            // 
            // ResultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultsForm";
            this.Text = "ResultsForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private bool _isDeleteStyle = false;
        /// <summary>
        /// Every assignment, even of the current value, clears the selection and swaps which
        /// toolbar button is visible. The list box is restyled only once it exists.
        /// </summary>
        private bool IsDeleteStyle
        {
            get { return _isDeleteStyle; }
            set
            {
                _isDeleteStyle = value;
                if (_isDeleteStyle)
                {
                    this.toolBar.BottomButton.Visible = true;
                    this.btnDelete.Visible = false;
                    selectedItems.Clear();
                    if (_listBox != null)
                    {
                        _listBox.ItemStyle = ListItemStyle.DeleteStyle;
                        _listBox.Update();
                    }
                    
                }
                else
                {
                    this.toolBar.BottomButton.Visible = false;
                    this.btnDelete.Visible = true;
                    selectedItems.Clear();
                    if (_listBox != null)
                    {
                        _listBox.ItemStyle = ListItemStyle.NormalStyle;
                        _listBox.Update();
                    }
                }
            }
        }

        public ResultsForm()
        {
            InitializeComponent();
            SuspendLayout();

            // DialogResult None keeps a tap on the top button from closing the form by itself, so
            // TopButton_Tapped decides what happens.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += TopButton_Tapped;
            this.toolBar.TopButton.Image = ImagesManager.Back;

            this.toolBar.BottomButton.Image = ImagesManager.File_Delete;
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += BottomButton_Tapped;

            this.btnDelete.Image = ImagesManager.File_DeleteMgr;

            // The list box must exist before IsDeleteStyle is set, so that the setter can apply
            // the normal item style to it.
            InitialListBox();
            this.IsDeleteStyle = false;

            ResumeLayout(false);
        }
 
        void TopButton_Tapped(object sender, EventArgs e)
        {
            // In delete mode Back only returns to browse mode and drops the selection. The form
            // closes only from browse mode.
            if (IsDeleteStyle)
            {
                SuspendLayout();
                IsDeleteStyle = false;
                _listBox.Update();
                ResumeLayout();
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        void InitialListBox()
        {   
            _listBox = new ucListBox(true);
            _listBox.GetData = new ucListBox.GetDataHandler(GetData);
            _listBox.DrawItem = new ucListBox.DrawItemHandler(this.DrawItem);
            _listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            _listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            _listBox.Location = new Point(0, 60);
            _listBox.Size = new Size(540, 420);
            _listBox.Visible = true;
            // The count is read once here and refreshed only after a delete.
            _listBox.TotalItemCount = TemControlDataManager.GetCount();
            _listBox.Parent = this;
        }

        void DrawItem(Graphics g, LBItem lbItem)
        {
            // Layout example: a row 540 wide and 80 high with a 40-wide tail image gives a
            // 530-wide draw area, so halfWidth is 245 and halfHeight is 40.
            Rectangle itemRect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            TemControlDataLoggingInfo overHaulSettingData = lbItem.BindingContext as TemControlDataLoggingInfo;

            Font font = lbItem.TextFont;
            Font font2 = lbItem.SecondTextFont;
            Brush brush = lbItem.TextBrush;

            int halfWidth = (itemRect.Width - lbItem.TailImage.Width) / 2;

            int halfHeight = itemRect.Height / 2;
            // The left column starts 4 pixels in, with the name on the top half and the operator
            // below. The right column starts at halfWidth and holds the note above and the start
            // time below, right aligned.
            g.DrawString(overHaulSettingData.Name, font, brush, new Rectangle(itemRect.Left + 4, itemRect.Top, halfWidth, halfHeight), ucGenericPageList<TemControlDataLoggingInfo, TemControlDataLoggingInfo>.MiddleLeftFormat);
            g.DrawString(overHaulSettingData.Operator, font2, brush, new Rectangle(itemRect.Left + 4, itemRect.Top + halfHeight, halfWidth, halfHeight), ucGenericPageList<TemControlDataLoggingInfo, TemControlDataLoggingInfo>.MiddleLeftFormat);

            g.DrawString(overHaulSettingData.Note, font2, brush, new Rectangle(itemRect.Left + halfWidth, itemRect.Top, halfWidth, halfHeight), ucGenericPageList<TemControlDataLoggingInfo, TemControlDataLoggingInfo>.MiddleRightFormat);
            g.DrawString(overHaulSettingData.StartTime.ToDateTimeString(" "), font2, brush, new Rectangle(itemRect.Left + halfWidth, itemRect.Top + halfHeight, halfWidth, halfHeight), ucGenericPageList<TemControlDataLoggingInfo, TemControlDataLoggingInfo>.MiddleRightFormat);
          
         }

        List<object> GetData(int index, int count)
        {
            // Called by the list box with a start index and count for the rows it needs. Records
            // are returned as objects, which become each row's BindingContext.
            List<TemControlDataLoggingInfo> infos = TemControlDataManager.LoadInfos(index, count);
            List<object> range = infos.ConvertAll<object>(info => info);
            return range;
        }
        
        void OnItemClicked(LBItem item)
        {
            if (IsDeleteStyle)
            {
                // The check state is kept only in the tail image reference, which is compared
                // against ImagesManager.List_UnChecked.
                if ((item.TailImage == ImagesManager.List_UnChecked))
                {
                    item.TailImage = ImagesManager.List_Checked;
                    selectedItems.Add(item.BindingContext as TemControlDataLoggingInfo);
                }
                else
                {
                    item.TailImage = ImagesManager.List_UnChecked;
                    selectedItems.Remove(item.BindingContext as TemControlDataLoggingInfo);
                }
            }
            else
            {
                // The row holds the listed record. The full record is reloaded by Guid before the
                // detail form opens, and the form is disposed once it closes.
                TemControlDataLoggingInfo info = TemControlDataManager.LoadInfo((item.BindingContext as TemControlDataLoggingInfo).Guid);
                ResultDetailForm detailForm = new ResultDetailForm(info);
                detailForm.ShowDialog();
                detailForm.Dispose();
            }
        }

        Image GetTailImage(LBItem item)
        {
            if (IsDeleteStyle)
            {
                // In delete mode every row the list box asks for starts with the unchecked mark.
                return ImagesManager.List_UnChecked;
            }

            return ImagesManager.DetailArrow;
        }


        private void btnDeleteMgr_Tapped(object sender, EventArgs e)
        {
            IsDeleteStyle = true;      
        }

        void BottomButton_Tapped(object sender, EventArgs e)
        {
            // With nothing checked, the tap does nothing.
            if (selectedItems!=null && selectedItems.Count>0)
            {
                if (DialogResult.OK == IMessageBox.Show(
                StringsManager.GetString("DRADETO_Apps_AskToDeleteSelectItems"),
                StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Warning))
            {
                for (int i = 0; i < selectedItems.Count; i++)
                {
                    // Each record is removed from the store before its data and image files are
                    // deleted.
                    TemControlDataManager.DeleteInfo(selectedItems[i].Guid);
                    System.IO.File.Delete(selectedItems[i].DataFilePath);
                    System.IO.File.Delete(selectedItems[i].DataImagePath);
                }
                _listBox.TotalItemCount = TemControlDataManager.GetCount();
                // The count is refreshed and the list scrolled back to the top, so it is redrawn
                // from the remaining records. The form stays in delete mode.
                _listBox.ScrollerPos = 0;
                _listBox.Update();
                selectedItems.Clear();

                
            }
        }
        }
    }
}
