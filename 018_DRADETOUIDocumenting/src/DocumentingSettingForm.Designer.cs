namespace DRADETO.UI.Documenting
{
    partial class DocumentingSettingForm
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liStableType = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_Settings";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 3;
            this.titleBar.Title = "Settings";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liStableType
            // 
            this.liStableType.Border = true;
            this.liStableType.LocalizableHeadTextKeyword = "DRADETO_Task_StableType";
            this.liStableType.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_Task_StableType_REF",
        "DRADETO_Task_StableType_DUT",
        "DRADETO_Task_StableType_Both"};
            this.liStableType.Location = new System.Drawing.Point(5, 60);
            this.liStableType.Name = "liStableType";
            this.liStableType.OptionCount = 3;
            this.liStableType.OptionsTexts = new string[3];
            this.liStableType.Size = new System.Drawing.Size(530, 55);
            this.liStableType.TabIndex = 5;
            this.liStableType.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liStableType_OnOptionsSelectedChanged);
            // 
            // DocumentingSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liStableType);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DocumentingSettingForm";
            this.Text = "DataMgrForm";
            this.ResumeLayout(false);

        }

        #endregion

        private UI.Components.ucTitleBar titleBar;
        private UI.Components.ucToolBar toolBar;
        private Windows.Forms.ucListOptionsItem liStableType;
    }
}
