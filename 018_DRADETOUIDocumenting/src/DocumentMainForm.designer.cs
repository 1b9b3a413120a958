using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Documenting.Results;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Datas;
using DRADETO.UI.Documenting.Instrument;
using DRADETO.UI.Documenting.Tasks;
using DRADETO.UI.Documenting.Tasks.TaskDetail;
using DRADETO.UI.Documenting.Test.Methods;
using ProtoBuf;

namespace DRADETO.UI.Documenting
{

    /// <summary>
    /// 检定项目主窗体
    /// </summary>
    public class DocumentMainForm : DRADETO.Windows.Forms.ucForm
    {
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private Windows.Forms.ucListItem liInstruments;
        private Windows.Forms.ucListItem liTests;
        private Windows.Forms.ucListItem liResults;

        private Timer delayTimer = null;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public DocumentMainForm()
        {
            InitializeComponent();
            SuspendLayout();

            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.Setting;
            toolBar.BottomButton.Tapped+=new EventHandler(TaskSettings_Tapped);
            ResumeLayout(false);
        }

        void TaskSettings_Tapped(object sender, EventArgs e)
        {
            var form = new DocumentingSettingForm();
            form.ShowDialog();
            form.Dispose();
        }


        private void liInstruments_Tapped(object sender, EventArgs e)
        {
            using (InstrumentMgrForm form = new InstrumentMgrForm())
            {
                form.ShowDialog();
            }
        }

        private void liTests_Tapped(object sender, EventArgs e)
        {
            using (TaskMgrForm form = new TaskMgrForm())
            {
                form.ShowDialog();
            }
        }
        private void liResults_Tapped(object sender, EventArgs e)
        {
            using (DataMgrForm form = new DataMgrForm())
            {
                form.ShowDialog();
            }
        }

        private void DocumentMainForm_Load(object sender, EventArgs e)
        {
            // 通道数据处理
            Electricity.Entity.SaveLoadChannels(false, true, true);
            if (this.delayTimer == null)
            {
                this.delayTimer = new Timer();
                this.delayTimer.Interval = 200;
                this.delayTimer.Tick += new EventHandler(delayTimer_Tick);
                this.delayTimer.Enabled = true;
            }
        }

        void delayTimer_Tick(object sender, EventArgs e)
        {
            this.delayTimer.Enabled = false;
            delayTimer.Dispose();
            this.delayTimer = null;

            if (Directory.Exists(TestMethod.ResultCachePath) && Directory.GetFiles(TestMethod.ResultCachePath).Length > 0)
            {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_AskToContinueCacheResult"),
                    StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.OK)
                    this.RunCacheTask();
                else
                {
                    if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_ConfimDeleteCacheResult"),
                    StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.OK)
                        Directory.Delete(TestMethod.ResultCachePath, true);
                    else
                        this.RunCacheTask();
                }            
            }
        }

        void RunCacheTask()
        {
            TResult result = null;
            TResult result2 = null;
            var paths = Directory.GetFiles(TestMethod.ResultCachePath);
            for (int idx = 0; idx < paths.Length && idx < 2; ++idx)
            {
                FileStream fileStream = new FileStream(paths[idx], FileMode.Open);
                int dataLength = (int)fileStream.Length;
                byte[] buffer = new byte[dataLength];
                int readLength = fileStream.Read(buffer, 0, buffer.Length);
                MemoryStream stream = new MemoryStream();
                stream.Write(buffer, 0, readLength);
                stream.Position = 0;
                Type resultType = typeof(DRADETO.Documenting.Serialization.DIResults.DIResult);
                if (resultType != null)
                {
                    try
                    {
                        if (idx == 0)
                            result = (TResult)(Serializer.Deserialize(resultType, stream) as DRADETO.Documenting.Serialization.DIResults.DIResult);
                        else
                            result2 = (TResult)(Serializer.Deserialize(resultType, stream) as DRADETO.Documenting.Serialization.DIResults.DIResult);
                    }
                    catch
                    {
                    }
                }
                stream.Close();
                stream.Dispose();
                fileStream.Close();
            }

            if (result == null)
            {
                if (Directory.Exists(TestMethod.ResultCachePath))
                    Directory.Delete(TestMethod.ResultCachePath, true);
            }
            else
            {
                if (result2 != null)
                    using (TaskDetailForm taskDetailForm = new TaskDetailForm(result, result2))
                    {
                        taskDetailForm.ShowDialog();
                    }
                else
                    using (TaskDetailForm taskDetailForm = new TaskDetailForm(result))
                    {
                        taskDetailForm.ShowDialog();
                    }
            }
        }

        private void DocumentMainForm_Closing(object sender, CancelEventArgs e)
        {
            // 通道数据处理
            Electricity.Entity.ReloadChannels();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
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
            this.liInstruments = new Windows.Forms.ucListItem();
            this.liTests = new Windows.Forms.ucListItem();
            this.liResults = new Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.InstrumentConnect;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_Title";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Task";
            // 
            //仪器
            // 
            this.liInstruments.HeadText = "Device Center";
            this.liInstruments.LocalizableHeadTextKeyword = "DRADETO_Task_Instruments";
            this.liInstruments.Location = new System.Drawing.Point(5, 60);
            this.liInstruments.Name = "liInstruments";
            this.liInstruments.Size = new System.Drawing.Size(530, 55);
            this.liInstruments.TabIndex = 3;
            this.liInstruments.Tapped += new System.EventHandler(this.liInstruments_Tapped);
            // 
            // liTests
            // 
            this.liTests.HeadText = "Test Center";
            this.liTests.LocalizableHeadTextKeyword = "DRADETO_Task_Tests";
            this.liTests.Location = new System.Drawing.Point(5, 115);
            this.liTests.Name = "liTests";
            this.liTests.Size = new System.Drawing.Size(530, 55);
            this.liTests.TabIndex = 4;
            this.liTests.Tapped += new System.EventHandler(this.liTests_Tapped);
            // 
            // liResults
            // 
            this.liResults.HeadText = "Data Center";
            this.liResults.LocalizableHeadTextKeyword = "DRADETO_Task_Datas";
            this.liResults.Location = new System.Drawing.Point(5, 170);
            this.liResults.Name = "liResults";
            this.liResults.Size = new System.Drawing.Size(530, 55);
            this.liResults.TabIndex = 5;
            this.liResults.Tapped += new System.EventHandler(this.liResults_Tapped);
            // 
            // DocumentMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liResults);
            this.Controls.Add(this.liTests);
            this.Controls.Add(this.liInstruments);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DocumentMainForm";
            this.Text = "MainForm";
            this.Load += new System.EventHandler(this.DocumentMainForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DocumentMainForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
