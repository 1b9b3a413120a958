/*
 * Shows smart diagnosis notifications as a scrolling list, with buttons to export the self-test
 * logs and to open the board state screens. The constructor subscribes to
 * SmartDiagnosisCore.OnNotifyInfosChanged and also calls the handler once with
 * SmartDiagnosisCore.Exceptions, so the list is filled before any change arrives. The Closing
 * handler unsubscribes. Each notification copies the items into localInfos on the UI thread.
 * RefreshItems then gives the count to a ucListBox that is built on first use. The list box pulls
 * pages through GetData, paints rows through DrawItem and reports taps to ClickItem, which opens a
 * DetailForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Diagnosis;
using DRADETO.Core.Log4Function;
using DRADETO.Diagnosis;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.OS;
using DRADETO.UI.Components;
namespace DRADETO.UI.SmartDiagnosisCenter
{
    public partial class NotificationForm : ucForm
    {
        private ucListBox _listBox = null;
        /// <summary>
        /// This is a snapshot of the diagnosis items that the list box reads from; it is rebuilt in
        /// full on every notification.
        /// </summary>
        private List<IDiagnosisItem> localInfos = new List<IDiagnosisItem>();
        public NotificationForm() 
        {
            InitializeComponent();
            SuspendLayout();
            btnExport.Image = ImagesManager.Export;
            btnDiagnosis.Image = ImagesManager.Diagnosis;
            titleBar.Title = StringsManager.GetString("DRADETO_SmartDiagnosisCenter");
            toolBar.BottomButton.Image = ImagesManager.MoreSettings;
            toolBar.BottomButton.Tapped += BottomButton_Click;
            toolBar.BottomButton.DialogResult = DialogResult.None;

            // This subscription lasts until NotificationForm_Closing removes it; without that step
            // the core event would keep calling into a closed form.
            SmartDiagnosisCore.OnNotifyInfosChanged += StartingupAndRuntimeSelfTest_OnNotifyInfosChanged;
            StartingupAndRuntimeSelfTest_OnNotifyInfosChanged(SmartDiagnosisCore.Exceptions);
            ResumeLayout(false);
        }

        private void BottomButton_Click(object sender, EventArgs e)
        {
        }
        
        private void StartingupAndRuntimeSelfTest_OnNotifyInfosChanged(Dictionary<int, IDiagnosisItem> infos)
        {        
            // Clearing, refilling and refreshing all run inside the UIThread delegate, so the list
            // box never reads localInfos while it is only partly rebuilt.
            this.UIThread(delegate
            {
                localInfos.Clear();
                localInfos.AddRange(infos.Values);
                // The items are shown in the reverse of the order in which infos.Values enumerates
                // them.
                localInfos.Reverse();
                RefreshItems();
            });
        }


        /// <summary>
        /// The list box is built and attached only on the first call; later calls only set the new
        /// item count and redraw it.
        /// </summary>
        private void RefreshItems()
        {
            if (_listBox == null)
            {
                _listBox = new ucListBox();
                _listBox.GetData = GetData;
                _listBox.DrawItem = DrawItem;
                _listBox.OnItemClicked = ClickItem;
                _listBox.Location = new Point(5, (60));
                _listBox.Size = new Size(530, (420));
                _listBox.Visible = true;
                _listBox.ItemStyle = ListItemStyle.oneLine;
                _listBox.Parent = this;
            }
            _listBox.TotalItemCount = localInfos.Count;
            _listBox.Update();
        }

        /// <summary>
        /// This returns the page of items that starts at index. If the page would end before the
        /// end of the list, it holds count items; otherwise it holds the rest. For example, with 25
        /// items and count 10, index 10 gives (1+1)*10=20&lt;25, so 10 items; index 20 gives 30,
        /// which is not below 25, so 25-20=5 items.
        /// </summary>
        private List<object> GetData(int index, int count)
        {
            List<object> list = null;
            List<IDiagnosisItem> groups = localInfos.GetRange(index, (index / count + 1) * count < localInfos.Count ? count : localInfos.Count - index);
            list = groups.ConvertAll(delegate(IDiagnosisItem info){ return (object)info; });
            return (list);
        }

        /// <summary>
        /// The warning icon is drawn only for Warn; Error and every other level use the error icon.
        /// The icon sits 2px in and centred vertically. The name fills the left half after a 24px
        /// gap. The value and the description are right-aligned in the top and bottom halves of the
        /// right half, each 20px short of the edge.
        /// </summary>
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width, lbItem.Rect.Height);
            IDiagnosisItem info = (IDiagnosisItem)lbItem.BindingContext;

            Font font_normal = lbItem.TextFont;
            Font font_small = lbItem.SecondTextFont;
            Brush brush = lbItem.TextBrush;

            int rm_half_width = rect.Width / 2;
            int rm_half_height = rect.Height / 2;
            Image img = ImagesManager.SmartDiagnosis_Error;
            if (info.Level == LogLevel.Error)
            {
                img = ImagesManager.SmartDiagnosis_Error;
            }
            else if (info.Level == LogLevel.Warn)
            {
                img = ImagesManager.SmartDiagnosis_Warning;
            }
            g.DrawImage(img, rect.Left+2, rect.Top + (rect.Height - img.Height)/2);
            // 显示对象名
            g.DrawString(info.Name,
                          font_small, brush,
                          new Rectangle(rect.Left+24, rect.Top, rm_half_width-24, rect.Height),
                          ucGenericPageList<FunctionLog, FunctionLog>.MiddleLeftFormat);
            // 显示对象值
            g.DrawString(info.ValueText,
                          font_small, brush,
                          new Rectangle(rect.Left + rm_half_width, rect.Top, rm_half_width-20, rm_half_height),
                          ucGenericPageList<FunctionLog, FunctionLog>.MiddleRightFormat);
            // 显示描述
            g.DrawString(info.Description,
                          font_small, brush,
                          new Rectangle(rect.Left + rm_half_width, rect.Top + rm_half_height, rm_half_width-20, rm_half_height),
                          ucGenericPageList<FunctionLog, FunctionLog>.MiddleRightFormat);
        }

        /// <summary>
        /// The tapped list item itself is passed to DetailForm, which is shown modally and then
        /// disposed.
        /// </summary>
        private void ClickItem(LBItem lbItem)
        {
            using (DetailForm menuForm = new DetailForm(lbItem))
            {
                menuForm.ShowDialog();
            }
        }

        private void NotificationForm_Closing(object sender, CancelEventArgs e)
        {
            SmartDiagnosisCore.OnNotifyInfosChanged -= StartingupAndRuntimeSelfTest_OnNotifyInfosChanged;
        }


        /// <summary>
        /// All files in the self-test log directory are joined into one temporary file under
        /// FilePath.Profiles, each after a header line that holds its name without extension. That
        /// file is handed to ExportUForm and deleted once the dialog closes, so it exists only
        /// during the export.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            string filename = string.Format("{0}\\SelfCheckFileToExport.txt", FilePath.Profiles);
            if (File.Exists(filename))
            {
                // Deleting the old file first means the append-mode writer below starts with an
                // empty file and does not add to a previous export.
                File.Delete(filename);
            }
            using (StreamWriter sw = new StreamWriter(filename, true))
            {
                string[] files = Directory.GetFiles(SelfTestManager.LogDirectoryPath);
                foreach (var fileName in files)
                {
                    if (File.Exists(fileName))
                    {
                        sw.WriteLine(string.Format("========================================{0}==================================================", Path.GetFileNameWithoutExtension(fileName)));
                        // The log is opened with FileShare.ReadWrite so it can be read while
                        // another writer still has it open, and its text is read as UTF-8.
                        FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        StreamReader reader = new StreamReader(fs, Encoding.UTF8);
                        string information = reader.ReadToEnd();
                        sw.Write(information);
                        reader.Close();
                        fs.Close();
                    }
                }
                
            }
            using (ExportUForm frm = new ExportUForm(filename))
            {
                frm.ShowDialog();
            }
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }

        /// <summary>
        /// This opens the board state screen as a modal dialog on top of the notification list.
        /// </summary>
        private void btnDiagnosis_Click(object sender, EventArgs e)
        {
            using (CurrentStateForm frm = new CurrentStateForm())
            {
                frm.ShowDialog();
            }
        }

    }
}
