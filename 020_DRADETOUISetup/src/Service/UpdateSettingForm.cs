/*
 * Shows the update settings screen: a local update taken from a U-disk, an auto-update on/off
 * switch, a check for the latest remote version, and a version row with a download, cancel or
 * install button and a progress bar. The row's look follows RemoteUpdate.downloadState in two
 * ways. The RemoteUpdate events handled here redraw it on the UI thread, and a polling thread
 * started by the constructor refreshes the progress bar every 2 seconds. The static info field
 * connects the check handler to the download handler. Closing stops the polling loop and removes
 * both event handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.RemoteUpdater;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Setup.Service.Update;
using DRADETO.Windows.Forms;
using Newtonsoft.Json;
using SelreFen.OS;
using Settings = DRADETO.Core.Settings;

namespace DRADETO.UI.Setup.Service
{
    public class UpdateSettingForm : ucForm
    {

        /// <summary>
        /// Last update info, either returned by the remote check or read from Info.txt on the
        /// storage card; being static, it stays set after the form closes and is seen by every
        /// instance.
        /// </summary>
        static UpdateInfo info = null;

        private DRADETO.UI.Components.ucTitleBar titileBar;
        private DRADETO.Windows.Forms.ucListItem liUpdateByUDisk;
        private DRADETO.Windows.Forms.ucListItem liCheckUpdate;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListOptionsItem liAutoUpdate;
        private DRADETO.Windows.Forms.ucLabel lblCloudUpdater;
        private DRADETO.Windows.Forms.ucToolButton btn_DownloadOrInstall;
        private DRADETO.Windows.Forms.ucListItem liVersionInfo;
        private DRADETO.Windows.Forms.ucLabel lbLocalUpdate;
        private DRADETO.Windows.Forms.ucProgressBar ucProgressBar;

        /// <summary>
        /// 是否停止刷新信息标签
        /// </summary>
        private bool isCloseRefreshInfolabel = true;

        /// <summary>
        /// 自动更新为开
        /// </summary>
        bool autoUpdate = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Runs InitializeComponent first so the controls exist before their fonts, colours,
        /// selection and event handlers are set below.
        /// </summary>
        public UpdateSettingForm()
        {
            this.InitializeComponent();
            this.SuspendLayout();
            this.autoUpdate = UpdateService.UpdateProfile.IsAutoUpdate;
            this.lblCloudUpdater.Font = this.lbLocalUpdate.Font = new Font("SimSun", 14F, FontStyle.Bold);
            this.lblCloudUpdater.BackColor = this.lbLocalUpdate.BackColor = ThemesManager.Theme.LableTitleBackColor;
            this.lblCloudUpdater.ForeColor = this.lbLocalUpdate.ForeColor = ThemesManager.Theme.LableTitleForeColor;
            // Option 0 is the "DRADETO_On" entry and option 1 is "DRADETO_Off", matching the
            // keyword order set in InitializeComponent.
            this.liAutoUpdate.SelectedIndex = this.autoUpdate ? 0 : 1;
            this.toolBar.TopButton.Tapped += TopButton_Tapped;
            this.liVersionInfo.ItemStyle = Windows.Forms.ListItemStyle.Text;
            ucProgressBar.IsShowValue = true;
            ucProgressBar.TextColor = liVersionInfo.ForeColor;
            RemoteUpdate.OnDownloadStateChanged += OndownloadStateChange;
            RemoteUpdate.OnUpdateInfoChanged += UpdateInfoChanged;

            // The version row gets a head text such as "V 2.3.1" only when RemoteUpdate already
            // holds info with a version code; otherwise it starts hidden.
            if (RemoteUpdate.UpdateInfo != null && RemoteUpdate.UpdateInfo.VersionCode != null)
            {
                this.liVersionInfo.HeadText = "V " + RemoteUpdate.UpdateInfo.VersionCode;
                this.liVersionInfo.Visible = true;
            }
            else
            {
                this.liVersionInfo.Visible = false;
            }
            // Applies the current download state to the button, the row and the progress bar; it
            // can make the row visible again even after the else branch above hid it.
            Setbtn_downLoadImage();
            // Starts the polling loop on a foreground thread, which ends only after
            // UpdateSettingForm_Closing clears isCloseRefreshInfolabel.
            new Thread(() => Progressbar()).Start();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Writes the choice to both the form field and UpdateService.UpdateProfile; any index
        /// other than 0 or 1 changes nothing.
        /// </summary>
        private void liAutoUpdate_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            if (this.liAutoUpdate.SelectedIndex == 0)
            {
                this.autoUpdate = UpdateService.UpdateProfile.IsAutoUpdate = true;
            }
            else if (this.liAutoUpdate.SelectedIndex == 1)
            {
                this.autoUpdate = UpdateService.UpdateProfile.IsAutoUpdate = false;
            }
        }

        /// <summary>
        /// Opens the U-disk update dialog modally and disposes it once it returns.
        /// </summary>
        private void liUpdateByUDisk_Tapped(object sender, EventArgs e)
        {
            UpdateForm form = new UpdateForm();
            form.ShowDialog();
            form.Dispose();
        }

        void TopButton_Tapped(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The one button does three jobs, picked by RemoteUpdate.downloadState: start a download
        /// (NoDownload), confirm and run the installer (InsPending), or confirm and cancel the
        /// running download (Pause).
        /// </summary>
        private void btn_DownloadOrInstall_Click(object sender, EventArgs e)
        {
            if (RemoteUpdate.downloadState == DownloadState.NoDownload)
            {
                // Hides and disables the button before the download thread starts, so it can't be
                // tapped again while the download is being set up.
                btn_DownloadOrInstall.Visible = btn_DownloadOrInstall.Enabled = false;
                RemoteUpdate.CancelDownload();

                // With no info from an earlier check, falls back to the JSON in Info.txt under
                // \Storage_Card\Update.
                if (info == null)
                {
                    if (System.IO.File.Exists("\\Storage_Card\\Update/Info.txt"))
                    {
                        string infojson = RemoteUpdate.ReadAllText("\\Storage_Card\\Update/Info.txt");

                        info = Newtonsoft.Json.JsonConvert.DeserializeObject<UpdateInfo>(infojson);
                    }
                }
                // Still no info means there is nothing to download; Setbtn_downLoadImage shows and
                // enables the button again, since the state is still NoDownload.
                if (info == null)
                {
                    Setbtn_downLoadImage();
                    return;
                }
                Thread.Sleep(10);
                new Thread(() =>
                    {//创建一个新的线程去重新下载文件

                        // Builds a new UpdateInfo with the same field values, so the object given
                        // to DownloadZip stays the same if a later check assigns a different
                        // object to the static info.
                        UpdateInfo tempinfo = new UpdateInfo()
                        {
                            Description = info.Description,
                            SavePath = info.SavePath,
                            ServerUrl = info.ServerUrl,
                            Size = info.Size,
                            FileList = info.FileList,
                            HashCode = info.HashCode,
                            PublishTime = info.PublishTime,
                            RepublishTimes = info.RepublishTimes,
                            VersionCode = info.VersionCode,
                            WholePackagePath = info.WholePackagePath

                        };
                        RemoteUpdate.DownloadZip(tempinfo, "\\Storage_Card\\Update");
                    }).Start();

            }
            else if (RemoteUpdate.downloadState == DownloadState.InsPending)
            {
                //变成安装事件

                DialogResult result = IMessageBox.Show(StringsManager.GetString("DRADETO_RemoteUpdate_Message_Install"), StringsManager.GetString("DRADETO_RemoteUpdate_MessageTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // Registers the splash callback before the install thread starts, so messages
                    // sent by UpdateHelper.Update go to ShowUpdateMessage.
                    UpdateHelper.ShowUpdateMessage = ShowUpdateMessage;
                    string BIN = "\\Storage_Card\\Update\\DRADETO.DRADETOUpdate";

                    // A background thread, so the installer thread doesn't keep the process alive
                    // by itself.
                    new Thread(() =>
                    {
                        UpdateHelper.Update(BIN);
                    }) { IsBackground = true }.Start();
                }

            }
            else if (RemoteUpdate.downloadState == DownloadState.Pause)
            {
                DialogResult result = IMessageBox.Show(StringsManager.GetString("DRADETO_RemoteUpdate_Message_CancelDownloading"), StringsManager.GetString("DRADETO_RemoteUpdate_MessageTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    RemoteUpdate.CancelDownload();
                    // Blocks the UI thread for 1.5 s after the cancel request before the handler
                    // returns.
                    Thread.Sleep(1500);
                }
            }
        }

        /// <summary>
        /// Raised by RemoteUpdate, possibly off the UI thread, so the label change is run through
        /// UIHelper.UIThreadSafe.
        /// </summary>
        private void UpdateInfoChanged()
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.liVersionInfo.HeadText = "V " + RemoteUpdate.UpdateInfo.VersionCode;
                this.liVersionInfo.Visible = true;
            });
        }

        /// <summary>
        /// The waiting box runs the request delegate and stores its result in the static info. A
        /// cancelled wait does nothing more. A null result shows a warning. During a download
        /// (Pause), the result is compared with the download in progress. Otherwise the result is
        /// compared with the app version.
        /// </summary>
        private void liCheckUpdate_Click(object sender, EventArgs e)
        {
            DialogResult rs = IWaitingMessageBox.Show(StringsManager.GetString("DRADETO_RemoteUpdate_Message_Checking"), StringsManager.GetString("DRADETO_RemoteUpdate_MessageTitle"), true,
                delegate(IWaitingMessageBox mbox)
                {
                    info = RemoteUpdate.RequestLatestVersionInfo();
                    return DialogResult.OK;

                });
            if (rs == DialogResult.Cancel)
            {
                //cancel requesting
            }
            else if (info == null)
            {
                //request failed
                IMessageBox.Show(StringsManager.GetString("DRADETO_RemoteUpdate_Message_GetInfoFailed"),
StringsManager.GetString("DRADETO_RemoteUpdate_MessageTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (RemoteUpdate.downloadState == DownloadState.Pause)
            {
                // False means the fetched info doesn't replace the download in progress, so the
                // user is only told a download is running.
                bool IsReplaceDownloadingInfo = RemoteUpdate.CompareVersionInfo(info, "\\Storage_Card\\Update");
                if (!IsReplaceDownloadingInfo)//是否需要替代正在下载的标签
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_RemoteUpdate_Message_Downloading"),
   StringsManager.GetString("DRADETO_RemoteUpdate_MessageTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {

                    DialogResult result = IMessageBox.Show(StringsManager.GetString("DRADETO_RemoteUpdate_Message_IsReplaceDownloadingVersion"), StringsManager.GetString("DRADETO_RemoteUpdate_MessageTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        //取消当前的下载进程

                        RemoteUpdate.CancelDownload();
                        // Polls every 200 ms on the UI thread until the state leaves Pause; Info
                        // is only rewritten after that.
                        while (RemoteUpdate.downloadState == DownloadState.Pause)
                        {
                            Thread.Sleep(200);
                        }
                        //删除重复的并且重新写Info文档
                        RemoteUpdate.DeletAndWriteInfo(info, "\\Storage_Card\\Update");
                    }

                }

            }
            else
            {
                //request succeed
                Version currentVersion1 = new Version(info.VersionCode);
                // System.Version compares part by part, so with AppVersion 2.1.0 and VersionCode
                // "2.0.5" the 2.1.0 >= 2.0.5 test passes and "latest" is shown.
                if (Settings.DRADETOHost.AppVersion >= currentVersion1)
                {

                    this.liVersionInfo.Visible = false;
                    IMessageBox.Show(StringsManager.GetString("DRADETO_RemoteUpdate_Message_IsLastest"),
                        StringsManager.GetString("DRADETO_RemoteUpdate_MessageTitle"), MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
                else
                {
                    // CheckVersion sets IsNeedDeletAndWriteInfo, which is read right after to
                    // decide whether to rewrite Info under the update folder.
                    RemoteUpdate.CheckVersion(Settings.DRADETOHost.AppVersion, info, "\\Storage_Card\\Update");
                    if (RemoteUpdate.IsNeedDeletAndWriteInfo)
                    {
                        RemoteUpdate.DeletAndWriteInfo(info, "\\Storage_Card\\Update");
                    }

                }
            }
        }






        /// <summary>
        /// Runs on the thread started in the constructor; each pass posts one refresh to the UI
        /// thread and then sleeps 2 s, so the loop stops at most one sleep after Closing clears the
        /// flag.
        /// </summary>
        void Progressbar()
        {
            while (isCloseRefreshInfolabel)
            {

                UIThreadDelegate delagate = delegate
                 {
                     // Only a visible version row is refreshed; while it is hidden, the progress
                     // bar and button are left as they are.
                     if (this.liVersionInfo.Visible == true)
                     {
                         switch (RemoteUpdate.downloadState)
                         {
                             case DownloadState.Pause:
                                 try
                                 {
                                     // DownloadedPercent is scaled by 100, e.g. 0.375 gives 37.5;
                                     // NaN and any exception while reading or setting the value
                                     // both give 0.
                                     float progressvalue = RemoteUpdate.DownloadedPercent * 100;
                                     if (float.IsNaN(progressvalue)) progressvalue = 0;
                                     this.ucProgressBar.Value = progressvalue;
                                 }
                                 catch
                                 {
                                     ucProgressBar.Value = 0;
                                 }
                                 break;
                             case DownloadState.NoDownload:
                                 ucProgressBar.Value = 0;
                                 break;
                             case DownloadState.InsPending:
                                 // In the install-ready state the bar is drawn full at 100 with
                                 // green text; Setbtn_downLoadImage sets the text colour back when
                                 // the state returns to Pause.
                                 ucProgressBar.TextColor = Color.FromArgb(180, 230, 30);
                                 ucProgressBar.Value = 100;
                                 break;
                             case DownloadState.Downlod:
                                 // In the Downlod state the button and the whole row are hidden.
                                 // After this the row is no longer visible, so later passes skip
                                 // the refresh until Setbtn_downLoadImage shows the row again.
                                 this.btn_DownloadOrInstall.Visible = this.liVersionInfo.Visible = this.btn_DownloadOrInstall.Enabled = false;
                                 break;
                         }
                     }
                 };
                UIHelper.UIThreadSafe(this, delagate);

                Thread.Sleep(2000);
            }

        }

        #region ReadUdisk
        /// <summary>
        /// Raised by RemoteUpdate on a state change and moved to the UI thread before the controls
        /// are redrawn.
        /// </summary>
        private void OndownloadStateChange()
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                Setbtn_downLoadImage();
            });
        }

        /// <summary>
        /// Maps each download state to the button image and to whether the button, row and bar are
        /// visible. The button and progress bar sit inside liVersionInfo, so hiding the row hides
        /// them too.
        /// </summary>
        private void Setbtn_downLoadImage()
        {

            switch (RemoteUpdate.downloadState)
            {
                case DownloadState.Pause:

                    btn_DownloadOrInstall.Visible = this.liVersionInfo.Visible = btn_DownloadOrInstall.Enabled = true;
                    this.ucProgressBar.Visible = true;
                    this.ucProgressBar.TextColor = liVersionInfo.ForeColor;
                    this.btn_DownloadOrInstall.Image = ImagesManager.CancelDownloading;
                    break;
                case DownloadState.NoDownload:
                    btn_DownloadOrInstall.Visible = this.liVersionInfo.Visible = btn_DownloadOrInstall.Enabled = true;
                    this.ucProgressBar.Visible = false;
                    this.btn_DownloadOrInstall.Image = ImagesManager.Download;
                    break;
                case DownloadState.InsPending:
                    btn_DownloadOrInstall.Visible = this.liVersionInfo.Visible = btn_DownloadOrInstall.Enabled = true;
                    this.ucProgressBar.Visible = true;
                    this.btn_DownloadOrInstall.Image = ImagesManager.Install;
                    break;
                case DownloadState.Downlod:
                    this.ucProgressBar.Visible = this.liVersionInfo.Visible = this.btn_DownloadOrInstall.Enabled = false;
                    this.btn_DownloadOrInstall.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// A null message closes the splash box; any other message turns on the splash animation if
        /// it is off, then shows the text.
        /// </summary>
        private void ShowUpdateMessage(string message)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                if (message == null)
                {
                    Splash.CloseBox();
                    return;
                }
                if (!Splash.Entity.Animated)
                    Splash.Entity.Animated = true;
                Splash.Entity.ShowMessage(message);
            });
        }



        #endregion



        /// <summary>
        /// Clearing the flag ends the polling loop. Removing the handlers stops RemoteUpdate from
        /// holding this form and calling into it after it closes.
        /// </summary>
        private void UpdateSettingForm_Closing(object sender, CancelEventArgs e)
        {
            isCloseRefreshInfolabel = false;
            RemoteUpdate.OnUpdateInfoChanged -= UpdateInfoChanged;
            RemoteUpdate.OnDownloadStateChanged -= OndownloadStateChange;
        }



        /// <summary>
        /// Disposes the designer components container, if one exists, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// The client area is 640x480 with the tool bar in the right-hand 100 pixels. The button
        /// and progress bar are added to liVersionInfo, so their locations are relative to that
        /// row.
        /// </summary>
        void InitializeComponent()
        {
            this.titileBar = new DRADETO.UI.Components.ucTitleBar();
            this.liUpdateByUDisk = new DRADETO.Windows.Forms.ucListItem();
            this.liCheckUpdate = new DRADETO.Windows.Forms.ucListItem();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liAutoUpdate = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.lblCloudUpdater = new DRADETO.Windows.Forms.ucLabel();
            this.btn_DownloadOrInstall = new DRADETO.Windows.Forms.ucToolButton();
            this.liVersionInfo = new DRADETO.Windows.Forms.ucListItem();
            this.ucProgressBar = new DRADETO.Windows.Forms.ucProgressBar();
            this.lbLocalUpdate = new DRADETO.Windows.Forms.ucLabel();
            this.liVersionInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // titileBar
            // 
            this.titileBar.Image = null;
            this.titileBar.LocalizableTitleKeyword = "DRADETO_Services_Update";
            this.titileBar.Location = new System.Drawing.Point(0, 0);
            this.titileBar.Name = "titileBar";
            this.titileBar.Size = new System.Drawing.Size(540, 55);
            this.titileBar.TabIndex = 2;
            this.titileBar.Title = "升级";
            // 
            // liUpdateByUDisk
            // 
            this.liUpdateByUDisk.HeadText = "U-Disk";
            this.liUpdateByUDisk.LocalizableHeadTextKeyword = "DRADETO_RemoteUpdate_Udisk_Update";
            this.liUpdateByUDisk.Location = new System.Drawing.Point(5, 90);
            this.liUpdateByUDisk.Name = "liUpdateByUDisk";
            this.liUpdateByUDisk.Size = new System.Drawing.Size(530, 55);
            this.liUpdateByUDisk.TabIndex = 6;
            this.liUpdateByUDisk.Text = "ucListItem2";
            this.liUpdateByUDisk.Tapped += new System.EventHandler(this.liUpdateByUDisk_Tapped);
            // 
            // liCheckUpdate
            // 
            this.liCheckUpdate.HeadText = "检查更新";
            this.liCheckUpdate.LocalizableHeadTextKeyword = "DRADETO_RemoteUpdate_CheckVersion";
            this.liCheckUpdate.Location = new System.Drawing.Point(5, 235);
            this.liCheckUpdate.Name = "liCheckUpdate";
            this.liCheckUpdate.Size = new System.Drawing.Size(530, 55);
            this.liCheckUpdate.TabIndex = 7;
            this.liCheckUpdate.Text = "ucListItem3";
            this.liCheckUpdate.Tapped += new System.EventHandler(this.liCheckUpdate_Click);
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.OnlyClose;
            // 
            // liAutoUpdate
            // 
            this.liAutoUpdate.Border = true;
            this.liAutoUpdate.HeadText = "自动更新";
            this.liAutoUpdate.LocalizableHeadTextKeyword = "DRADETO_RemoteUpdate_AutoEnable";
            this.liAutoUpdate.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_On",
        "DRADETO_Off"};
            this.liAutoUpdate.Location = new System.Drawing.Point(5, 180);
            this.liAutoUpdate.Name = "liAutoUpdate";
            this.liAutoUpdate.OptionsTexts = new string[] {
        "",
        ""};
            this.liAutoUpdate.Size = new System.Drawing.Size(530, 55);
            this.liAutoUpdate.TabIndex = 9;
            this.liAutoUpdate.Text = "ucListOptionsItem1";
            this.liAutoUpdate.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liAutoUpdate_OnOptionsSelectedChanged);
            // 
            // lblCloudUpdater
            // 
            this.lblCloudUpdater.LocalizableTextKeyword = "DRADETO_RemoteUpdate_RemoteUpdate";
            this.lblCloudUpdater.Location = new System.Drawing.Point(5, 145);
            this.lblCloudUpdater.Name = "lblCloudUpdater";
            this.lblCloudUpdater.Size = new System.Drawing.Size(530, 35);
            this.lblCloudUpdater.TabIndex = 11;
            this.lblCloudUpdater.Text = "远程升级服务";
            this.lblCloudUpdater.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageLeft;
            this.lblCloudUpdater.Transparent = false;
            // 
            // btn_DownloadOrInstall
            // 
            this.btn_DownloadOrInstall.Location = new System.Drawing.Point(465, 1);
            this.btn_DownloadOrInstall.Name = "btn_DownloadOrInstall";
            this.btn_DownloadOrInstall.Size = new System.Drawing.Size(55, 48);
            this.btn_DownloadOrInstall.TabIndex = 3;
            this.btn_DownloadOrInstall.TransParent = true;
            this.btn_DownloadOrInstall.Tapped += new System.EventHandler(this.btn_DownloadOrInstall_Click);
            // 
            // liVersionInfo
            // 
            this.liVersionInfo.Controls.Add(this.btn_DownloadOrInstall);
            this.liVersionInfo.Controls.Add(this.ucProgressBar);
            this.liVersionInfo.LocalizableHeadTextKeyword = "";
            this.liVersionInfo.Location = new System.Drawing.Point(15, 290);
            this.liVersionInfo.Name = "liVersionInfo";
            this.liVersionInfo.Size = new System.Drawing.Size(520, 50);
            this.liVersionInfo.TabIndex = 13;
            this.liVersionInfo.Text = "ucListItem1";
            // 
            // ucProgressBar
            // 
            this.ucProgressBar.DisplayFormat = DRADETO.Windows.Forms.DisplayFormat.Percent;
            this.ucProgressBar.Font = new System.Drawing.Font("SimSun", 12F, System.Drawing.FontStyle.Bold);
            this.ucProgressBar.Location = new System.Drawing.Point(200, 15);
            this.ucProgressBar.Name = "ucProgressBar";
            this.ucProgressBar.Size = new System.Drawing.Size(260, 20);
            this.ucProgressBar.TabIndex = 16;
            // 
            // lbLocalUpdate
            // 
            this.lbLocalUpdate.LocalizableTextKeyword = "DRADETO_RemoteUpdate_LocalUpdate";
            this.lbLocalUpdate.Location = new System.Drawing.Point(5, 55);
            this.lbLocalUpdate.Name = "lbLocalUpdate";
            this.lbLocalUpdate.Size = new System.Drawing.Size(530, 35);
            this.lbLocalUpdate.TabIndex = 15;
            this.lbLocalUpdate.Text = "本地升级";
            this.lbLocalUpdate.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageLeft;
            this.lbLocalUpdate.Transparent = false;
            // 
            // UpdateSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liVersionInfo);
            this.Controls.Add(this.lblCloudUpdater);
            this.Controls.Add(this.liAutoUpdate);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.liCheckUpdate);
            this.Controls.Add(this.liUpdateByUDisk);
            this.Controls.Add(this.titileBar);
            this.Controls.Add(this.lbLocalUpdate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UpdateSettingForm";
            this.Text = "UpdateSettingForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.UpdateSettingForm_Closing);
            this.liVersionInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
