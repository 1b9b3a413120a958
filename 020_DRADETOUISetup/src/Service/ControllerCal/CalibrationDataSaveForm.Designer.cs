namespace DRADETO.UI.Setup.Service.ControllerCal
{
    partial class CalibrationDataSaveForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationDataSaveForm));
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liName = new DRADETO.Windows.Forms.ucListItem();
            this.liOperator = new DRADETO.Windows.Forms.ucListItem();
            this.liNote = new DRADETO.Windows.Forms.ucListItem();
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
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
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
            this.liName.Tapped += new System.EventHandler(this.liName_Click);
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
            this.liOperator.Tapped += new System.EventHandler(this.liOperator_Click);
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
            this.liNote.Tapped += new System.EventHandler(this.liNote_Click);
            // 
            // CalibrationDataSaveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liNote);
            this.Controls.Add(this.liOperator);
            this.Controls.Add(this.liName);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalibrationDataSaveForm";
            this.Text = "CalibrationDataSaveForm";
            this.ResumeLayout(false);

        }

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListItem liName;
        private DRADETO.Windows.Forms.ucListItem liOperator;
        private DRADETO.Windows.Forms.ucListItem liNote;
    }
}
