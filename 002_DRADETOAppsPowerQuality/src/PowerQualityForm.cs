using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.Application.Core;

namespace DRADETO.Apps.PowerQuality
{
    /// <summary>
    /// Lists the power quality records, newest first. The add button records the supply the controller
    /// board measures now; a tap on a row shows it; the delete manager removes the checked rows.
    /// </summary>
    public class PowerQualityForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnRecord;
        private ucToolButton btnDelete;
        private ucListBox listBox;
        private List<PowerInfo> selectedItems = new List<PowerInfo>();
        private bool isDeleteStyle = false;

        public PowerQualityForm()
        {
            InitializeComponent();
            SuspendLayout();
            this.titleBar.Title = StringsManager.GetString("DRADETO_Applications_PowerQuality");

            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += TopButton_Tapped;
            this.toolBar.BottomButton.Image = ImagesManager.File_Delete;
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += BottomButton_Tapped;
            this.btnRecord.Image = ImagesManager.Add;
            this.btnDelete.Image = ImagesManager.File_DeleteMgr;

            this.listBox = new ucListBox(true);
            this.listBox.GetData = new ucListBox.GetDataHandler(GetData);
            this.listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            this.listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            this.listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            this.listBox.Location = new Point(0, 60);
            this.listBox.Size = new Size(540, 420);
            this.listBox.TotalItemCount = PowerQualityDataManager.GetCount();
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
                this.btnRecord.Visible = !value;
                this.listBox.ItemStyle = value ? ListItemStyle.DeleteStyle : ListItemStyle.NormalStyle;
                this.listBox.Update();
            }
        }

        private List<object> GetData(int index, int count)
        {
            return PowerQualityDataManager.LoadHeadPage(index, count).ConvertAll<object>(info => info);
        }

        private void DrawItem(Graphics g, LBItem item)
        {
            PowerInfo info = item.BindingContext as PowerInfo;
            Rectangle rect = new Rectangle(item.Rect.X + 4, item.Rect.Y, item.Rect.Width - 14 - item.TailImage.Width, item.Rect.Height);
            int half = rect.Width / 2;
            g.DrawString(info.RecordDate.ToDateTimeString(" "), item.TextFont, item.TextBrush, new Rectangle(rect.Left, rect.Top, half, rect.Height), ucListBox.MiddleLeftFormat);
            g.DrawString(string.Format("{0:0.0}V  {1:0.00}Hz", info.SupplyVoltage, info.ACFrequency), item.SecondTextFont, item.TextBrush, new Rectangle(rect.Left + half, rect.Top, half, rect.Height), ucListBox.MiddleRightFormat);
        }

        private Image GetTailImage(LBItem item)
        {
            return IsDeleteStyle ? ImagesManager.List_UnChecked : ImagesManager.DetailArrow;
        }

        private void OnItemClicked(LBItem item)
        {
            PowerInfo info = item.BindingContext as PowerInfo;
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

            info = PowerQualityDataManager.LoadInfo(info.Guid);
            if (info == null)
            {
                return;
            }
            string content = string.Format("{0}\r\n{1}: {2:0.000} V\r\n{3:0.000} A\r\n{4:0.000} Hz",
                info.RecordDate.ToDateTimeString(" "),
                StringsManager.GetString("DRADETO_Applications_PowerQuality_SupplyPower"),
                info.SupplyVoltage, info.SupplyCurrent, info.ACFrequency);
            using (ShowContentForm form = new ShowContentForm(this.titleBar.Title, content))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Records the supply voltage, current and frequency of the controller board's last live data.
        /// </summary>
        private void btnRecord_Tapped(object sender, EventArgs e)
        {
            PowerInfo info = new PowerInfo();
            info.Guid = Guid.NewGuid().ToString("N");
            info.RecordDate = DateTime.Now;
            info.SupplyVoltage = LiveData.ControlRelatedData.SupplyVoltage;
            info.SupplyCurrent = LiveData.ControlRelatedData.SupplyCurrent;
            info.ACFrequency = LiveData.DiagnosisData.ACFrequency;
            PowerQualityDataManager.AddPowerInfo(info);
            this.listBox.TotalItemCount = PowerQualityDataManager.GetCount();
            this.listBox.ScrollerPos = 0;
            this.listBox.Update();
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
                StringsManager.GetString("DRADETO_Applications_PowerQuality"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                foreach (PowerInfo info in this.selectedItems)
                {
                    PowerQualityDataManager.DeleteInfo(info.Guid);
                }
                this.selectedItems.Clear();
                this.listBox.TotalItemCount = PowerQualityDataManager.GetCount();
                this.listBox.ScrollerPos = 0;
                this.listBox.Update();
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
            this.btnRecord = new ucToolButton();
            this.btnDelete = new ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnRecord);
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnRecord
            // 
            this.btnRecord.IsDownBorder = true;
            this.btnRecord.Location = new Point(10, 80);
            this.btnRecord.Name = "btnRecord";
            this.btnRecord.Size = new Size(80, 80);
            this.btnRecord.TabIndex = 1;
            this.btnRecord.TransParent = false;
            this.btnRecord.Tapped += new EventHandler(this.btnRecord_Tapped);
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new Point(10, 160);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new EventHandler(this.btnDelete_Tapped);
            // 
            // PowerQualityForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "PowerQualityForm";
            this.Text = "PowerQualityForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
