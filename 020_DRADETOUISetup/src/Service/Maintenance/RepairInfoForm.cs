/*
 * Dialog that collects one RepairInfo record from four tappable list items: brief info, operator,
 * repair date and repair content. Tapping an item opens a keypad or a date editor prefilled with
 * the current value. On OK, the result is stored in Info and shown as the item's tail text. The
 * date starts as today. The bottom toolbar button closes the dialog with OK only when brief info
 * and operator are both non-empty, so content may stay empty. The caller reads Info after an OK
 * result.
 */
using System;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;

namespace DRADETO.UI.Setup.Service.Maintenance
{
    public class RepairInfoForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListItem liBriefInfo;
        private DRADETO.Windows.Forms.ucListItem liOperator;
        private DRADETO.Windows.Forms.ucListItem liDate;
        private DRADETO.Windows.Forms.ucListItem liContent;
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
            this.liBriefInfo = new DRADETO.Windows.Forms.ucListItem();
            this.liOperator = new DRADETO.Windows.Forms.ucListItem();
            this.liDate = new DRADETO.Windows.Forms.ucListItem();
            this.liContent = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "Maintenance_RepairInfo";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(540, 55);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            //
            // liBriefInfo
            //
            this.liBriefInfo.LocalizableHeadTextKeyword = "Maintenance_RepairBriefInfo";
            this.liBriefInfo.Location = new System.Drawing.Point(5, 55);
            this.liBriefInfo.Name = "liBriefInfo";
            this.liBriefInfo.Size = new System.Drawing.Size(530, 55);
            this.liBriefInfo.TabIndex = 6;
            this.liBriefInfo.Text = "ucListItem1";
            this.liBriefInfo.Tapped += new System.EventHandler(this.liBriefInfo_Tapped);
            //
            // liOperator
            //
            this.liOperator.LocalizableHeadTextKeyword = "Maintenance_RepairOperator";
            this.liOperator.Location = new System.Drawing.Point(5, 110);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(530, 55);
            this.liOperator.TabIndex = 7;
            this.liOperator.Text = "ucListItem1";
            this.liOperator.Tapped += new System.EventHandler(this.liOperator_Tapped);
            //
            // liDate
            //
            this.liDate.LocalizableHeadTextKeyword = "Maintenance_RepairDate";
            this.liDate.Location = new System.Drawing.Point(5, 165);
            this.liDate.Name = "liDate";
            this.liDate.Size = new System.Drawing.Size(530, 55);
            this.liDate.TabIndex = 8;
            this.liDate.Text = "ucListItem1";
            this.liDate.Tapped += new System.EventHandler(this.liDate_Tapped);
            //
            // liContent
            //
            this.liContent.LocalizableHeadTextKeyword = "Maintenance_RepairContent";
            this.liContent.Location = new System.Drawing.Point(5, 220);
            this.liContent.Name = "liContent";
            this.liContent.Size = new System.Drawing.Size(530, 55);
            this.liContent.TabIndex = 9;
            this.liContent.Text = "ucListItem1";
            this.liContent.Tapped += new System.EventHandler(this.liContent_Tapped);
            // 
            // RepairInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liContent);
            this.Controls.Add(this.liDate);
            this.Controls.Add(this.liOperator);
            this.Controls.Add(this.liBriefInfo);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RepairInfoForm";
            this.Text = "RepairInfoForm";
            this.ResumeLayout(false);

        }

        #endregion
        #region 变量，属性
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// A fresh record is created for each form. Assigning Info replaces the object but does not
        /// rewrite the list items' tail texts.
        /// </summary>
        RepairInfo info = new RepairInfo();
        public RepairInfo Info
        {
            get { return info; }
            set { info = value; }
        }
        #endregion

        #region 构造函数

        public RepairInfoForm()
        {
            this.InitializeComponent();
            this.SuspendLayout();
            // Setting None stops the button from closing the form by itself, so
            // BottomButton_Tapped decides whether the dialog ends.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);

            // Both the displayed text and the stored date start as today, shown as zero-padded
            // year-month-day.
            liDate.TailText = DateTime.Now.ToString("yyyy-MM-dd");
            info.RepairDate = DateTime.Now;

            this.ResumeLayout(false);
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // If brief info or operator is null or empty, an error box appears and the form stays
            // open with its values kept.
            if (!string.IsNullOrEmpty(info.BriefInfo)
                && !string.IsNullOrEmpty(info.Operator))
            {
                this.DialogResult = DialogResult.OK;
            }
            else
                IMessageBox.Show(StringsManager.GetString("Maintenance_RepairInfoNotComplete"), StringsManager.GetString("Maintenance_RepairInfo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion

        #region 事件
        // 
        //  Brief information
        // 
        private void liBriefInfo_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox keyboad = new KeypadBox())
            {
                keyboad.Title = liBriefInfo.HeadText;
                keyboad.PadText = info.BriefInfo;
                // The brief info, operator and content fields are each limited to 60 characters.
                keyboad.MaxLength = 60;
                if (keyboad.ShowDialog() == DialogResult.OK)
                {
                    // Only OK stores the text. Cancel leaves the record and the tail text as they
                    // were.
                    info.BriefInfo = keyboad.PadText;
                    liBriefInfo.TailText = keyboad.PadText;
                }
            }
        }
        // 
        //  Operator information
        // 
        private void liOperator_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox keyboad = new KeypadBox())
            {
                keyboad.Title = liOperator.HeadText;
                keyboad.PadText = info.Operator;
                keyboad.MaxLength = 60;
                if (keyboad.ShowDialog() == DialogResult.OK)
                {
                    info.Operator = keyboad.PadText;
                    liOperator.TailText = keyboad.PadText;
                }
            }
        }
        // 
        //  Repair date information
        // 
        private void liDate_Tapped(object sender, EventArgs e)
        {
            // This form is not in a using block, so it is disposed explicitly after the dialog
            // returns.
            DateEditForm dateEditForm = new DateEditForm(false);
            dateEditForm.Title = liDate.HeadText;
            if (dateEditForm.ShowDialog() == DialogResult.OK)
            {
                // The chosen date is stored first, then formatted from the record, so the display
                // always matches the stored value.
                info.RepairDate = dateEditForm.CurrentDate;
                liDate.TailText = info.RepairDate.ToString("yyyy-MM-dd");
            }
            dateEditForm.Dispose();
        }
        // 
        //  Repair content information
        // 
        private void liContent_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox keyboad = new KeypadBox())
            {
                keyboad.Title = liContent.HeadText;
                keyboad.PadText = info.RepairContent;
                keyboad.MaxLength = 60;
                if (keyboad.ShowDialog() == DialogResult.OK)
                {
                    info.RepairContent = keyboad.PadText;
                    liContent.TailText = keyboad.PadText;
                }
            }
        }
        #endregion
    }
}
