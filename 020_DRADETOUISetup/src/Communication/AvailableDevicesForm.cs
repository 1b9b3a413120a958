/*
 * Lists the Bluetooth devices kept as subkeys of the Comm\Security\Bluetooth registry key and lets
 * the user delete one. The constructor reads the subkey names into devicesMac and hands the list
 * box three callbacks. GetData supplies those names as item bindings. DrawItem opens each device's
 * own subkey to show its "name" value beside the key name. OnItemClicked deletes a subkey after
 * confirmation and reloads the list. devicesMacKey stays open for writing for the form's life and
 * is closed in the Closing handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.OS;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup.Communication
{
    public class AvailableDevicesForm : ucForm
    {
        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE; the form treats each subkey name under it as one device
        /// entry.
        /// </summary>
        private const string devicesPath = @"Comm\Security\Bluetooth";

        private System.ComponentModel.IContainer components = null;

        private ucListBox listBox = null;
        private ucTitleBar ucTitleBar1;
        private ucToolBar toolBar;
        /// <summary>
        /// Opened writable in the constructor so OnItemClicked can delete subkeys; stays null if
        /// the key could not be opened.
        /// </summary>
        private RegistryKey devicesMacKey;

        /// <summary>
        /// Subkey names of devicesMacKey, rebuilt after each deletion; used both as the item count
        /// and as the item bindings.
        /// </summary>
        private List<string> devicesMac = new List<string>();

        public AvailableDevicesForm()
        {
            this.InitializeComponent();

            this.SuspendLayout();

            try
            {
                // If the key is missing, OpenSubKey returns null and GetSubKeyNames throws; the
                // empty catch then leaves devicesMac empty, so the list shows no items.
                devicesMacKey = Registry.LocalMachine.OpenSubKey(devicesPath, true);
                devicesMac.AddRange(devicesMacKey.GetSubKeyNames());
            }
            catch { }

            this.listBox = new ucListBox(true);
            this.listBox.GetData = GetData;
            this.listBox.DrawItem = DrawItem;
            this.listBox.OnItemClicked = OnItemClicked;
            this.listBox.Location = new Point(0, 60);
            this.listBox.Size = new Size(540, 420);
            this.listBox.Visible = true;
            // The count is taken once here; OnItemClicked resets it after a deletion.
            this.listBox.TotalItemCount = devicesMac.Count;
            this.listBox.ItemStyle = ListItemStyle.Normal;
            this.listBox.Parent = this;

            this.ResumeLayout(false);
        }

        private void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            // The binding is the subkey name supplied by GetData.
            string mac = lbItem.BindingContext as string;
            object data = null;
            try
            {
                // Opened read-only on each draw; if the subkey or its "name" value is missing,
                // data stays null and an empty name is drawn.
                RegistryKey device = Registry.LocalMachine.OpenSubKey(@"Comm\Security\Bluetooth\" + mac);
                data = device.GetValue("name");
                device.Close();
            }
            catch { }

            Font tFont = lbItem.TextFont;
            Font t2Font = lbItem.SecondTextFont;
            Brush tBrush = lbItem.TextBrush;

            // The left half holds the name and the right half the key name; e.g. a 540-pixel item
            // gives a rect width of 530 and w = 265.
            int w = rect.Width / 2;

            g.DrawString(data == null ? string.Empty : data.ToString(), tFont, tBrush,
             new Rectangle(rect.Left + 4, rect.Top, w, rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);

            g.DrawString(mac, t2Font, tBrush, new Rectangle(rect.Left + w, rect.Top, w - 4, rect.Height), ucGenericPageList<string, string>.MiddleRightFormat);
        }

        private List<object> GetData(int index, int count)
        {
            // Converts every entry of devicesMac into an object list of bindings.
            return devicesMac.ConvertAll<object>(delegate(string mac)
            {
                return mac;
            });
        }

        private void OnItemClicked(LBItem lbItem)
        {
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_BT_Msg_AskDeleteDevice"),
                StringsManager.GetString("DRADETO_Bluetooth"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                try
                {
                    string mac = lbItem.BindingContext as string;

                    // The list is re-read from the registry rather than having one entry removed,
                    // so it matches what the registry now holds. Any failure, including a null
                    // devicesMacKey, is swallowed.
                    devicesMacKey.DeleteSubKey(mac);

                    devicesMac.Clear();
                    devicesMac.AddRange(devicesMacKey.GetSubKeyNames());
                    listBox.TotalItemCount = devicesMac.Count;
                    listBox.Update();
                }
                catch(Exception){}                
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void AvailableDevicesForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Null when the constructor could not open the key.
            if (devicesMacKey != null) devicesMacKey.Close();
        }

        private void InitializeComponent()
        {
            this.ucTitleBar1 = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // ucTitleBar1
            // 
            this.ucTitleBar1.Image = null;
            this.ucTitleBar1.LocalizableTitleKeyword = "DRADETO_BT_AvailableDevices";
            this.ucTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.ucTitleBar1.Name = "ucTitleBar1";
            this.ucTitleBar1.TabIndex = 0;
            this.ucTitleBar1.Title = "Available Devices";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // AvailableDevicesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.ucTitleBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AvailableDevicesForm";
            this.Text = "DRADETO_Setup_AvailableDevicesForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AvailableDevicesForm_Closing);
            this.ResumeLayout(false);

        }
    }
}
