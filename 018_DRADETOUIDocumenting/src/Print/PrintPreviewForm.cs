/*
 * Shows a page-by-page preview of a TResult and prints those same bitmaps. On Load,
 * PrintManager.InitializePages builds the bitmap list behind a waiting box and the form moves to
 * the first page. The up, down and page-number controls then change CurrentIndex, whose setter
 * alone updates the label and the picture. The bottom toolbar button opens a printer device
 * context and prints each bitmap through the PrintMaps callback. The form owns the bitmaps and
 * disposes them along with itself.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;

using DRADETO.Documenting;
using DRADETO.Documenting.Results;

using SelreFen.OS;

namespace DRADETO.UI.Documenting.Print
{
    public class PrintPreviewForm : ucForm
    {
        #region UI

        private ucToolBar toolBar;

        private ucLabel lblPage;

        private ucButton btnUpPage;

        private ucButton btnDownPage;

        private ucPictureView pb;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // The form owns the preview bitmaps, so each one is disposed here and the list is
            // emptied; null entries are skipped.
            if (disposing && previewMaps != null)
            {
                foreach (Bitmap map in previewMaps)
                {
                    if (map != null)
                        map.Dispose();
                }
                previewMaps.Clear();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pb = new ucPictureView();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.lblPage = new DRADETO.Windows.Forms.ucLabel();
            this.btnUpPage = new DRADETO.Windows.Forms.ucButton();
            this.btnDownPage = new DRADETO.Windows.Forms.ucButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pb
            // 
            this.pb.Image = null;
            this.pb.ImageDrawingMode = DRADETO.Windows.Forms.ImageDrawingMode.None;
            this.pb.Location = new System.Drawing.Point(0, 0);
            this.pb.Name = "pb";
            this.pb.Size = new System.Drawing.Size(540, 480);
            this.pb.TabIndex = 1;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.lblPage);
            this.toolBar.Controls.Add(this.btnUpPage);
            this.toolBar.Controls.Add(this.btnDownPage);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Bottom;
            // 
            // lblPage
            // 
            this.lblPage.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblPage.Location = new System.Drawing.Point(10, 220);
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new System.Drawing.Size(80, 40);
            this.lblPage.TabIndex = 2;
            this.lblPage.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextOverImage;
            this.lblPage.Tapped += new System.EventHandler(this.lblPage_Tapped);
            // 
            // btnUpPage
            // 
            this.btnUpPage.Location = new System.Drawing.Point(10, 135);
            this.btnUpPage.Name = "btnUpPage";
            this.btnUpPage.Size = new System.Drawing.Size(80, 80);
            this.btnUpPage.TabIndex = 3;
            this.btnUpPage.TransParent = true;
            this.btnUpPage.Tapped += new System.EventHandler(this.btnUpPage_Tapped);
            // 
            // btnDownPage
            // 
            this.btnDownPage.Location = new System.Drawing.Point(10, 265);
            this.btnDownPage.Name = "btnDownPage";
            this.btnDownPage.Size = new System.Drawing.Size(80, 80);
            this.btnDownPage.TabIndex = 3;
            this.btnDownPage.TransParent = true;
            this.btnDownPage.Tapped += new System.EventHandler(this.btnDownPage_Tapped);
            // 
            // PrintPreviewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pb);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PrintPreviewForm";
            this.Text = "PrintPreviewForm";
            this.Load += new System.EventHandler(this.PrintPreviewForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PrintPreviewForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        // 当前预览页码
        int _currentIndex = -1;
        /// <summary>
        /// Unchanged or out-of-range values are ignored, so up on the first page or down on the
        /// last page does nothing, and with no pages no index is ever accepted.
        /// </summary>
        int CurrentIndex
        {
            get { return _currentIndex; }
            set
            {
                if (_currentIndex != value && value < previewMaps.Count && value >= 0)
                {
                    _currentIndex = value;
                    // UI updates are wrapped in UIThread; the label shows the index plus one, so
                    // index 0 shows 1.
                    this.UIThread(() =>
                    {
                        lblPage.Text = (_currentIndex + 1).ToString();
                        pb.Image = previewMaps[_currentIndex];
                        pb.Invalidate();
                    });
                }
            }
        }
        
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Printer device context that OpenPrinterDC fills during printing and that is handed to
        /// ClosePrinterDC when the form closes.
        /// </summary>
        private IntPtr hdc = IntPtr.Zero;
        private List<Bitmap> previewMaps = new List<Bitmap>();


        private readonly TResult _results;
        private int _scaleX = 0;
        private int _scaleY = 0;

        private Size _pageSize;

        public PrintPreviewForm(TResult results, int scaleX, int scaleY, Size pageSize)
        {
            this.InitializeComponent();

            _results = results;
            _scaleX = scaleX;
            _scaleY = scaleY;
            _pageSize = pageSize;

            this.SuspendLayout();
            {
                toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
                toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);

                btnDownPage.Image = ImagesManager.PageDown;
                btnUpPage.Image = ImagesManager.PageUp;

                pb.IsForwardingClickToParent = true;
            }
            this.ResumeLayout(false);
        }

        // 打印
        void BottomButton_Tapped(object sender, EventArgs e)
        {
            DialogResult result = IWaitingMessageBox.Show(StringsManager.GetString("DRADETO_Printer_MsgPrinting"), "",
                new IWaitingMessageBox.BackgroundCallback((ib) =>
                {
                    DEVMODE dm = new DEVMODE();
                    // DEVMODE carries its own size, so dmSize is set to its marshalled size;
                    // dmFields marks which of the members set below apply.
                    dm.dmSize = (Int16)Marshal.SizeOf(typeof(DEVMODE));

                    dm.dmFields = DM.ORIENTATION | DM.PAPERSIZE | DM.PRINTQUALITY | DM.COLOR;

                    dm.dmPrintQuality = -4;  //-3 //600dpi   //-4  1200dpi
                    dm.dmOrientation = 1; // 纵向
                    dm.dmPaperSize = 9;
                    dm.dmColor = 1;

                    if (PrintHelper.OpenPrinterDC(dm, out hdc))
                    {
                        PrintHelper.StartPrint(hdc);

                        bool flag = true;

                        // startIndex is a field rather than a loop local because PrintMaps reads
                        // it to pick the bitmap for each PrintPage call.
                        startIndex = 0;
                        for (; startIndex < previewMaps.Count; startIndex++)
                        {
                            bool suc = PrintHelper.PrintPage(hdc, PrintMaps);
                            // Printing stops at the first failed page, but FinishPrint still runs;
                            // with zero pages the loop never runs and the result is OK.
                            flag &= suc;
                            if (!suc )
                            {
                                break;
                            }
                        }
                        PrintHelper.FinishPrint(hdc);

                        return flag ? DialogResult.OK : DialogResult.Cancel;
                    }
                    else
                        return DialogResult.Cancel;
                }));

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Printer_MsgStarted"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Printer_MsgFailed"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        int startIndex = 0;

        /// <summary>
        /// Draws the current page at the top-left of the printer surface and returns true; returns
        /// false once startIndex is past the last bitmap.
        /// </summary>
        bool PrintMaps(Graphics g)
        {
            if (startIndex < previewMaps.Count)
            {
                g.DrawImage(previewMaps[startIndex], 0, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scales the preview to 540 pixels wide and keeps the page's aspect ratio, multiplying in
        /// long so the product cannot overflow; a 2480 by 3508 page gives 540 by 763. CurrentIndex
        /// is set to 0 only when the waiting box returns OK, and because it starts at -1 this shows
        /// the first page.
        /// </summary>
        private void PrintPreviewForm_Load(object sender, EventArgs e)
        {
            // 组织设备页面
            pb.PictureSize = new Size(540, (int)((long)_pageSize.Height * 540 / _pageSize.Width));

            DialogResult result = IWaitingMessageBox.Show(StringsManager.GetString("DRADETO_Printer_MsgInitializing"),"",false,
                new IWaitingMessageBox.BackgroundCallback((ib) =>
                {
                    // 处理预览页面
                    previewMaps = PrintManager.InitializePages(_results, _scaleX, _scaleY, _pageSize);
                    return DialogResult.OK;
                }));

            if (result == DialogResult.OK)
            {
                CurrentIndex = 0;
            }
        }

        
        // 上一页
        private void btnUpPage_Tapped(object sender, EventArgs e)
        {
            CurrentIndex--;
        }

        // 下一页
        private void btnDownPage_Tapped(object sender, EventArgs e)
        {
            CurrentIndex++;
        }

        // 跳到指定页
        private void lblPage_Tapped(object sender, EventArgs e)
        {
            using (NumericBox keyboard = new NumericBox())
            {
                keyboard.Value = this._currentIndex + 1;
                // Math.Min keeps the range valid when there are no pages, giving 0~0; an entry of
                // 0 then becomes index -1, which the setter rejects.
                keyboard.LowLimit = Math.Min(previewMaps.Count, 1);
                keyboard.HighLimit = previewMaps.Count;
                keyboard.Message = string.Format("({0}~{1})",keyboard.LowLimit,keyboard.HighLimit);
                if (keyboard.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The box works in 1-based page numbers, so one is subtracted to get the
                    // index.
                    CurrentIndex = (int)keyboard.Value - 1;
                }
            }
        }

        private void PrintPreviewForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, whether or not printing opened a context.
            PrintHelper.ClosePrinterDC(hdc);
        }
    }
}
