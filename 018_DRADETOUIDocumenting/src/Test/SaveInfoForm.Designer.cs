namespace DRADETO.UI.Documenting.Test
{
    partial class SaveInfoForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.liHumidity = new DRADETO.Windows.Forms.ucListItem();
            this.liTemperature = new DRADETO.Windows.Forms.ucListItem();
            this.liDateTime = new DRADETO.Windows.Forms.ucListItem();
            this.liOperator = new DRADETO.Windows.Forms.ucListItem();
            this.lblSaveAs = new DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_SaveOptoins";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Save options";
            // 
            // liHumidity
            // 
            this.liHumidity.HeadText = "Humidity";
            this.liHumidity.LocalizableHeadTextKeyword = "DRADETO_Task_Humidity";
            this.liHumidity.Location = new System.Drawing.Point(5, 225);
            this.liHumidity.Name = "liHumidity";
            this.liHumidity.Size = new System.Drawing.Size(530, 55);
            this.liHumidity.TabIndex = 12;
            this.liHumidity.Tapped += new System.EventHandler(this.liHumidity_Click);
            // 
            // liTemperature
            // 
            this.liTemperature.HeadText = "Temperature";
            this.liTemperature.LocalizableHeadTextKeyword = "DRADETO_Task_Temperature";
            this.liTemperature.Location = new System.Drawing.Point(5, 170);
            this.liTemperature.Name = "liTemperature";
            this.liTemperature.Size = new System.Drawing.Size(530, 55);
            this.liTemperature.TabIndex = 13;
            this.liTemperature.Tapped += new System.EventHandler(this.liTemperature_Click);
            // 
            // liDateTime
            // 
            this.liDateTime.HeadText = "Execute Date";
            this.liDateTime.LocalizableHeadTextKeyword = "DRADETO_Task_ExecDateTime";
            this.liDateTime.Location = new System.Drawing.Point(5, 115);
            this.liDateTime.Name = "liDateTime";
            this.liDateTime.Size = new System.Drawing.Size(530, 55);
            this.liDateTime.TabIndex = 10;
            this.liDateTime.Tapped += new System.EventHandler(this.liExecuteDate_Click);
            // 
            // liOperator
            // 
            this.liOperator.HeadText = "Operator";
            this.liOperator.LocalizableHeadTextKeyword = "DRADETO_RecordCommonOperator";
            this.liOperator.Location = new System.Drawing.Point(5, 60);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(530, 55);
            this.liOperator.TabIndex = 11;
            this.liOperator.Tapped += new System.EventHandler(this.liOperator_Click);
            // 
            // lblSaveAs
            // 
            this.lblSaveAs.Alignment = DRADETO.Windows.Forms.Alignment.MiddleCenter;
            this.lblSaveAs.LocalizableTextKeyword = "DRADETO_Task_SaveTo";
            this.lblSaveAs.Location = new System.Drawing.Point(5, 285);
            this.lblSaveAs.Name = "lblSaveAs";
            this.lblSaveAs.Size = new System.Drawing.Size(530, 30);
            this.lblSaveAs.TabIndex = 14;
            this.lblSaveAs.Text = "Save To";
            this.lblSaveAs.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // SaveInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liHumidity);
            this.Controls.Add(this.liTemperature);
            this.Controls.Add(this.liDateTime);
            this.Controls.Add(this.liOperator);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.lblSaveAs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SaveInfoForm";
            this.Text = "SaveInfoForm";
            this.ResumeLayout(false);
        }

        #endregion

        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucListItem liHumidity;
        private DRADETO.Windows.Forms.ucListItem liTemperature;
        private DRADETO.Windows.Forms.ucListItem liDateTime;
        private DRADETO.Windows.Forms.ucListItem liOperator;
        private DRADETO.Windows.Forms.ucLabel lblSaveAs;
    }
}
