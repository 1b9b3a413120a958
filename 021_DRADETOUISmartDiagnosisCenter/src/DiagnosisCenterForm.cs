/*
 * Shows every exception that ExceptionManager currently reports as diagnosable, as a list of
 * custom-drawn items in a scrolling panel, and offers toolbar buttons for the log viewer, the
 * current-state view and a log export. The constructor registers ExceptionDiagnosed as the
 * manager's one callback and then calls it once with the current list. Each later report is moved
 * onto the UI thread, replaces the stored snapshot, and rebuilds the list through RefreshItems.
 * Closing removes the callback and disposes every list item the form has created.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using SelreFen.Application.ExceptionV2;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.UI.SmartDiagnosisCenter;
using DRADETO.Resources;
using SelreFen.OS;
using System.Text;
using DRADETO.Diagnosis;
using DRADETO.Core;

namespace DRADETO.UI.SmartDiagnosisCenter
{
	/// <summary>
	/// Summary description for DiagnosisCenterForm.
	/// </summary>
	public class DiagnosisCenterForm : ucForm
	{
        ucToolBar toolBar;
        ucToolButton btnViewLog;
        ucTitleBar titleBar;
        ucPanel pnlItem;
        ucToolButton btnDiagnosis;
        ucToolButton btnExport;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Snapshot of the last reported exceptions. Entry i is shown by _items[i].
        /// </summary>
        List<TException> _exitExceptions = new List<TException>();
        /// <summary>
        /// Pool of list controls. It grows to the largest count seen and never shrinks, so controls
        /// are reused across refreshes. Surplus controls are only detached.
        /// </summary>
        List<ucListItem> _items = new List<ucListItem>();

        readonly string warningStr = StringsManager.GetString("DRADETO_Warning");

        Image tailImage = ImagesManager.DetailArrow;

		public DiagnosisCenterForm()
		{
			//Required for Windows Form Designer support
			InitializeComponent();
            btnViewLog.Image = ImagesManager.MoreSettings;
            btnExport.Image = ImagesManager.Export;
            btnDiagnosis.Image = ImagesManager.Diagnosis;

            this.SuspendLayout();

            // ExceptionManager holds a single handler rather than an event list, so this replaces
            // any earlier subscriber. The Closing handler sets it back to null.
            ExceptionManager.OnExceptionDiagnosed = new OnExceptionDiagnosedHandler(ExceptionDiagnosed);
            ExceptionDiagnosed(ExceptionManager.DiagnosableExceptions);

            this.ResumeLayout(false);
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
            this.btnViewLog = new DRADETO.Windows.Forms.ucToolButton();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.pnlItem = new DRADETO.Windows.Forms.ucPanel();
            this.btnDiagnosis = new DRADETO.Windows.Forms.ucToolButton();
            this.btnExport = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnViewLog);
            this.toolBar.Controls.Add(this.btnDiagnosis);
            this.toolBar.Controls.Add(this.btnExport);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // btnViewLog
            // 
            this.btnViewLog.IsUpBorder = true;
            this.btnViewLog.Location = new System.Drawing.Point(10, 400);
            this.btnViewLog.Name = "btnViewLog";
            this.btnViewLog.Size = new System.Drawing.Size(80, 80);
            this.btnViewLog.TabIndex = 6;
            this.btnViewLog.TransParent = true;
            this.btnViewLog.Tapped += new System.EventHandler(this.btnViewLog_Tapped);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_SmartDiagnosisCenter";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Smart Diagnosis Center";
            // 
            // pnlItem
            // 
            this.pnlItem.AutoScroll = true;
            this.pnlItem.Location = new System.Drawing.Point(0, 55);
            this.pnlItem.Name = "pnlItem";
            this.pnlItem.Size = new System.Drawing.Size(540, 425);
            // 
            // btnDiagnosis
            // 
            this.btnDiagnosis.IsUpBorder = true;
            this.btnDiagnosis.Location = new System.Drawing.Point(10, 320);
            this.btnDiagnosis.Name = "btnDiagnosis";
            this.btnDiagnosis.Size = new System.Drawing.Size(86, 80);
            this.btnDiagnosis.TabIndex = 8;
            this.btnDiagnosis.TransParent = true;
            this.btnDiagnosis.Tapped += new System.EventHandler(this.btnDiagnosis_Tapped);
            // 
            // btnExport
            // 
            this.btnExport.IsUpBorder = true;
            this.btnExport.Location = new System.Drawing.Point(10, 240);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(86, 80);
            this.btnExport.TabIndex = 7;
            this.btnExport.TransParent = true;
            this.btnExport.Tapped += new System.EventHandler(this.btnExport_Tapped);
            // 
            // DiagnosisCenterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlItem);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DiagnosisCenterForm";
            this.Text = "DiagnosisCenterForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DiagnosisCenterForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
		}

		#endregion

        /// <summary>
        /// May be called from a non-UI thread. All list and control work runs inside
        /// UIHelper.UIThread so that the snapshot and the controls change together on the form's
        /// thread.
        /// </summary>
        private void ExceptionDiagnosed(List<TException> exceptions)
        {
            UIHelper.UIThread(this, delegate
            {
                // The list is cleared and then refilled, so a report always replaces the earlier
                // list. Nothing is merged.
                _exitExceptions.Clear();
                _exitExceptions.AddRange(exceptions);

                RefreshItems();
            });
        }

        /// <summary>
        /// The sender is a pooled list item whose BindingObject was set to a TException in
        /// RefreshItems. The item's error code and message open in a modal dialog.
        /// </summary>
        void item_Tapped(object sender, EventArgs e)
        {

            try
            {
                ucListItem li = (ucListItem)sender;
                TException exception = (TException)li.BindingObject;

                using (ShowContentForm frm = new ShowContentForm(String.Format("{0}", exception.ErrorCode), exception.Message))
                {
                    frm.ShowDialog();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Scrolling is done by shifting each item's Location by the scroll position, not by moving
        /// a viewport. The old position is kept but clamped so that the last page stays filled.
        /// </summary>
        void RefreshItems()
        {
            pnlItem.SuspendLayout();

            int scrollTop = pnlItem.GetScrollInfo().nPos;
            // Zeroes the panel's scroll range while items are moved. The real range is set again
            // at the end.
            pnlItem.SetScrollInfo(new SCROLLINFO(0, 0, 0, 0));

            const int listHeight = 75;
            // Every item is 75 px high, so the content height is the count times 75. For example,
            // 10 items give 750.
            int scrollHeight = _exitExceptions.Count * listHeight;
            int lastPageHeight = scrollHeight - scrollTop;

            // Pulls the position back when less than one panel height remains below it. For
            // example, with a panel of 425 px, 10 items and an old position of 400, 750 − 400 =
            // 350 is under 425, so the position becomes 400 − 75 = 325, which is 750 − 425.
            if (lastPageHeight < pnlItem.Height) scrollTop -= (pnlItem.Height - lastPageHeight);

            // With fewer items than fill the panel, the position can go negative. For example, 3
            // items and an old position of 100 give −200, which is clamped to 0.
            scrollTop = scrollTop < 0 ? 0 : scrollTop;

            for (int i = 0; i < _exitExceptions.Count; i++)
            {

                // A new control is created only when the pool has run out, and it is wired to
                // DrawItem and item_Tapped once at creation.
                if (i >= _items.Count)
                {
                    ucListItem li = new ucListItem();
                    li.Size = new Size(530, listHeight);
                    li.OnDrawItem = new ucListItem.OnDrawItemHandler(DrawItem);
                    li.Tapped += new EventHandler(item_Tapped);

                    _items.Add(li);
                }

                _items[i].BindingObject = _exitExceptions[i];

                // Item i sits at 75·i minus the scroll position. Items above the view get negative
                // y values.
                _items[i].Location = new Point(4, listHeight * i - scrollTop);
                _items[i].Parent = pnlItem;

            }

            // Surplus pooled items are detached so that they stop showing. They stay in _items for
            // later reuse.
            if (_items.Count > _exitExceptions.Count)
            {
                for (int i = _exitExceptions.Count; i < _items.Count; i++)
                {
                    _items[i].Parent = null;
                }
            }

            // Sets the position, the page size (the panel height) and the range 0 to the content
            // height for the panel's scroll bar.
            pnlItem.SetScrollInfo(new SCROLLINFO(scrollTop, pnlItem.Height, 0, scrollHeight));

            pnlItem.ResumeLayout();
        }

        /// <summary>
        /// Paints one exception item. The top quarter holds the error code, the next two quarters
        /// hold the message, which is centred when it is short, and a detail arrow sits at the
        /// right edge.
        /// </summary>
        void DrawItem(ucListItem item, Graphics g)
        {
            TException exception = (TException)item.BindingObject;

            StringFormat headFormat = new StringFormat();
            headFormat.LineAlignment = StringAlignment.Near;
            headFormat.Alignment = StringAlignment.Near;
            headFormat.FormatFlags = StringFormatFlags.NoWrap;

            // The right 30 px are kept for the arrow image.
            Rectangle rect = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y, item.ClientRectangle.Width - 30, item.ClientRectangle.Height);

            Font textFont = new Font("Lucida Sans Unicode", 13, FontStyle.Bold);
            Brush textBrush = new SolidBrush(item.ForeColor);

            // One text band is a quarter of the item height. For a 75 px item that is 18 px, so
            // the message box is 36 px and the limit is 54 px.
            int height = rect.Height / 4;

            Brush alarmTextClr = new SolidBrush(ThemesManager.Theme.AlarmTextClr);

            int headHeight = height;

            Rectangle messageSize = new Rectangle(0, 0, rect.Width, height * 2);

            // Measures the message wrapped to the text width, which shows whether it fits the
            // message area.
            Size size = Native.MeasureString(this.Handle, exception.Message, messageSize, textFont);

            int extendContentHeight = 0;

            // A short message is moved down by half its spare room. For example, a measured height
            // of 20 gives (54 − 20) / 2 − 1 = 16 px of offset.
            if (size.Height < height * 3)
            {
                extendContentHeight = (height * 3 - size.Height) / 2 - 1;
            }

            g.DrawString(String.Format("{0}", exception.ErrorCode), textFont, textBrush, new Rectangle(rect.Left + 4, rect.Top, rect.Width, height), ucGenericPageList<ucListItem, ucListItem>.MiddleLeftFormat);

            g.DrawString(exception.Message, textFont, alarmTextClr, new Rectangle(rect.Left + 4, rect.Top + headHeight + extendContentHeight, rect.Width, height * 2), headFormat);

            int nOffsiteX = item.Width - 1 - tailImage.Width;

            Rectangle imageRect = new Rectangle(nOffsiteX, (item.Height - tailImage.Height) / 2, tailImage.Width, tailImage.Height);

            GraphicsHelper.DrawImageWithDefaultColorKey(g, tailImage, imageRect, new Rectangle(0, 0, tailImage.Width, tailImage.Height));

            // When the measured text is taller than three bands, the message has been cut off, so
            // dots are drawn just below the message box as a marker.
            if (size.Height > height * 3)
            {
                g.DrawString("......", textFont, alarmTextClr, new Rectangle(rect.Left + 4, rect.Top + 3 * height - 2, 30, height), ucGenericPageList<ucListItem, ucListItem>.MiddleLeftFormat);
            }

            alarmTextClr.Dispose();
            textBrush.Dispose();
            textFont.Dispose();
            headFormat.Dispose();
        }

        /// <summary>
        /// Every pooled item, attached or not, is detached and disposed here. Detached items are
        /// not in any Controls collection, so disposing the form would not reach them.
        /// </summary>
        private void DiagnosisCenterForm_Closing(object sender, CancelEventArgs e)
        {
            // Cleared first so that a late report cannot call RefreshItems on a closing form.
            ExceptionManager.OnExceptionDiagnosed = null;
            foreach (ucListItem li in _items)
            {
                li.Parent = null;
                li.Dispose();
            }
        }

        private void btnViewLog_Tapped(object sender, EventArgs e)
        {
            using (ViewLogForm frm = new ViewLogForm("DRADETO_Settings_ViewLog"))
            {  
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Joins every file in the self-test log directory into one text file under the profiles
        /// path, passes that file to the export dialog, and deletes it afterwards.
        /// </summary>
        private void btnExport_Tapped(object sender, EventArgs e)
        {
            string publicAllErrosPath = string.Format(@"{0}\SelfCheckFileToExport.txt",FilePath.Profiles);
            // The writer below opens in append mode, so the old file is deleted first to start the
            // export empty.
            if (File.Exists(publicAllErrosPath))
            {
                File.Delete(publicAllErrosPath);
            }
            using (StreamWriter fileWriter = new StreamWriter(publicAllErrosPath, true))
            {
                // Each log is preceded by a banner line with its file name, so the logs can be
                // told apart in the joined file.
                foreach (string path in Directory.GetFiles(SelfTestManager.LogDirectoryPath))
                {
                    if (File.Exists(path))
                    {
                        string title = Path.GetFileNameWithoutExtension(path);
                        fileWriter.WriteLine("========================================{0}==================================================", title);

                        // FileShare.ReadWrite lets a log be read even while another writer still
                        // has it open.
                        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using (StreamReader sr = new StreamReader(fs, System.Text.Encoding.UTF8))
                        {
                            string content = sr.ReadToEnd();
                            fileWriter.Write(content);
                            sr.Close();
                            fs.Close();
                        }
                    }
                }
            }

            // The writer has already been closed by this point, so the dialog sees the complete
            // file.
            using (ExportUForm frm = new ExportUForm(publicAllErrosPath))
            {
                frm.ShowDialog();   
            }

            // The joined file is removed after the dialog closes, whatever the dialog did with it.
            if (File.Exists(publicAllErrosPath))
            {
                File.Delete(publicAllErrosPath);
            }
        }

        private void btnDiagnosis_Tapped(object sender, EventArgs e)
        {
            using (CurrentStateForm frm = new CurrentStateForm())
            {
                frm.ShowDialog();   
            }
        }
	}
}
