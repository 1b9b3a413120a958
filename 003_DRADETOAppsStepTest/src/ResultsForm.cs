/*
 * Shows a paged list of stored step test results, from which the user can open one result or
 * delete several. The list box pulls each page through GetData, draws rows with DrawItem and sends
 * taps to OnItemClicked. The IsDeleteStyle flag switches between browse mode, where a tap opens a
 * ResultForm, and delete mode, where a tap toggles a check mark and records the item in
 * selectedItems. The bottom toolbar button then deletes every checked record and recounts the
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;

namespace DRADETO.Apps.StepTest
{
	public class ResultsForm : ucForm
	{
		ucToolBar toolBar;
        ucTitleBar titleBar;

        ucListBox listBox = null;
        /// <summary>
        /// Results checked while in delete mode. The list is cleared on every mode change and after
        /// a deletion, so it never outlives the mode it was built in.
        /// </summary>
        List<StepTestResult> selectedItems = new List<StepTestResult>();

        bool _isDeleteStyle = false;
        /// <summary>
        /// The setter always clears the selection, even when the value does not change. It swaps
        /// which delete button is visible: the bottom toolbar button confirms deletion, and
        /// btnDelete enters delete mode. It then redraws the list in the matching item style, or
        /// skips this if the list is not built yet.
        /// </summary>
        bool IsDeleteStyle
        {
            get
            {
                return _isDeleteStyle;
            }
            set
            {
                _isDeleteStyle = value;
                if (_isDeleteStyle == true)
                {
                    toolBar.BottomButton.Visible = true;
                    btnDelete.Visible = false;
                    selectedItems.Clear();
                    if (listBox != null)
                    {
                        listBox.ItemStyle = ListItemStyle.DeleteItem;
                        listBox.Update();
                    }
                }
                else
                {
                    toolBar.BottomButton.Visible = false;
                    btnDelete.Visible = true;
                    selectedItems.Clear();
                    if (listBox != null)
                    {
                        listBox.ItemStyle = ListItemStyle.OnlyText;
                        listBox.Update();
                    }
                }
            }
        }
        ucToolButton btnDelete;


        private System.ComponentModel.IContainer components = null;

		public ResultsForm()
		{
			InitializeComponent();
            
            this.SuspendLayout();

            // DialogResult.None keeps a tap from closing the dialog by itself, so TopButton_Tapped
            // decides whether to leave delete mode or cancel.
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += TopButton_Tapped;
            toolBar.TopButton.Image = ImagesManager.Back;

            toolBar.BottomButton.Image = ImagesManager.File_Delete;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;

            btnDelete.Image = ImagesManager.File_DeleteMgr;

            // The list is built before the mode is set, so the setter applies the OnlyText style
            // to an existing list box.
            InitialListBox();
            IsDeleteStyle = false;
            this.ResumeLayout(false);
		}

        void TopButton_Tapped(object sender, EventArgs e)
        {
            // In delete mode, the back button returns to browse mode instead of closing the form.
            if (IsDeleteStyle == true)
            {
                this.SuspendLayout();
                IsDeleteStyle = false;
                listBox.Update();
                this.ResumeLayout();
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void InitialListBox()
        {
            listBox = new ucListBox(true);
            // The list box calls back into this form for paging, drawing, taps and the right-hand
            // image of each row.
            listBox.GetData = new ucListBox.GetDataHandler(this.GetData);
            listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);

            listBox.Location = new System.Drawing.Point(0, 60);
            listBox.Size = new System.Drawing.Size(540, 420);
            listBox.Visible = true;
            // The item count is read only here and after a deletion, so records added elsewhere
            // while the form is open are not counted.
            listBox.TotalItemCount = StepTestDataManager.GetCount();
            listBox.Parent = this;
        }

        private void DrawItem(Graphics g, LBItem lbItem)
        {
            // Each row is split into a 2x2 grid left of the tail image. For example, a 540-wide
            // row gives r.Width 530; with a 32-wide tail image, halfWidth is 249. Operator and
            // note fill the left column, and the date sits in the lower right cell starting at
            // r.Left + 249.
            Rectangle r = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            StepTestResult info = lbItem.BindingContext as StepTestResult;
            Font font = lbItem.TextFont;
            Font smallFont = lbItem.SecondTextFont;
            Brush b = lbItem.TextBrush;
            int halfWidth = (r.Width - lbItem.TailImage.Width) / 2;
            int halfHeight = r.Height / 2;
            g.DrawString(info.RecordOperator.ToString(), smallFont, b, new Rectangle(r.Left + 4, r.Top, halfWidth, halfHeight), ucGenericPageList<StepTestResult,StepTestResult>. MiddleLeftFormat);
            g.DrawString(info.RecordNote, smallFont, b, new Rectangle(r.Left + 4, r.Top + halfHeight, halfWidth, halfHeight), ucGenericPageList<StepTestResult, StepTestResult>.MiddleLeftFormat);
            string dateString = DateTimeEx.ToDateTimeString(info.RecordDate, " ");
            g.DrawString(dateString, smallFont, b, new Rectangle(r.Left + halfWidth, r.Top + halfHeight, halfWidth, halfHeight), ucGenericPageList<StepTestResult, StepTestResult>.MiddleRightFormat);
        }

        private List<object> GetData(int index, int count)
        {
            List<object> data = null;
            // Loads count records starting at index and exposes them as plain objects for the list
            // box.
            List<StepTestResult> massInfo = StepTestDataManager.LoadHeadPage(index, count);
            data = massInfo.ConvertAll<object>((info) => info);  
            return data;
        }

        private void OnItemClicked(LBItem item)
        {
            if (IsDeleteStyle == true)
            {
                // The toggle compares image references, which works because GetTailImage hands out
                // the shared List_UnChecked instance in delete mode.
                if (item.TailImage == ImagesManager.List_UnChecked)
                {
                    item.TailImage = ImagesManager.List_Checked;
                    selectedItems.Add(item.BindingContext as StepTestResult);
                }
                else
                {
                    item.TailImage = ImagesManager.List_UnChecked;
                    selectedItems.Remove(item.BindingContext as StepTestResult);
                }
            }
            else
            {
                // The full record is reloaded by Guid, because list rows come from LoadHeadPage.
                StepTestResult info = StepTestDataManager.LoadInfo((item.BindingContext as StepTestResult).Guid);
                // Opening the result view requires loaded test data whose series at index 1 has at
                // least one point; otherwise only an error box is shown. A missing series is
                // treated as no data.
                if ((info.TestData != null) && info.TestData.Points.ContainsKey(1) && (info.TestData.Points[1].Count != 0))
                {
                    // The using block disposes the modal result view once it closes.
                    using (ResultForm form = new ResultForm(info))
                    {
                        form.ShowDialog();
                    }
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_StepTest_NoResultData"),
                    StringsManager.GetString("DRADETO_Apps_StepTest"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Delete mode shows an unchecked box on every row; browse mode shows a detail arrow.
        /// </summary>
        private Image GetTailImage(LBItem item)
        {
            if (IsDeleteStyle == true)
            {
                return ImagesManager.List_UnChecked;
            }
            return ImagesManager.DetailArrow;
        }

        void BottomButton_Tapped(object sender, EventArgs e)
        {
            // With nothing checked, the tap does nothing and no confirmation is asked.
            if (selectedItems != null && selectedItems.Count > 0)
            {
                if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_AskToDeleteSelectItems"),
                    StringsManager.GetString("DRADETO_Apps_StepTest"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
                {
                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        StepTestDataManager.DeleteInfo(selectedItems[i].Guid);
                    }
                    // After deleting, the count is reloaded and the list is scrolled back to the
                    // top, since earlier positions may no longer exist. The form stays in delete
                    // mode.
                    listBox.TotalItemCount = StepTestDataManager.GetCount();
                    listBox.ScrollerPos = 0;
                    listBox.Update();
                    selectedItems.Clear();
                }
            }
        }

        void btnDelete_Tapped(object sender, EventArgs e)
        {
            // Entering delete mode hides this button and shows the confirm-delete button in its
            // place.
            IsDeleteStyle = true;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer components are disposed here. The list box is a child control and is
			// disposed with the form's controls.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.btnDelete = new ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Bottom;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_StepTest_RecordList";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 16;
            this.titleBar.Title = "Record List";
            // 
            // btnDelete
            //
            this.btnDelete.Font = new System.Drawing.Font("SimSun", 9F, FontStyle.Regular);
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(10, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);
            // 
            // ResultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ResultsForm";
            this.Text = "ControllerSettingForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion
	}
}
