/*
 * Lists factory log lines in a paged list box that pulls data through OnGetData and paints rows in
 * OnDrawItem. The lines come from log.txt and, when a rollover index is set, from one numbered
 * backup file. RefreshShowLogs rebuilds the shared showLogs list that both callbacks read. It runs
 * at construction, every ten seconds from the timer, and after deletion. Tapping a row opens its
 * fields in a dialog, and closing the form stops the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Diagnosis;
using DRADETO.Core.Settings;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DRADETO.UI.Setup.Service.Update
{
    public partial class ManufactorViewLog : ucForm
    {
        /// <summary>
        /// Capped copy of allLogs that the list box reads; lstBox.TotalItemCount must equal its
        /// Count, or GetRange in OnGetData is asked for indices past the end.
        /// </summary>
        List<string> showLogs = new List<string>();
        List<string> allLogs = new List<string>();
        List<string> logTxts = new List<string>();
        List<string> logIndexs = new List<string>();
        /// <summary>
        /// Built in code rather than in the designer; setting Parent below is what puts it on the
        /// form.
        /// </summary>
        ucListBox lstBox = new ucListBox();
        Timer refreshTimer = new Timer();
        public ManufactorViewLog(string titleText)
        {
            InitializeComponent();

            titleBar.LocalizableTitleKeyword = titleText;

            btnDelete.Image = ImagesManager.File_Delete;

            lstBox.ItemHeight = 75;
            lstBox.DrawItem = OnDrawItem;
            lstBox.GetData = OnGetData;
            lstBox.Size = new Size(530, 420);
            lstBox.Location = new Point(5, 60);
            lstBox.ItemStyle = ListItemStyle.HighLight;
            lstBox.Parent = this;
            lstBox.OnItemClicked += OnItemTapped;

            RefreshShowLogs();

            // 10000 ms gives a reload every ten seconds; a WinForms timer ticks on the UI thread,
            // so RefreshShowLogs can update lstBox directly.
            refreshTimer.Interval = 10000;
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            refreshTimer.Enabled = true;
        }

        void refreshTimer_Tick(object sender, EventArgs e)
        {
            RefreshShowLogs();
        }
        private void OnItemTapped(LBItem lbItem)
        {
            try
            {
                string content = lbItem.BindingContext as string;
                // Splits on U+00A0, the same separator OnDrawItem uses. A line with fewer than
                // three fields makes strs[2] throw, and the empty catch then just skips the
                // dialog.
                string[] strs = content.Split('\xa0');
                using (ShowContentForm scf = new ShowContentForm(strs[1], strs[2]))
                {
                    scf.ShowDialog();
                }
            }
            catch (Exception)
            {
            }
        }
        private void RefreshShowLogs()
        {
            logTxts.Clear();
            logTxts = GetLogs(string.Format("{0}\\log.txt", SelfTestManager.FactoryLogDirectoryPath));

            // Reversing puts the last line of each file first.
            logTxts.Reverse();

            if (SystemSettings.NotificationRollBackupIndex > 0)
            {
                logIndexs.Clear();
                logIndexs = GetLogs(string.Format("{0}\\log{1}.txt", SelfTestManager.FactoryLogDirectoryPath, SystemSettings.NotificationRollBackupIndex));

                logIndexs.Reverse();
            }

            allLogs.Clear();
            allLogs.AddRange(logTxts);
            // The backup's lines follow log.txt's. With 800 lines in log.txt and 500 in the
            // backup, the cap below keeps all 800 plus the first 200 of the backup.
            allLogs.AddRange(logIndexs);

            showLogs.Clear();

            if (allLogs.Count > 1000)
                showLogs.AddRange(allLogs.GetRange(0, 1000));
            else
                showLogs.AddRange(allLogs);

            lstBox.TotalItemCount = showLogs.Count;
            lstBox.Update();

        }

        private List<string> GetLogs(string path)
        {
            List<string> result = new List<string>();

            if (File.Exists(path))
            {
                // FileShare.ReadWrite lets the file open while another handle still has it open
                // for writing.
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                if (fs.Length > 0)
                {
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, bytes.Length);

                    string content = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                    fs.Close();

                    // Normalising CRLF and trimming trailing newlines stops a blank last entry:
                    // "a\r\nb\r\n" becomes "a\nb" and splits into two lines.
                    string fitString = content.Replace("\r\n", "\n");

                    string[] strs = fitString.TrimEnd('\n').Split(new char[] { '\r', '\n' });
                    for (int i = 0; i < strs.Length; i++)
                    {
                        result.Add(strs[i]);
                    }
                }
                else
                {
                    fs.Close();
                }

            }
            return result;
        }

        private void OnDrawItem(System.Drawing.Graphics g, LBItem lbItem)
        {
            Rectangle rect = lbItem.Rect;
            Brush brush = lbItem.TextBrush;

            string content = lbItem.BindingContext as string;

            // With ItemHeight 75 this is 18 pixels: one band for the two header fields and two
            // bands (36) for the body.
            int textHeight = rect.Height / 4;

            string[] strs = content.Split('\xa0');
            // A line without the separator is drawn whole as the body, with blank header fields.
            if (strs.Length < 3)
                strs = new string[] { string.Empty, string.Empty, content };
            g.DrawString(strs[1], lbItem.SecondTextFont, brush, new Rectangle(rect.Left + 4, rect.Top, rect.Width / 2, textHeight), ucGenericPageList<ucListItem, ucListItem>.MiddleLeftFormat);

            // The first field is right-aligned in the right half, 20 pixels short of the edge
            // because the width is (w-40)/2.
            g.DrawString(strs[0], lbItem.SecondTextFont, brush, new Rectangle(rect.Left + rect.Width / 2, rect.Top, (rect.Width - 40) / 2, textHeight), ucGenericPageList<ucListItem, ucListItem>.MiddleRightFormat);

            StringFormat turnLeft = new StringFormat();
            turnLeft.Alignment = System.Drawing.StringAlignment.Near;
            turnLeft.LineAlignment = StringAlignment.Near;
            turnLeft.FormatFlags = StringFormatFlags.NoWrap;
            g.DrawString(strs[2], lbItem.SecondTextFont, brush, new Rectangle(rect.Left + 4, rect.Top + textHeight, rect.Width - 20, textHeight * 2), turnLeft);
            turnLeft.Dispose();

        }
        /// <summary>
        /// The list box pages through showLogs. The last page is clipped to what remains. Example:
        /// 1000 logs, index 990, count 20: 990+20 = 1010, which is above 1000, so 10 are
        /// requested; with 995 logs only 5 are returned.
        /// </summary>
        private List<object> OnGetData(int index, int count)
        {
            List<string> showData = showLogs.GetRange(index, showLogs.Count < index + count ? showLogs.Count - index : count);

            return showData.ConvertAll(fromLog => (object)fromLog);
        }

        private void ViewLogForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stopping the timer keeps ticks from reloading logs after the form closes.
            refreshTimer.Enabled = false;
        }
        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Settings_ViewLog_DeletePrompt"), StringsManager.GetString("DRADETO_Settings_ViewLog"), MessageBoxButtons.OKCancel, MessageBoxIcon.Hand))
            {
                try
                {
                    DirectoryInfo d = new DirectoryInfo(SelfTestManager.FactoryLogDirectoryPath);

                    FileSystemInfo[] fsInfo = d.GetFileSystemInfos();
                    foreach (FileSystemInfo fileInfo in fsInfo)
                    {
                        // Only files are deleted; subdirectories are skipped and log.txt itself is
                        // kept.
                        if (fileInfo is FileInfo && fileInfo.Name!="log.txt")
                            File.Delete(fileInfo.FullName);
                    }
                    SelfTestManager._factoryLogger.Clear();
                  
                }
                catch (Exception)
                {
                }
                finally
                {
                   // Runs in finally, so the list reloads even when a deletion throws part way.
                   RefreshShowLogs();
                }
            }
        }
    }
}
