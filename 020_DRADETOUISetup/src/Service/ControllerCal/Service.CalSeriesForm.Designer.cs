using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public partial class TemperatureCalDataImputForm : DRADETO.Windows.Forms.ucForm
    {
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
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
            this.liOperator = new DRADETO.Windows.Forms.ucListItem();
            this.liName = new DRADETO.Windows.Forms.ucListItem();
            this.liNote = new DRADETO.Windows.Forms.ucListItem();
            this.liTemperatureCal = new DRADETO.Windows.Forms.ucListItem();
            this.liAxialCal = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            //
            //toolBar
            //
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";

            //
            // liOperator
            //
            this.liOperator.HeadText = "Operator";
            this.liOperator.LocalizableHeadTextKeyword = "DRADETO_RecordCommonOperator";
            this.liOperator.Location = new System.Drawing.Point(5, 115);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(530, 55);
            this.liOperator.TabIndex = 2;
            this.liOperator.Text = "ucListItem1";
            this.liOperator.Tapped += new EventHandler(this.liOperator_Click);
            // 
            // liName
            // 
            this.liName.HeadText = "Name";
            this.liName.LocalizableHeadTextKeyword = "DRADETO_RecordCommonName";
            this.liName.Location = new System.Drawing.Point(5, 60);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(530, 55);
            this.liName.TabIndex = 2;
            this.liName.Text = "ucListItem1";
            this.liName.Tapped += new EventHandler(this.liName_Click);
            //
            // liNote
            //
            this.liNote.HeadText = "Notes";
            this.liNote.LocalizableHeadTextKeyword = "DRADETO_RecordCommonNotes";
            this.liNote.Location = new System.Drawing.Point(5, 170);
            this.liNote.Name = "liNote";
            this.liNote.Size = new System.Drawing.Size(530, 55);
            this.liNote.TabIndex = 2;
            this.liNote.Text = "ucListItem1";
            this.liNote.Tapped += new EventHandler(this.liNote_Click);
            //
            // liTemperatureCal
            //     
            this.liTemperatureCal.HeadText = "Temperature calibration";
            this.liTemperatureCal.LocalizableHeadTextKeyword = "DRADETO_Calibration_TemperatureCalibration";
            this.liTemperatureCal.Location = new System.Drawing.Point(5, 225);
            this.liTemperatureCal.Name = "liTemperatureCal";
            this.liTemperatureCal.Size = new System.Drawing.Size(530, 55);
            this.liTemperatureCal.TabIndex = 2;
            this.liTemperatureCal.Text = "ucListItem1";
            this.liTemperatureCal.Tapped += new EventHandler(this.liTemperatureCal_Tapped);
            //
            // liAxialCal
            //     
            this.liAxialCal.HeadText = "Axial uniformity calibration";
            this.liAxialCal.LocalizableHeadTextKeyword = "DRADETO_Calibration_TempField";
            this.liAxialCal.Location = new System.Drawing.Point(5, 280);
            this.liAxialCal.Name = "liAxialCal";
            this.liAxialCal.Size = new System.Drawing.Size(530, 58);
            this.liAxialCal.TabIndex = 2;
            this.liAxialCal.Text = "ucListItem1";
            this.liAxialCal.Tapped += new EventHandler(this.liAxialCal_Tapped); 
            
            // 
            // TemperatureCalDataImputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liAxialCal);
            this.Controls.Add(this.liTemperatureCal);
            this.Controls.Add(this.liNote);
            this.Controls.Add(this.liName);
            this.Controls.Add(this.liOperator);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TemperatureCalDataImputForm";
            this.Text = "TemperatureCalDataImputForm";
            this.ResumeLayout(false);
        }


        #endregion
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListItem liOperator;
        private DRADETO.Windows.Forms.ucListItem liName;
        private DRADETO.Windows.Forms.ucListItem liNote;
        private DRADETO.Windows.Forms.ucListItem liTemperatureCal;
        private DRADETO.Windows.Forms.ucListItem liAxialCal;
    }
}
#endregion
