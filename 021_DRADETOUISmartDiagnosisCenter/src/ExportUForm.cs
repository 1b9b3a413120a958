/*
 * Copies a given file to the "\Hard Disk" folder, which it treats as the USB disk, once that
 * folder exists. A 500 ms timer polls for the folder and gives up after 21 misses, about 10.5
 * seconds. USB attach and remove notifications restart or stop that polling. A successful or
 * failed copy both end in a message box, and only when the folder exists is DialogResult set to
 * OK.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using SelreFen.Application.Core;
using SelreFen.OS;
using System.IO;
using DRADETO.Resources;

namespace DRADETO.UI.SmartDiagnosisCenter
{
	public class ExportUForm : ucForm
	{
		/// <summary>
		/// Source file path; when empty, nothing is copied, yet success is still reported.
		/// </summary>
		private string mFileName = string.Empty;
		public ExportUForm(string fileName)
		{
			InitializeComponent();
			mFileName = fileName;
		}

		private Timer timer = null;
		/// <summary>
		/// Consecutive polls without the folder; reset on success, on any USB notification and on
		/// giving up.
		/// </summary>
		private int tickCount = 0;

		protected override void OnLoad(EventArgs e)
		{
			timer = new Timer();
			timer.Interval = 500;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Enabled = true;

			// Subscribed here and removed in OnClosing; the removal matches because the delegate
			// has the same target and method.
			DeviceMonitor.OnUSBDetectNotificaton += new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
			// Checks once at once, so an already-inserted disk exports without waiting 500 ms.
			timer_Tick(new object(), new EventArgs());
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			timer.Enabled = false;
			DeviceMonitor.OnUSBDetectNotificaton -= new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
		}

		/// <summary>
		/// Runs on the UI thread, since it touches the label and timer. Attach restarts a full
		/// 21-poll window; removal stops polling and shows the removed message.
		/// </summary>
		private void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
		{
			UIHelper.UIThreadSafe(this, () =>
			{
				tickCount = 0;
				if (bAttached)
				{
					lblMsg.LocalizableTextKeyword = "DRADETO_Apps_Exporting";
					timer.Enabled = true;
				}
				else
				{
					lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBRemoved";
					timer.Enabled = false;
					lblMsg.Visible = true;
				}
			});
		}

		private void liExportFile_Click(object sender, EventArgs e)
		{
			if (Directory.Exists("\\Hard Disk"))
			{
				try
				{
					if (!String.IsNullOrEmpty(mFileName))
					{
						// Target is "\Hard Disk\" + source base name + a yyyy-MM-dd-HHmmss
						// timestamp + ".txt", whatever the source extension.
						String newFileName = String.Format("{0}{1}{2}{3}",
													"\\Hard Disk\\",
													Path.GetFileNameWithoutExtension(mFileName),
													DateTime.Now.ToString("yyyy-MM-dd-HHmmss"),
													".txt");

						// An empty target is created first, so a missing source still leaves an
						// empty file; Copy then overwrites it.
						if (!File.Exists(newFileName))
						{
							File.Create(newFileName).Close();
						}

						if (File.Exists(mFileName))
						{
							File.Copy(mFileName, newFileName, true);
						}
					}
					// Auto-closing success box with a 5000 timeout argument; any exception from
					// create or copy lands in the catch and shows the failure box instead.
					IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportSuccess"),
									 StringsManager.GetString("DRADETO_Apps_Diagnosis"),
									 MessageBoxButtons.OK,
									 MessageBoxIcon.Hand,
									 5000);
				}
				catch
				{
					IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportFailed"),
						StringsManager.GetString("DRADETO_Apps_Diagnosis"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);
				}
			}
			else
			{
				IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_USBNotFound"),
						StringsManager.GetString("DRADETO_Apps_Diagnosis"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);
				// Returns without DialogResult, so the form stays open.
				return;
			}
			// Setting DialogResult ends the dialog after either message.
			this.DialogResult = DialogResult.OK;
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			if (Directory.Exists("\\Hard Disk"))
			{
				// Stops polling before exporting so a slow copy cannot trigger a second export.
				tickCount = 0;
				timer.Enabled = false;
				lblMsg.Visible = false;
				liExportFile_Click(null, new EventArgs());
			}
			else
			{
				tickCount++;
				// More than 20 misses means the 21st miss stops the timer and changes the message.
				if (tickCount > 20)
				{
					timer.Enabled = false;
					lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBNotFound";
					tickCount = 0;
				}
			}
		}


		#region

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.lblMsg = new DRADETO.Windows.Forms.ucLabel();
			this.SuspendLayout();
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_ExportData";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 0;
			this.titleBar.Title = "Export Data";
			// 
			// toolBar
			// 
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
			// 
			// lblMsg
			// 
			this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBQuery";
			this.lblMsg.Location = new System.Drawing.Point(70, 160);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(400, 200);
			this.lblMsg.TabIndex = 1;
			this.lblMsg.Text = "Please insert USB disk.";
			this.lblMsg.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Auto;
			// 
			// ExportUForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.lblMsg);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ExportUForm";
			this.Text = "Form1";
			this.ResumeLayout(false);
		}
		private System.ComponentModel.IContainer components = null;
		private ucTitleBar titleBar;
		private ucToolBar toolBar;
		private ucLabel lblMsg;


		#endregion
	}
}
