namespace DRADETO.Apps.SwitchTest
{
    partial class ResultDetailForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
            this.btnSave = new DRADETO.Windows.Forms.ucToolButton();
            this.tabControl = new DRADETO.Windows.Forms.ucTabControl();
            this.genaralPage = new DRADETO.Windows.Forms.ucTabPage();
            this.liNotes = new DRADETO.Windows.Forms.ucListItem();
            this.liExecuteTime = new DRADETO.Windows.Forms.ucListItem();
            this.liOperator = new DRADETO.Windows.Forms.ucListItem();
            this.liName = new DRADETO.Windows.Forms.ucListItem();
            this.dataPage = new DRADETO.Windows.Forms.ucTabPage();
            this.toolBar.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.genaralPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnSave);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(8, 170);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);
            // 
            // btnSave
            // 
            this.btnSave.IsDownBorder = true;
            this.btnSave.Location = new System.Drawing.Point(8, 80);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 80);
            this.btnSave.TabIndex = 2;
            this.btnSave.TransParent = false;
            this.btnSave.Tapped += new System.EventHandler(this.btnSave_Click);
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(this.genaralPage);
            this.tabControl.Controls.Add(this.dataPage);
            this.tabControl.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 1;
            this.tabControl.Size = new System.Drawing.Size(540, 480);
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // genaralPage
            // 
            this.genaralPage.AutoScroll = true;
            this.genaralPage.Controls.Add(this.liNotes);
            this.genaralPage.Controls.Add(this.liExecuteTime);
            this.genaralPage.Controls.Add(this.liOperator);
            this.genaralPage.Controls.Add(this.liName);
            this.genaralPage.LocalizableTitleKeyword = "DRADETO_Task_Result_General";
            this.genaralPage.Location = new System.Drawing.Point(0, 55);
            this.genaralPage.Name = "genaralPage";
            this.genaralPage.Size = new System.Drawing.Size(540, 425);
            this.genaralPage.TitleText = "General";
            // 
            // liNotes
            // 
            this.liNotes.HeadText = "Notes";
            this.liNotes.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Widen;
            this.liNotes.LocalizableHeadTextKeyword = "DRADETO_RecordCommonNotes";
            this.liNotes.Location = new System.Drawing.Point(2, 186);
            this.liNotes.Name = "liNotes";
            this.liNotes.Size = new System.Drawing.Size(534, 60);
            this.liNotes.TabIndex = 0;
            this.liNotes.Text = "ucListItem1";
            // 
            // liExecuteTime
            // 
            this.liExecuteTime.HeadText = "Test Time";
            this.liExecuteTime.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Widen;
            this.liExecuteTime.LocalizableHeadTextKeyword = "DRADETO_Apps_ControlCurveTest_ExecuteTime";
            this.liExecuteTime.Location = new System.Drawing.Point(2, 126);
            this.liExecuteTime.Name = "liExecuteTime";
            this.liExecuteTime.Size = new System.Drawing.Size(534, 60);
            this.liExecuteTime.TabIndex = 0;
            this.liExecuteTime.Text = "ucListItem1";
            // 
            // liOperator
            // 
            this.liOperator.HeadText = "Operator";
            this.liOperator.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Widen;
            this.liOperator.LocalizableHeadTextKeyword = "DRADETO_RecordCommonOperator";
            this.liOperator.Location = new System.Drawing.Point(2, 66);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(534, 60);
            this.liOperator.TabIndex = 0;
            this.liOperator.Text = "ucListItem1";
            // 
            // liName
            // 
            this.liName.HeadText = "Name";
            this.liName.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Widen;
            this.liName.LocalizableHeadTextKeyword = "DRADETO_RecordCommonName";
            this.liName.Location = new System.Drawing.Point(2, 6);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(534, 60);
            this.liName.TabIndex = 0;
            this.liName.Text = "ucListItem1";
            // 
            // dataPage
            // 
            this.dataPage.AutoScroll = true;
            this.dataPage.LocalizableTitleKeyword = "DRADETO_Task_Result_Datas";
            this.dataPage.Location = new System.Drawing.Point(0, 55);
            this.dataPage.Name = "dataPage";
            this.dataPage.Size = new System.Drawing.Size(540, 425);
            this.dataPage.TitleText = "Data";
            // 
            // ResultDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultDetailForm";
            this.Text = "LoggerInfoViewForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ResultDetailForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.genaralPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.Windows.Forms.ucTabControl tabControl;
        private DRADETO.Windows.Forms.ucTabPage genaralPage;
        private DRADETO.Windows.Forms.ucTabPage dataPage;
        private DRADETO.Windows.Forms.ucListItem liName;
        private DRADETO.Windows.Forms.ucListItem liOperator;
        private DRADETO.Windows.Forms.ucListItem liNotes;
        private DRADETO.Windows.Forms.ucListItem liExecuteTime;
        private DRADETO.Windows.Forms.ucToolButton btnSave;
        private DRADETO.Windows.Forms.ucToolButton btnDelete;
    }
}
