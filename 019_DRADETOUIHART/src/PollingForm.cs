/*
 * Finds HART devices by polling addresses 0 to 15 on the channel's HART interface, first when the
 * form is shown and again when the search button is tapped. Each search runs behind a waiting box
 * and refills the shared devices list that the list box pages through. Tapping a device tries to
 * connect the channel to it. Success closes the dialog with OK; failure plays an error sound and
 * leaves the list open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core;
using DRADETO.FieldBus.HART.Device;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.HART
{
    /// <summary>
    /// HART search: polls addresses 0-15, lists the devices that answer (address and device type)
    /// and connects the one the user taps, closing with OK. The bottom button polls again.
    /// </summary>
    public class PollingForm : ucForm
    {
        private readonly ElectricalHartChannel hartChannel;
        /// <summary>
        /// Refilled by every Search; the list box reads its pages from it, so TotalItemCount is
        /// reset after each search.
        /// </summary>
        private readonly List<HartUniversalDevice> devices = new List<HartUniversalDevice>();
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListBox pageList;

        public PollingForm(ElectricalHartChannel channel)
        {
            hartChannel = channel;
            InitializeComponent();
        }

        /// <summary>
        /// Devices found by the last search.
        /// </summary>
        public List<HartUniversalDevice> Devices
        {
            get { return devices; }
        }

        /// <summary>
        /// Shows the search for the channel; OK when a device was connected.
        /// </summary>
        public static DialogResult ShowBoxA(ElectricalHartChannel channel)
        {
            // Without a channel nothing is shown and Cancel is returned.
            if (channel == null)
                return DialogResult.Cancel;
            using (PollingForm form = new PollingForm(channel))
            {
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// Polls addresses 0-15 and keeps the devices that answer.
        /// </summary>
        public void Search()
        {
            // Cleared first so a repeat search does not keep devices from the previous run.
            devices.Clear();
            // Sixteen polls in address order, so the list is sorted by polling address.
            for (byte address = 0; address <= 15; address++)
            {
                HartUniversalDevice device = hartChannel.HART.StartPolling(address);
                // A null result means no device answered at that address.
                if (device != null)
                    devices.Add(device);
            }
        }

        /// <summary>
        /// Connects the channel to the device; true when it is connected.
        /// </summary>
        public bool Connect(HartUniversalDevice device)
        {
            return hartChannel.ConnectToHartDevice(device, false);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs after the base OnShown, so the form is already on screen beneath the waiting
            // box.
            SearchWithWaitingBox();
        }

        private void SearchWithWaitingBox()
        {
            // The search runs inside the waiting box's callback, which always reports OK; the list
            // is refreshed after Show returns.
            IWaitingMessageBox.Show(StringsManager.GetString("DRADETO_HART_Polling"), StringsManager.GetString("DRADETO_HART"),
                delegate(IWaitingMessageBox box)
                {
                    Search();
                    return DialogResult.OK;
                });
            pageList.TotalItemCount = devices.Count;
            pageList.Update();
            // An empty search only plays the error sound; the form stays open so the user can
            // search again.
            if (devices.Count == 0)
                Sound.Error();
        }

        /// <summary>
        /// The bottom button's DialogResult is set to None, so a tap searches again without closing
        /// the form.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            SearchWithWaitingBox();
        }

        private void PageList_OnItemClicked(LBItem lbItem)
        {
            HartUniversalDevice device = lbItem.BindingContext as HartUniversalDevice;
            // Rows that do not hold a device are ignored.
            if (device == null) return;
            if (Connect(device))
                DialogResult = DialogResult.OK;
            else
                Sound.Error();
        }

        private List<object> PageList_GetPageData(int index, int count)
        {
            // Same clamping as in the other list forms: the page never runs past the last found
            // device.
            int num = index + count > devices.Count ? devices.Count - index : count;
            return devices.GetRange(index, num).ConvertAll<object>(x => x);
        }

        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            HartUniversalDevice device = lbItem.BindingContext as HartUniversalDevice;
            // For example, a device at address 3 is drawn as "3: Hart " followed by its device
            // type.
            string text = string.Format("{0}: Hart {1}", device.PollingAddress, device.DeviceType);
            g.DrawString(text, lbItem.TextFont, lbItem.TextBrush, lbItem.Rect, ucListBox.MiddleLeftFormat);
        }

        private void InitializeComponent()
        {
            titleBar = new ucTitleBar();
            toolBar = new ucToolBar();
            pageList = new ucListBox();
            SuspendLayout();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.LocalizableTitleKeyword = "DRADETO_HART_Polling";
            toolBar.Dock = DockStyle.Right;
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.TitleButtons = TitleButtons.All;
            toolBar.BottomButton.Image = ImagesManager.Search;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            pageList.Location = new Point(5, 61);
            pageList.Size = new Size(530, 419);
            pageList.ItemHeight = 50;
            pageList.GetData = new ucListBox.GetDataHandler(PageList_GetPageData);
            pageList.DrawItem = new ucListBox.DrawItemHandler(PageList_OnDrawItem);
            pageList.OnItemClicked = new ucListBox.OnItemClickedHanlder(PageList_OnItemClicked);
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(640, 480);
            Controls.Add(pageList);
            Controls.Add(toolBar);
            Controls.Add(titleBar);
            FormBorderStyle = FormBorderStyle.None;
            Name = "PollingForm";
            Text = "PollingForm";
            ResumeLayout(false);
        }
    }
}
