using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.Application.Core;

namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// List of the stored switch test results, newest first. A tap opens the result's detail; the
    /// delete manager removes the checked results.
    /// </summary>
    public class ResultsForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnDelete;
        private ucListBox listBox;
        private List<SwitchInfo> selectedItems = new List<SwitchInfo>();
        private bool isDeleteStyle = false;

        /// <param name="deletable">True offers the delete manager.</param>
        public ResultsForm(bool deletable)
        {
            InitializeComponent();
            SuspendLayout();
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += TopButton_Tapped;
            this.toolBar.BottomButton.Image = ImagesManager.File_Delete;
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += BottomButton_Tapped;
            this.btnDelete.Image = ImagesManager.File_DeleteMgr;
            this.btnDelete.Enabled = deletable;

            this.listBox = new ucListBox(true);
            this.listBox.GetData = new ucListBox.GetDataHandler(GetData);
            this.listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            this.listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            this.listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            this.listBox.Location = new Point(0, 60);
            this.listBox.Size = new Size(540, 420);
            this.listBox.TotalItemCount = SwitchTestDataManager.GetCount();
            this.listBox.Parent = this;

            IsDeleteStyle = false;
            ResumeLayout(false);
        }

        /// <summary>
        /// In delete style a tap checks a row and the bottom button deletes the checked rows.
        /// </summary>
        private bool IsDeleteStyle
        {
            get { return this.isDeleteStyle; }
            set
            {
                this.isDeleteStyle = value;
                this.selectedItems.Clear();
                this.toolBar.BottomButton.Visible = value;
                this.btnDelete.Visible = !value;
                this.listBox.ItemStyle = value ? ListItemStyle.DeleteStyle : ListItemStyle.NormalStyle;
                this.listBox.Update();
            }
        }

        private void Reload()
        {
            this.selectedItems.Clear();
            this.listBox.TotalItemCount = SwitchTestDataManager.GetCount();
            this.listBox.ScrollerPos = 0;
            this.listBox.Update();
        }

        private List<object> GetData(int index, int count)
        {
            return SwitchTestDataManager.LoadHeadPage(index, count).ConvertAll<object>(info => info);
        }

        private void DrawItem(Graphics g, LBItem item)
        {
            SwitchInfo info = item.BindingContext as SwitchInfo;
            Rectangle rect = new Rectangle(item.Rect.X + 4, item.Rect.Y, item.Rect.Width - 14 - item.TailImage.Width, item.Rect.Height);
            int halfWidth = rect.Width / 2;
            int halfHeight = rect.Height / 2;
            g.DrawString(info.Name, item.TextFont, item.TextBrush, new Rectangle(rect.Left, rect.Top, halfWidth, halfHeight), ucListBox.MiddleLeftFormat);
            g.DrawString(info.Operator, item.SecondTextFont, item.TextBrush, new Rectangle(rect.Left, rect.Top + halfHeight, halfWidth, halfHeight), ucListBox.MiddleLeftFormat);
            g.DrawString(info.Note, item.SecondTextFont, item.TextBrush, new Rectangle(rect.Left + halfWidth, rect.Top, halfWidth, halfHeight), ucListBox.MiddleRightFormat);
            g.DrawString(info.StartTime.ToDateTimeString(" "), item.SecondTextFont, item.TextBrush, new Rectangle(rect.Left + halfWidth, rect.Top + halfHeight, halfWidth, halfHeight), ucListBox.MiddleRightFormat);
        }

        private Image GetTailImage(LBItem item)
        {
            return IsDeleteStyle ? ImagesManager.List_UnChecked : ImagesManager.DetailArrow;
        }

        private void OnItemClicked(LBItem item)
        {
            SwitchInfo info = item.BindingContext as SwitchInfo;
            if (IsDeleteStyle)
            {
                if (item.TailImage == ImagesManager.List_UnChecked)
                {
                    item.TailImage = ImagesManager.List_Checked;
                    this.selectedItems.Add(info);
                }
                else
                {
                    item.TailImage = ImagesManager.List_UnChecked;
                    this.selectedItems.Remove(info);
                }
                this.listBox.InvalidateLBItem(item, true);
                return;
            }

            info = SwitchTestDataManager.LoadInfo(info.Guid);
            if (info == null)
            {
                return;
            }
            using (ResultDetailForm form = new ResultDetailForm(info))
            {
                // The detail form closes with OK when it deleted the result.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    Reload();
                }
            }
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            IsDeleteStyle = true;
        }

        private void TopButton_Tapped(object sender, EventArgs e)
        {
            if (IsDeleteStyle)
            {
                IsDeleteStyle = false;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            if (this.selectedItems.Count == 0)
            {
                return;
            }
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_AskToDeleteSelectItems"),
                StringsManager.GetString("DRADETO_Applications_SwitchTest"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                foreach (SwitchInfo info in this.selectedItems)
                {
                    SwitchTestDataManager.DeleteInfo(info.Guid);
                }
                Reload();
            }
        }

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
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.btnDelete = new ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_Results";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Results";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new Point(10, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new EventHandler(this.btnDelete_Tapped);
            // 
            // ResultsForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ResultsForm";
            this.Text = "ResultsForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
