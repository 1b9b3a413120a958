/*
 * Relays bytes between the USB link and the controller board link on a background thread for as
 * long as the screen is open. OnShown sets the shared volatile flag and starts the worker, and
 * OnFormClosed clears the flag and waits up to a second for the worker to end. The worker opens
 * any link not yet open, then alternates short reads on each side, writes what it got to the other
 * side, and always closes both links when it ends.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DRADETO.Communication.Comm;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Comm.Core;

namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    /// <summary>
    /// Forward mode: while the screen is open, what the PC sends over the USB function link goes
    /// to the controller board and the board's answers go back, so PC software talks to the board
    /// itself. The caller closes the program's own use of both links first and reopens them after.
    /// </summary>
    public class ForwardApp : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblMessage;

        private Thread forwardThread;
        /// <summary>
        /// Volatile so the worker's loop sees the UI thread clearing it.
        /// </summary>
        private volatile bool forwarding;

        public ForwardApp()
        {
            InitializeComponent();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Set before the thread starts, so the first loop test already sees true.
            forwarding = true;
            forwardThread = new Thread(Forward);
            // A background thread does not keep the process alive if the join below times out.
            forwardThread.IsBackground = true;
            forwardThread.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            forwarding = false;
            // Waits at most 1000 ms, and the worker notices the cleared flag only after finishing
            // its current pair of reads.
            if (forwardThread != null) forwardThread.Join(1000);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Passes bytes both ways until the screen closes; a link that can't be opened ends it.
        /// </summary>
        private void Forward()
        {
            iSerialCommClient usb = CommClients.UsbClient;
            iSerialCommClient board = CommClients.ControllerClient;
            try
            {
                // A link that is already open is used as is; a failed connect ends the thread, and
                // the finally block still closes both links.
                if (!usb.IsOpen && !usb.Connect()) return;
                if (!board.IsOpen && !board.Connect()) return;
                byte[] buffer = new byte[1024];
                while (forwarding)
                {
                    // Reads alternate, each bounded by its timeout argument, so neither direction
                    // waits longer than one read on the other side.
                    int n = usb.Read(buffer, 0, buffer.Length, 20);
                    // Copy sends exactly n bytes, because the shared buffer is overwritten by the
                    // next read.
                    if (n > 0) board.Write(Copy(buffer, n));
                    n = board.Read(buffer, 0, buffer.Length, 20);
                    if (n > 0) usb.Write(Copy(buffer, n));
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and ends forwarding, while the screen itself stays open.
                SelreFen.IO.Log.LogHelper.WriteError(typeof(ForwardApp), ex.Message);
            }
            finally
            {
                // Both links are closed even when they were already open before the screen.
                usb.Close();
                board.Close();
            }
        }

        private static byte[] Copy(byte[] buffer, int count)
        {
            byte[] data = new byte[count];
            Array.Copy(buffer, data, count);
            return data;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.lblMessage = new ucLabel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Service_ForwardApp";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Forward app";
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new Point(5, 200);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(530, 55);
            this.lblMessage.LocalizableTextKeyword = "DRADETO_Service_ForwardApp";
            // 
            // ForwardApp
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ForwardApp";
            this.Text = "ForwardApp";
            this.ResumeLayout(false);
        }
    }
}
