/*
 * Maintenance record manager: it loads every RepairInfo from the JSON profile files in a
 * storage-card folder and shows them in a virtual list box. The list box pulls pages through
 * GetData and paints rows through DrawItem. The Add button opens RepairInfoForm and appends an
 * accepted record to the yearly profile file for its repair date. The Delete button enters a mode
 * where rows are checked and the bottom button deletes them after confirmation. After each add or
 * delete, the whole folder is reloaded and the list count is reset. DeleteMode swaps the toolbar
 * buttons and the list style. The top button leaves delete mode or, outside it, cancels the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using SelreFen.Application.Core;
using System.IO;
namespace DRADETO.UI.Setup.Service.Maintenance
{
    public class RepairInfoMgrForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnAdd;
        private ucToolButton btnDelete;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnAdd = new DRADETO.Windows.Forms.ucToolButton();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "Maintenance_Record";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(540, 55);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Maintenance Record";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Both;
            //
            // btnAdd
            //
            this.btnAdd.IsDownBorder = true;
            this.btnAdd.Location = new System.Drawing.Point(10, 90);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 80);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.TransParent = true;
            this.btnAdd.Tapped += new System.EventHandler(this.btnAdd_Tapped);
            //
            // btnDelete
            //
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(10, 180);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = true;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);
            // 
            // RepairInfoMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RepairInfoMgrForm";
            this.Text = "RepairInfoForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        #region 变量属性
        /// <summary>
        /// The folder and base file name are passed with PeriodType.Year to TimeSpanJsonProfile Add
        /// and Delete. GetAllInfos reads every file in this folder, whatever its name.
        /// </summary>
        string FOLDER = @"\Storage_Card\Maintenance";
        string FILENAME = "Maintenance";
        private System.ComponentModel.IContainer components = null;

        private ucListBox _listBox = null;
        /// <summary>
        /// Holds the records checked while in delete mode. Every DeleteMode assignment clears it,
        /// so picks never carry over from an earlier session.
        /// </summary>
        List<RepairInfo> _selectedInfos = new List<RepairInfo>();
        List<RepairInfo> _allRepairInfos = new List<RepairInfo>();

        private bool _deleteMode = false;
        /// <summary>
        /// Entering delete mode shows the bottom button with the delete image, hides Add and
        /// Delete, and switches the list to multi-select. Leaving it reverses all three. The null
        /// check allows the property to be set before InitialListBox has created the list.
        /// </summary>
        private bool DeleteMode
        {
            get { return _deleteMode; }
            set
            {
                _deleteMode = value;
                if (_deleteMode)
                {
                    this.toolBar.BottomButton.Visible = true;
                    this.toolBar.BottomButton.Image = ImagesManager.File_Delete;
                    this.btnDelete.Visible = this.btnAdd.Visible = false;
                    this._selectedInfos.Clear();
                    if (this._listBox != null)
                    {
                        this._listBox.ItemStyle = ListItemStyle.Multi;
                        this._listBox.Update();
                    }
                }
                else
                {
                    this.toolBar.BottomButton.Visible = false;
                    this.btnDelete.Visible = this.btnAdd.Visible = true;
                    this._selectedInfos.Clear();
                    if (this._listBox != null)
                    {
                        this._listBox.ItemStyle = ListItemStyle.Single;
                        this._listBox.Update();
                    }
                }
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// GetAllInfos must run before InitialListBox, which copies the loaded count into
        /// TotalItemCount. Add is always shown, but Delete is shown only for Administrator or
        /// Technician. This visibility is set after DeleteMode=false, so it overrides the setter's
        /// "show both".
        /// </summary>
        public RepairInfoMgrForm(CalibrationRole role)
        {
            this.InitializeComponent();
            this.SuspendLayout();
            this.btnAdd.Image = ImagesManager.File_Add;
            this.btnDelete.Image = ImagesManager.File_DeleteMgr;

            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);

            GetAllInfos();
            this.InitialListBox();
            this.DeleteMode = false;
            this.btnAdd.Visible = true;
            this.btnDelete.Visible = role == CalibrationRole.Administrator || role == CalibrationRole.Technician;
            this.ResumeLayout(false);
        }

        private void GetAllInfos()
        {
            _allRepairInfos.Clear();
            string[] fileNames = new string[] { };
            // A missing folder is created and leaves the list empty. Otherwise all file paths are
            // read.
            if (!Directory.Exists(FOLDER))
                Directory.CreateDirectory(FOLDER);
            else
                fileNames = Directory.GetFiles(FOLDER);
            List<string> allFiles = fileNames.ToList();
            // Files are sorted by path, and each file's records are appended in order. A file that
            // fails to load is skipped silently.
            allFiles.Sort();
            for (int i = 0; i < allFiles.Count; i++)
            {
                TimeSpanJsonProfile<RepairInfo> profile;
                if (TimeSpanJsonProfile<RepairInfo>.LoadProfile(allFiles[i], out profile))
                    _allRepairInfos.AddRange(profile.Data);
            }
        }
        private void InitialListBox()
        {
            this._listBox = new ucListBox(true);
            this._listBox.GetData = new ucListBox.GetDataHandler(GetData);
            this._listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            this._listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            this._listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);

            this._listBox.ItemHeight = 55;
            this._listBox.Location = new System.Drawing.Point(5, 55);
            this._listBox.Size = new System.Drawing.Size(530, 420);
            this._listBox.Visible = true;
            this._listBox.TotalItemCount = _allRepairInfos.Count;
            this._listBox.Parent = this;
        }
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rect = new Rectangle(
                lbItem.Rect.X,
                lbItem.Rect.Y,
                lbItem.Rect.Width - 10,
                lbItem.Rect.Height);

            Font TextFont = lbItem.TextFont;
            Font secondTextFont = lbItem.SecondTextFont;
            Brush TextBrush = lbItem.TextBrush;

            // Each row is split into two text columns. With a 530-pixel item, rect is 520 wide,
            // and with a 20-pixel tail image each column is (520-20-10)/2 = 245. Brief info fills
            // the left column at full height, the date the upper right half and the operator the
            // lower right half.
            int itemWidth = (rect.Width - lbItem.TailImage.Width - 10) / 2;
            int itemHeight = rect.Height / 2;

            // The bound objects are the RepairInfo instances returned by GetData.
            RepairInfo info = lbItem.BindingContext as RepairInfo;
            g.DrawString(info.BriefInfo, TextFont, TextBrush, new Rectangle(rect.Left + 14, rect.Top, itemWidth, rect.Height), ucGenericPageList<RepairInfo, RepairInfo>.MiddleLeftFormat);
            g.DrawString(info.RepairDate.ToString("yyyy-MM-dd"), TextFont, TextBrush, new Rectangle(rect.Left + 14 + itemWidth, rect.Top, itemWidth, itemHeight), ucGenericPageList<RepairInfo, RepairInfo>.MiddleRightFormat);
            g.DrawString(info.Operator, TextFont, TextBrush, new Rectangle(rect.Left + 14 + itemWidth, rect.Top + itemHeight, itemWidth, itemHeight), ucGenericPageList<RepairInfo, RepairInfo>.MiddleRightFormat);
        }
        private List<object> GetData(int index, int count)
        {
            int totalCount = _allRepairInfos.Count;
            // The read is clamped at the end of the list. With 12 records, index 10 and count 5,
            // readCount is 2, so GetRange(10, 2) is used.
            int readCount = index + count > totalCount ? totalCount - index : count;

            List<RepairInfo> data = _allRepairInfos.GetRange(index, readCount);

            List<object> returnInfo = data.ConvertAll<object>(x => x);
            return returnInfo;
        }
        private void OnItemClicked(LBItem item)
        {
            if (DeleteMode)
            {
                // Check state is read from the tail image reference itself. _selectedInfos is kept
                // in step by adding or removing the same record.
                if (item.TailImage == ImagesManager.List_UnChecked)
                {
                    item.TailImage = ImagesManager.List_Checked;
                    this._selectedInfos.Add(item.BindingContext as RepairInfo);
                }
                else
                {
                    item.TailImage = ImagesManager.List_UnChecked;
                    this._selectedInfos.Remove(item.BindingContext as RepairInfo);
                }
            }
            else 
            {
                // Outside delete mode, tapping a row only shows its repair content in a message
                // box.
                IMessageBox.Show((item.BindingContext as RepairInfo).RepairContent, StringsManager.GetString("Maintenance_RepairContent"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private Image GetTailImage(LBItem item)
        {
            // New or redrawn rows start unchecked in delete mode and show a detail arrow
            // otherwise.
            if (DeleteMode)
                return ImagesManager.List_UnChecked;
            else
                return ImagesManager.DetailArrow;
        }
        
        #endregion
        #region 事件
        /// <summary>
        /// In delete mode the top button only leaves the mode and keeps the dialog open. Otherwise
        /// it closes the dialog with Cancel.
        /// </summary>
        private void TopButton_Tapped(object sender, EventArgs e)
        {
            if (DeleteMode)
            {
                this.SuspendLayout();
                DeleteMode = false;
                this._listBox.Update();
                this.ResumeLayout();
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
        }
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // With nothing selected, tapping delete does nothing and stays in delete mode.
            if (this._selectedInfos.Count>0)
            {
                DialogResult result = IMessageBox.Show(StringsManager.GetString("Documenting_Msg_DeleteSelected"), StringsManager.GetString("DRADETO_Setup_Maintenance"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    foreach (RepairInfo info in _selectedInfos)
                        TimeSpanJsonProfile<RepairInfo>.Delete(info, FOLDER, FILENAME, PeriodType.Year, info.RepairDate);
                    // The folder is reloaded instead of removing items from memory, so the list
                    // reflects what is actually left on disk. Leaving delete mode then clears the
                    // selection.
                    GetAllInfos();
                    this._listBox.TotalItemCount = _allRepairInfos.Count;
                    this._listBox.Update();
                    DeleteMode = false;
                }
            }
        }
        private void btnAdd_Tapped(object sender, EventArgs e)
        {
            RepairInfoForm form = new RepairInfoForm();
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The record is written to the file for its repair date's year. The whole folder
                // is then reloaded so the new record appears in sorted file order.
                TimeSpanJsonProfile<RepairInfo>.Add(form.Info, FOLDER, FILENAME, PeriodType.Year, form.Info.RepairDate);
                GetAllInfos();
                this._listBox.TotalItemCount = _allRepairInfos.Count;
                this._listBox.Update();
            }
            // The form is disposed whether the dialog returned OK or not.
            form.Dispose();
        }
        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            DeleteMode = true;
        }
        #endregion
    }
}
