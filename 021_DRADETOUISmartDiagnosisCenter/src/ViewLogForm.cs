/*
 * Shows recent diagnosis log lines in a paged list, newest first, and lets the user delete stored
 * log files. RefreshShowLogs reads log.txt and, when a rollover index is set, one backup file. It
 * reverses each so the latest lines come first, joins them, and keeps at most 1000 lines in
 * showLogs. The list box draws rows through OnDrawItem and fetches pages through OnGetData, both
 * reading showLogs. A timer repeats the refresh every 10 seconds until the form starts closing,
 * and the delete button removes files and refreshes at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DRADETO.Core;
using DRADETO.Core.Log4Function;
using DRADETO.Core.Settings;
using DRADETO.Diagnosis;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.SmartDiagnosisCenter
{
    /// <summary>
    /// 最近操作界面
    /// </summary>
    public class ViewLogForm : ucForm
    {
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucToolButton btnDelete;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// showLogs is the list the list box reads; allLogs, logTxts and logIndexs are working
        /// lists for RefreshShowLogs.
        /// </summary>
        private List<String> showLogs = new List<string>();//显示log
        private List<String> allLogs = new List<string>();//总log
        private List<String> logTxts = new List<string>();
        private List<String> logIndexs = new List<string>();
        /// <summary>
        /// Created here rather than in InitializeComponent; the constructor sets its size, handlers
        /// and parent.
        /// </summary>
        private ucListBox lstBox = new ucListBox();
        private Timer refreshTimer = new Timer();

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new System.Drawing.Point(540,0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.No;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0,0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 5;
            this.titleBar.Title = "";
            // 
            // btnDelete
            // 
            this.btnDelete.IsUpBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(10,390);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80,80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(btnDelete_Tapped);
            // 
            // ViewLogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ViewLogForm";
            this.Text = "ViewLogForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ViewLogForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// titleText is a localization keyword, not display text. The list is filled once before
        /// the timer starts, so the first page appears without waiting for a tick.
        /// </summary>
        public ViewLogForm(String titleText)
        {
            InitializeComponent();
            titleBar.LocalizableTitleKeyword = titleText;
            btnDelete.Image = ImagesManager.File_Delete;

            lstBox.ItemHeight = 75;
            lstBox.DrawItem = new ucListBox.DrawItemHandler(this.OnDrawItem);
            lstBox.GetData = new ucListBox.GetDataHandler(this.OnGetData);
            lstBox.Size = new Size(530, 420);
            lstBox.Location = new Point(5, 60);
            lstBox.ItemStyle = ListItemStyle.Single;
            lstBox.Parent = this;
            RefreshShowLogs();
            // 10000 ms means a refresh every 10 seconds while the form is open.
            refreshTimer.Interval = 10000;
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            refreshTimer.Enabled = true;

        }
        #region 增加日志刷新函数(2012/5/15)
        private void refreshTimer_Tick(System.Object sender, System.EventArgs e)
        {
            RefreshShowLogs();
        }
        /// <summary>
        /// 更新显示日志
        /// </summary>
        private void RefreshShowLogs()
        {
            logTxts.Clear();
            logTxts = GetLogs(string.Format("{0}\\log.txt", SelfTestManager.LogDirectoryPath));
            // Lines are appended in time order, so reversing puts the latest line first.
            logTxts.Reverse();
            // Only a positive index selects a backup file; for index 3, the path is log3.txt in
            // the same directory.
            if (SystemSettings.NotificationRollBackupIndex > 0)
            {
                logIndexs.Clear();
                logIndexs = GetLogs(string.Format("{0}\\log{1}.txt", SelfTestManager.LogDirectoryPath, SystemSettings.NotificationRollBackupIndex));
                logIndexs.Reverse();
            }

            allLogs.Clear();
            allLogs.AddRange(logTxts);
            // Current-file lines come before backup lines, so the order runs newest to oldest
            // across both files.
            allLogs.AddRange(logIndexs);
            showLogs.Clear();
            // Example: 700 lines in log.txt and 600 in the backup give 1300. Only the first 1000
            // are kept, so the 300 oldest backup lines drop out.
            if (allLogs.Count > 1000)
                showLogs.AddRange(allLogs.GetRange(0, 1000));
            else
                showLogs.AddRange(allLogs);
            // The count tells the list box how many rows it may request through OnGetData.
            lstBox.TotalItemCount = showLogs.Count;
            lstBox.Update();

        }

        /// <summary>
        /// Returns an empty list when the file is missing or has zero length.
        /// </summary>
        private List<String> GetLogs(String path)
        {
            List<String> logs = new List<string>();
            if (File.Exists(path))
            {
                // FileShare.ReadWrite lets the file be opened while another writer still has it
                // open.
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (fs.Length > 0)
                    {
                        byte[] bytes = new byte[fs.Length];
                        fs.Read(bytes, 0, bytes.Length);
                        String txt = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                        fs.Close();
                        // CRLF becomes LF, and trailing newlines are trimmed so the last line
                        // yields no empty entry. Splitting on both CR and LF also breaks at a lone
                        // CR. Example: 'a\r\nb\r\n' becomes ['a', 'b'], while blank lines in the
                        // middle stay as empty entries.
                        string result = txt.Replace("\r\n", "\n");
                        string[] txts = result.TrimEnd('\n').Split('\r', '\n');
                        for (int i = 0; i < txts.Length; i++)
                        {
                            logs.Add(txts[i]);
                        }
                    }
                }
            }
            return logs;
        }

        #endregion 
        #region 绘制log查看

        private void OnDrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rect = lbItem.Rect;
            Brush tBrush = lbItem.TextBrush;
            String log = lbItem.BindingContext as String;
            int mItemWidth = (rect.Width - 6) / 2;
            // With ItemHeight 75, each third is 25 px: one third for the header row and two for
            // the message.
            int mItemHeight = rect.Height / 3;
            // Each line normally has three fields separated by non-breaking spaces; a line with
            // fewer is shown whole as the message text.
            String[] logTokens = log.Split(new char[] { '\xa0' });
            if (logTokens.Length < 3)
                logTokens = new String[] { String.Empty, String.Empty, log };
            // Field 1 goes on the left of the top row and field 0 on the right. For x, y and z
            // separated by non-breaking spaces, y is drawn left, x right, and z below.
            g.DrawString(logTokens[1], lbItem.SecondTextFont, tBrush, new Rectangle(rect.Left + 4, rect.Top, rect.Width / 2, mItemHeight), ucGenericPageList<ucListItem, ucListItem>.MiddleLeftFormat);
            g.DrawString(logTokens[0], lbItem.SecondTextFont, tBrush, new Rectangle(rect.Left + rect.Width / 2, rect.Top, rect.Width / 2, mItemHeight), ucGenericPageList<ucListItem, ucListItem>.MiddleRightFormat);
            StringFormat stringFormat = new StringFormat();
            // horizontal alignment is left
            stringFormat.Alignment = StringAlignment.Near;
            // vertical alignment is top
            stringFormat.LineAlignment = StringAlignment.Near;
            // show only entire lines that can fit into the layout rectangle
            stringFormat.FormatFlags = StringFormatFlags.LineLimit;
            // The message starts 4 px in and fills the lower two thirds. LineLimit drops a last
            // line that would only partly fit.
            g.DrawString(logTokens[2], lbItem.SecondTextFont, tBrush, new Rectangle(rect.Left + 4, rect.Top + mItemHeight, rect.Width, mItemHeight * 2), stringFormat);
            stringFormat.Dispose();

        } 

        private List<object> OnGetData(int index, int count)
        {
            // The length is cut only on the last page. With 25 lines, count 10 and index 20,
            // (20/10+1)*10 = 30 exceeds 25, so 5 lines are returned; at index 10 the bound is 20,
            // so a full 10 are returned.
            return showLogs.GetRange(index, showLogs.Count < (index / count + 1) * count ? showLogs.Count - index : count).ConvertAll(log => log as object);
        }
        #endregion 

        private void ViewLogForm_Closing(object sender, CancelEventArgs e)
        {
            // Stopping the timer keeps ticks from refreshing the list after closing starts.
            refreshTimer.Enabled = false;
        }
        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            // Nothing is deleted unless the user confirms with OK.
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Settings_ViewLog_DeletePrompt"),
                StringsManager.GetString("DRADETO_Settings_ViewLog"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                try
                {
                    DirectoryInfo TheFolder = new DirectoryInfo(SelfTestManager.LogDirectoryPath);
                    FileSystemInfo[] files = TheFolder.GetFileSystemInfos();
                    foreach (FileSystemInfo fileInfo in files)
                    {
                        // Every file in the log directory except log.txt is deleted, backups
                        // included; subdirectories are left in place.
                        if (fileInfo is FileInfo && fileInfo.Name != "log.txt")
                            File.Delete(fileInfo.FullName);
                    }
                    // The logger is cleared only if every deletion succeeded, since any exception
                    // jumps to the empty catch.
                    SelfTestManager._diagnosisLogger.Clear();
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Runs whether or not deletion failed, so the list shows what is left on disk.
                    RefreshShowLogs();
                }
            }

        }

    }
}
