namespace DRADETO.UI.SmartDiagnosisCenter
{
    partial class CurrentStateForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.toolBtnDiagnosisEntrance = new DRADETO.Windows.Forms.ucToolButton();
            this.liControlBoardRunningInfo = new DRADETO.Windows.Forms.ucListItem();
            this.liMainBoardRunningInfo = new DRADETO.Windows.Forms.ucListItem();
            this.liElectricalBoard = new DRADETO.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_Diagnosis";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Diagnosis";
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.toolBtnDiagnosisEntrance);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // toolBtnDiagnosisEntrance
            // 
            this.toolBtnDiagnosisEntrance.IsUpBorder = true;
            this.toolBtnDiagnosisEntrance.Location = new System.Drawing.Point(10, 390);
            this.toolBtnDiagnosisEntrance.Name = "toolBtnDiagnosisEntrance";
            this.toolBtnDiagnosisEntrance.Size = new System.Drawing.Size(80, 80);
            this.toolBtnDiagnosisEntrance.TabIndex = 3;
            this.toolBtnDiagnosisEntrance.TransParent = true;
            this.toolBtnDiagnosisEntrance.Tapped += new System.EventHandler(this.toolBtnDiagnosisEntrance_Click);
            // 
            // liControlBoardRunningInfo
            // 
            this.liControlBoardRunningInfo.HeadText = "Control Board Running Information";
            this.liControlBoardRunningInfo.LocalizableHeadTextKeyword = "DRADETO_Diagnosis_ControlBoardRunningInfo";
            this.liControlBoardRunningInfo.Location = new System.Drawing.Point(5, 110);
            this.liControlBoardRunningInfo.Name = "liControlBoardRunningInfo";
            this.liControlBoardRunningInfo.Size = new System.Drawing.Size(530, 55);
            this.liControlBoardRunningInfo.TabIndex = 10;
            this.liControlBoardRunningInfo.Tapped += new System.EventHandler(this.liControlBoardRunningInfo_Click);
            // 
            // liMainBoardRunningInfo
            // 
            this.liMainBoardRunningInfo.HeadText = "Main Board Running Information";
            this.liMainBoardRunningInfo.LocalizableHeadTextKeyword = "DRADETO_Diagnosis_MainBoardRunningInfo";
            this.liMainBoardRunningInfo.Location = new System.Drawing.Point(5, 55);
            this.liMainBoardRunningInfo.Name = "liMainBoardRunningInfo";
            this.liMainBoardRunningInfo.Size = new System.Drawing.Size(530, 55);
            this.liMainBoardRunningInfo.TabIndex = 11;
            this.liMainBoardRunningInfo.Tapped += new System.EventHandler(this.liMainBoardRunningInfo_Click);
            // 
            // liElectricalBoard
            // 
            this.liElectricalBoard.HeadText = "Electric Board Running Information";
            this.liElectricalBoard.LocalizableHeadTextKeyword = "DRADETO_Diagnosis_ElectricBoardRunningInfo";
            this.liElectricalBoard.Location = new System.Drawing.Point(5, 165);
            this.liElectricalBoard.Name = "liElectricalBoard";
            this.liElectricalBoard.Size = new System.Drawing.Size(530, 55);
            this.liElectricalBoard.TabIndex = 12;
            this.liElectricalBoard.Tapped += new System.EventHandler(this.liElectricalBoard_Click);
            // 
            // CurrentStateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liControlBoardRunningInfo);
            this.Controls.Add(this.liMainBoardRunningInfo);
            this.Controls.Add(this.liElectricalBoard);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CurrentStateForm";
            this.Text = "Form1";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucToolButton toolBtnDiagnosisEntrance;
        private DRADETO.Windows.Forms.ucListItem liControlBoardRunningInfo;
        private DRADETO.Windows.Forms.ucListItem liMainBoardRunningInfo;
        private DRADETO.Windows.Forms.ucListItem liElectricalBoard;
    }
}
