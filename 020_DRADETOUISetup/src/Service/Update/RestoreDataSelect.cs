/*
 * Lists backup folders under Backup.BackupDataPath as radio buttons. Once the user confirms, it
 * stores a restore flag and the chosen folder in the current user's registry and reboots the
 * device. The constructor builds one button per folder whose name fits the pattern, checks the
 * first and records its path in selectedItem; rbtn_CheckedChanged keeps selectedItem on the
 * checked button, and OkTapped reads it. If no folder fits, the no-data label stays visible and
 * the OK button gets no handler.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System.IO;
using System.Threading;
using DRADETO.Core;
using DRADETO.Core.Platform;
using SelreFen.IO.Log;

namespace DRADETO.UI.Setup.Service.Update
{
    public class RestoreDataSelect : ucForm
    {
        private string selectedItem;

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucPanel ucPanel1;
        private DRADETO.UI.Components.ucToolBar ucToolBar1;
        private ucLabel ucLabel1;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RestoreDataSelect()
        {
            InitializeComponent();

            ushort productCode = 875;
            // Directory pattern in GetDirectories syntax: each ? stands for one character and *
            // for any run of characters.
            string targetSN = productCode.ToString() + "-??_??_??_??_??_??-*";
            string backupDataPath = Backup.BackupDataPath;
            DirectoryInfo backupDir = new DirectoryInfo(backupDataPath);
            if (backupDir.Exists)
            {
                DirectoryInfo[] backupTargetDirs = backupDir.GetDirectories(targetSN);
                if (backupTargetDirs != null && backupTargetDirs.Length > 0)
                {
                    ucLabel1.Visible = false;
                    ucToolBar1.BottomButton.Image = ImagesManager.Ok;
                    // Removing before adding keeps OkTapped attached only once.
                    ucToolBar1.BottomButton.Tapped -= new EventHandler(OkTapped);
                    ucToolBar1.BottomButton.Tapped+=new EventHandler(OkTapped);
                    for (int i = 0; i < backupTargetDirs.Length; i++)
                    {
                        ucRadioButton rbtn = new ucRadioButton();
                        rbtn.Size = new System.Drawing.Size(520, 55);
                        // Each button is 55 pixels high on a 60-pixel step, leaving 5 pixels
                        // between buttons; the third sits at y 125. The panel has AutoScroll on
                        // for buttons past its height.
                        rbtn.Location = new System.Drawing.Point(5, 60 * i + 5);
                        rbtn.Tag = backupTargetDirs[i].FullName;
                        rbtn.Text = backupTargetDirs[i].Name;
                        rbtn.Parent = ucPanel1;
                        rbtn.Checked = (i == 0);
                        rbtn.CheckedChanged+=new EventHandler(rbtn_CheckedChanged);
                    }
                    // Matches the first button being checked, so OK works without any tap.
                    selectedItem = backupTargetDirs[0].FullName;
                }
               
            }
        }

        public string SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; }
        }

        void rbtn_CheckedChanged(object sender, EventArgs e)
        {
            ucRadioButton rb=(ucRadioButton)sender;
            // The unchecked event from the previously selected button is ignored.
            if (rb.Checked) selectedItem = (string)rb.Tag;
        }

        void OkTapped(object sender, EventArgs e)
        {
            string message;
            // Nothing is selected when no backup folder was found or SelectedItem was cleared.
            if (string.IsNullOrEmpty(selectedItem))
            {
                Sound.Error();
                return;
            }
            message = StringsManager.GetString("DRADETO_Service_DataRestore_Message");
            DialogResult result = IMessageBox.Show(message, StringsManager.GetString("DRADETO_Service_DataRestore"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if (DialogResult.OK == result)
            {
                RegistryKey regKey = null;
                LogHelper.WriteInfo(this.GetType(), string.Format("Select restore data from {0}", selectedItem));
                //preserve setting
                string keyPath = Backup.DataRestoreFlagKey;
                string keyValue = Backup.DataRestoreFlagValueName;
                string restoreDirectoryValue = Backup.DataRestoreDirectoryName;
                try
                {
                    regKey = Registry.CurrentUser.CreateSubKey(keyPath);
                    if (null != regKey)
                    {
                        // Writes the flag as DWORD 1 and the chosen full path, closes the key,
                        // waits 500 ms, then reboots.
                        regKey.SetValue(keyValue, 1, RegistryValueKind.DWord);
                        regKey.SetValue(restoreDirectoryValue, selectedItem, RegistryValueKind.String);
                        regKey.Close();
                        Thread.Sleep(500);
                        PlatformHelper.ReBoot();
                    }

                }
                catch (Exception ex)
                {
                    // An error while creating or writing the key only sounds an error and logs it,
                    // and the reboot is skipped.
                    Sound.Error();
                    LogHelper.WriteError(this.GetType(), string.Format("Set RestoreData Registry Error:{0}", ex.ToString()));
                }
                finally
                {
                    // Closes the key if an exception left it open; on success Close runs a second
                    // time here.
                    if (null != regKey)
                    {
                        regKey.Close();
                    }
                }
             
            }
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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.ucPanel1 = new DRADETO.Windows.Forms.ucPanel();
            this.ucToolBar1 = new DRADETO.UI.Components.ucToolBar();
            this.ucLabel1 = new DRADETO.Windows.Forms.ucLabel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.HomeButtonVisible = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Service_DataRestore_Select";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 3;
            this.titleBar.Title = "";
            // 
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Controls.Add(this.ucLabel1);
            this.ucPanel1.Location = new System.Drawing.Point(5, 60);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(530, 410);
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.AutoScroll = true;
            this.ucToolBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.TitleButtons = ((DRADETO.UI.Components.TitleButtons)((DRADETO.UI.Components.TitleButtons.Cancel | DRADETO.UI.Components.TitleButtons.Ok)));
            // 
            // ucLabel1
            // 
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Regular);
            this.ucLabel1.LocalizableTextKeyword = "DRADETO_Service_DataRestore_NoData";
            this.ucLabel1.Location = new System.Drawing.Point(0, 114);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(530, 165);
            this.ucLabel1.TabIndex = 7;
            this.ucLabel1.Text = "No usable restore data.";
            this.ucLabel1.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // RestoreDataSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RestoreDataSelect";
            this.Text = "DRADETO_Setup_PackageSelect";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
