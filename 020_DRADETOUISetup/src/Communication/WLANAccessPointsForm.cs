/*
 * Shows the WLAN access points found by a background scan and connects to the one the user taps.
 * On load, the SSIDs of stored configs are collected, then a scan starts. Each found-access-point
 * event appends to accessPointList, marks it if its SSID is saved, and raises the list box's item
 * count. The list box pulls rows through GetListPageData and paints them in listBox_OnDrawItem. A
 * tap either opens the operate dialog for a saved SSID or creates a config, then connects inside a
 * waiting box. Success closes the form with OK; failure aborts the connection and removes any
 * config created here.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using DRADETO.Core;

using DRADETO.Windows.Forms;

using DRADETO.UI.Components;
using DRADETO.Wlan.WIFI.Lrd;
using DRADETO.Resources;
using SelreFen.OS;
using Laird.WIFI.SDK;


using DRADETO.Apps.AppBase;
namespace DRADETO.UI.Setup.Communication
{
    public class WLANAccessPointsForm : ucForm
    {
        ucToolBar toolBar;
        ucToolButton btnRefresh;
        ucAnimation iAnimation;
        ucTitleBar titleBar;

        /// <summary>
        /// SSIDs that already have a stored config, excluding empty ones; rebuilt on load and on
        /// refresh, and used to set IsEncryptionSaved on scan results.
        /// </summary>
        List<string> savedSSIDList = new List<string>();
        /// <summary>
        /// Scan results in arrival order; its Count is the list box's TotalItemCount, and
        /// GetListPageData slices pages from it.
        /// </summary>
        List<WIFIAccessPoint> accessPointList = new List<WIFIAccessPoint>();
        Image savedImage = ImagesManager.Star;
        /// <summary>
        /// Set once any connection attempt starts and never cleared, so the back button then
        /// reports Abort instead of Cancel.
        /// </summary>
        bool isAnotherSSIDToConnected = false;
        /// <summary>
        /// Built here rather than in InitializeComponent and configured in the constructor. It sits
        /// at y 55 under the title bar and is 540 wide, ending where the toolbar, docked right at x
        /// 540, begins.
        /// </summary>
        ucListBox lstBoxWlans = new ucListBox();
        private System.ComponentModel.IContainer components = null;
       
        public WLANAccessPointsForm()
        {
            InitializeComponent();
            SuspendLayout();
            toolBar.TopButton.Visible = true;
            toolBar.BottomButton.Visible = false;
            toolBar.TopButton.Image = ImagesManager.Back;
            toolBar.TopButton.Tapped += new EventHandler(TopButton_Click);
        
            BackColor = ThemesManager.Theme.BackColor;
            toolBar.BackColor = BackColor;

            btnRefresh.Image = ImagesManager.Refresh;

            lstBoxWlans.FirstBorder = false;
            lstBoxWlans.ItemStyle = ListItemStyle.Double;
            lstBoxWlans.Location = new Point(0, 55);
            lstBoxWlans.Size = new Size(540, 420);
            lstBoxWlans.DrawItem = new ucListBox.DrawItemHandler(listBox_OnDrawItem);
            lstBoxWlans.GetData = new ucListBox.GetDataHandler(GetListPageData);
            lstBoxWlans.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnListItemClicked);
            // Supplies no tail image; the signal and saved icons are painted by listBox_OnDrawItem
            // instead.
            lstBoxWlans.GetTailImage = (LBItem lbItem) =>
            {
                return null;
            };
            lstBoxWlans.Parent = this;
            ResumeLayout(false);
        }

        void TopButton_Click(object sender, EventArgs e)
        {
            // Lets the result tell apart a visit that started a connection attempt from one that
            // did not.
            if (isAnotherSSIDToConnected)
                this.DialogResult = DialogResult.Abort;
            else
                this.DialogResult = DialogResult.Cancel;
        }

        void WLANAccessPointsForm_Load(object sender, EventArgs e)
        {
            // Configs are read before the scan starts, so savedSSIDList is filled before the first
            // found event can check it.
            var configList = WLAN.Entity.GetConfigs();
            foreach (var config in configList)
            {
                if (config.SSID != string.Empty)
                {
                    savedSSIDList.Add(config.SSID);
                }
            }
            StartScanAccessPoints();
        }

        /// <summary>
        /// Draw the SSID items
        /// </summary>
        private void listBox_OnDrawItem(Graphics g, LBItem lbItem)
        {
            // Rows whose BindingContext is not a WIFIAccessPoint are left unpainted.
            WIFIAccessPoint accessPoint = lbItem.BindingContext as WIFIAccessPoint;
            if (accessPoint != null)
            {
                // The SSID takes the top half and the WEP type the bottom half of the left three
                // fifths of the row; a 540-wide row gives textWidth 324.
                int textWidth = lbItem.Rect.Width * 3 / 5;
                int textHeight = lbItem.Rect.Height / 2;
                Font normalNameFont = lbItem.TextFont;
                Font wepFont = new Font("Lucida Sans Unicode", 11, FontStyle.Bold);
                bool isTextFontNew = false;

                // SSID:
                SizeF size = g.MeasureString(accessPoint.SSID, normalNameFont);
                // Shrinks the font 1 pt at a time until the SSID fits 95% of textWidth (307.8 px
                // for a 324 width). The check runs before shrinking, so a 12 pt font can go 11,
                // 10, 9, 8 and then stop; the text may still overflow.
                while (size.Width > textWidth * 0.95f)
                {
                    if (normalNameFont.Size < 9)
                        break;
                    // Each font this loop replaces is disposed, except the first, which is the
                    // item's own TextFont and is not owned here.
                    Font previo = normalNameFont;
                    normalNameFont = new Font(normalNameFont.Name, normalNameFont.Size - 1, normalNameFont.Style);
                    if (isTextFontNew)
                    {
                        previo.Dispose();
                        previo = null;
                    }
                    else
                        isTextFontNew = true;

                    size = g.MeasureString(accessPoint.SSID, normalNameFont);
                }

                g.DrawString(accessPoint.SSID, normalNameFont, lbItem.TextBrush,
                    new Rectangle(lbItem.Rect.Left + 4, lbItem.Rect.Top, textWidth, textHeight),
                    ucGenericPageList<WIFIAccessPoint, WIFIAccessPoint>.MiddleLeftFormat);

                // WEP:
                g.DrawString(accessPoint.WepType.ToString(), lbItem.SecondTextFont, lbItem.TextBrush,
                    new Rectangle(lbItem.Rect.Left + 4, lbItem.Rect.Top + textHeight, textWidth, textHeight),
                    ucGenericPageList<WIFIAccessPoint, WIFIAccessPoint>.MiddleLeftFormat);

                // Signal:
                SignalStrengths signalStrength = SignalConverter.DBToStrength(accessPoint.Rssi);
                // RSSI is mapped to a strength level and then to an icon; icons are placed
                // leftwards from the row's right edge, with currentXPosition marking the next free
                // x.
                Image signalIcon = GetSignalIndicatorImage(signalStrength);
                int currentXPosition = lbItem.Rect.Left + lbItem.Rect.Width;

                if (signalIcon != null)
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, signalIcon,
                        new Rectangle(currentXPosition - signalIcon.Width - 5, lbItem.Rect.Top + (lbItem.Rect.Height - signalIcon.Height) / 2, signalIcon.Width, signalIcon.Height),
                        new Rectangle(0, 0, signalIcon.Width, signalIcon.Height));

                    currentXPosition -= signalIcon.Width;
                }

                // Saved Icon:
                if (accessPoint.IsEncryptionSaved
                    && savedImage != null)
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, savedImage,
                      new Rectangle(currentXPosition - savedImage.Width, lbItem.Rect.Top + (lbItem.Rect.Height - savedImage.Height) / 2, savedImage.Width, savedImage.Height),
                      new Rectangle(0, 0, savedImage.Width, savedImage.Height));
                }

                // Only a font created by the shrink loop is disposed here.
                if (isTextFontNew)
                {
                    normalNameFont.Dispose();
                    normalNameFont = null;
                }

                wepFont.Dispose();
                wepFont = null;
            }
        }

        private List<object> GetListPageData(int index, int count)
        {
            // Clamps the page at the end of the list: with 12 items, index 10 and count 5 give
            // getCount 2, items 10 and 11. An index equal to Count returns an empty page; a larger
            // one makes GetRange throw.
            int rowCount = accessPointList.Count;
            int getCount = (index + count > rowCount ? rowCount - index : count);
            var getAccessPoints = accessPointList.GetRange(index, getCount);
            // Converts to List<object>, the return type the list box's data handler uses.
            var list = getAccessPoints.ConvertAll<object>(x => x);
            return list;
        }

        private void OnListItemClicked(LBItem item)
        {
            WIFIAccessPoint accessPoint = item.BindingContext as WIFIAccessPoint;
            if (accessPoint != null)
            {
                // For a saved SSID, OK in the operate dialog deletes the config and rescans. Any
                // other result proceeds to connect only when ConnectEnable is true.
                bool isExistConfig = WLAN.Entity.IsExistConfig(accessPoint.SSID);
                if (isExistConfig)
                {
                    WlanOperateForm xWlanOperateForm = new WlanOperateForm();
                    try
                    {
                        if (DialogResult.OK == xWlanOperateForm.ShowDialog())
                        {
                            WLAN.Entity.DeleteAccessPoint(accessPoint.SSID);
                            RefreshAccessPoints();
                            return;
                        }
                        else if (!xWlanOperateForm.ConnectEnable)
                        {
                            return;
                        }
                    }
                    finally
                    {
                        if (xWlanOperateForm != null)
                            xWlanOperateForm.Dispose();
                    }
                }
                else
                {
                    // An encrypted network asks for a key of up to 63 characters. Cancelling
                    // returns before any config is created. An open network gets a config with the
                    // SSID only.
                    if (accessPoint.WepType != WEPTYPE.WEP_OFF)
                    {
                        string wepKey = string.Empty;
                       
                        KeypadBox xInputTextBox = new KeypadBox(false, false);
                        xInputTextBox.MaxLength = 63;
                        xInputTextBox.Title = string.Format("{0} ({1})", StringsManager.GetString("DRADETO_WLAN_AccessPoint_Password"), accessPoint.SSID);
                        if (xInputTextBox.ShowDialog() == DialogResult.OK)
                        {
                            wepKey = xInputTextBox.PadText;
                            xInputTextBox.Dispose();
                        }
                        else
                        {
                            xInputTextBox.Dispose();
                            return;
                        }

                        WLAN.Entity.CreateConfig(accessPoint.SSID, accessPoint.WepType, wepKey);
                    }
                    else
                    {
                        WLAN.Entity.CreateConfig(accessPoint.SSID);
                    }
                }

                // Set before connecting, so the back button reports Abort even when the connection
                // fails.
                isAnotherSSIDToConnected = true;

               

                string statusText = StringsManager.GetString("DRADETO_WLAN_Msg_ConnectingAccessPoint");
                string message = string.Format("{0} {1} ......", statusText, accessPoint.SSID);
                string caption = "WLAN";
                IWaitingMessageBox.BackgroundCallback backgroundCallback = (IWaitingMessageBox msgBox) =>
                {
                    // Runs in the waiting box's background callback and turns the connect result
                    // into OK or Cancel for the code below.
                    bool result = WLAN.Entity.Connect(accessPoint.SSID, 3);
                    if (!result)
                    {
                        return DialogResult.Cancel;
                    }
                    return DialogResult.OK;
                };

                DialogResult dialogResult = IWaitingMessageBox.Show(message, caption, backgroundCallback);
                if(dialogResult == DialogResult.OK)
                    this.DialogResult = DialogResult.OK;
                else
                {
                    // On failure the config is removed only if this click created it, so a config
                    // that existed beforehand is kept.
                    WLAN.Entity.AbortConnect();
                    if (!isExistConfig)
                    {
                        WLAN.Entity.DeleteAccessPoint(accessPoint.SSID);
                    }
                    IMessageBox.Show(string.Format(StringsManager.GetString("DRADETO_WLAN_Msg_ConnectionFailed")), StringsManager.GetString("DRADETO_WLAN_SSID"),
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        #region Scan Access Points

        /// <summary>
        /// Removing the handler before adding it keeps repeated scans from subscribing twice;
        /// removing an absent delegate does nothing. During the scan the animation replaces the
        /// refresh button. The completion callback, marshalled to the UI thread, unsubscribes,
        /// swaps them back and plays a prompt.
        /// </summary>
        private void StartScanAccessPoints()
        {
            WLAN.Entity.OnWLanAccesspointFound -= new OnWLanAccesspointFoundEventHandler(Entity_OnWLanAccesspointFound);
            WLAN.Entity.OnWLanAccesspointFound += new OnWLanAccesspointFoundEventHandler(Entity_OnWLanAccesspointFound);

            btnRefresh.Visible = false;
            iAnimation.Visible = true;
            iAnimation.BringToFront();

            WLAN.AsyncScanAccessPoints((object obj) =>
            {
                UIHelper.UIThreadSafe(this, new UIThreadDelegate(() =>
                    {
                        WLAN.Entity.OnWLanAccesspointFound -= new OnWLanAccesspointFoundEventHandler(Entity_OnWLanAccesspointFound);
                        iAnimation.Visible = false;
                        btnRefresh.Visible = true;
                        Sound.Prompt();
                    }));
            });
        }

        private delegate void ScanThreadExitCallback();

        private void Entity_OnWLanAccesspointFound(object sender, WIFIAccessPoint accessPoint)
        {
            // Duplicates are skipped by List.Contains, which uses WIFIAccessPoint's equality.
            if (!accessPointList.Contains(accessPoint))
            {
                accessPointList.Add(accessPoint);

                if (savedSSIDList != null
                    && savedSSIDList.Contains(accessPoint.SSID))
                    accessPoint.IsEncryptionSaved = true;

                // The event can arrive off the UI thread, so the list box update is marshalled
                // onto it.
                UIHelper.UIThreadSafe(this, () =>
                {
                    // Update
                    lstBoxWlans.TotalItemCount = accessPointList.Count;
                    lstBoxWlans.Update();
                });
            }
        }

        #endregion

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshAccessPoints();
        }

        /// <summary>
        /// Re-reads configs because a delete or a new connection may have changed them. It then
        /// empties the results and the list box before rescanning, so old rows do not linger.
        /// </summary>
        private void RefreshAccessPoints()
        {
            savedSSIDList.Clear();
            var configList = WLAN.Entity.GetConfigs();
            foreach (var config in configList)
            {
                if (config.SSID != string.Empty)
                {
                    savedSSIDList.Add(config.SSID);
                }
            }
            accessPointList.Clear();
            lstBoxWlans.TotalItemCount = accessPointList.Count;
            lstBoxWlans.Update();
            StartScanAccessPoints();
        }

        /// <summary>
        /// Any level other than the four listed, including an unknown one, falls back to
        /// SignalNone.
        /// </summary>
        Image GetSignalIndicatorImage(SignalStrengths signalStrength)
        {
            if (signalStrength == SignalStrengths.VeryGood)
                return ImagesManager.SignalVeryGood;
            if (signalStrength == SignalStrengths.Good)
                return ImagesManager.SignalGood;
            if (signalStrength == SignalStrengths.Low)
                return ImagesManager.SignalLow;
            if (signalStrength == SignalStrengths.VeryLow)
                return ImagesManager.SignalVeryLow;

            return ImagesManager.SignalNone;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ( components != null ))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar with the refresh button, the scan animation and the title bar on a
        /// 640×480 borderless form, and wires the Load and refresh handlers; the list box is added
        /// separately in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnRefresh = new DRADETO.Windows.Forms.ucToolButton();
            this.iAnimation = new DRADETO.Windows.Forms.ucAnimation();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnRefresh);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Bold);
            this.btnRefresh.IsDownBorder = true;
            this.btnRefresh.Location = new System.Drawing.Point(4, 81);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(80, 80);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.TransParent = true;
            this.btnRefresh.Tapped += new System.EventHandler(this.btnRefresh_Click);
            // 
            // iAnimation
            // 
            this.iAnimation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.iAnimation.Location = new System.Drawing.Point(210, 411);
            this.iAnimation.Name = "iAnimation";
            this.iAnimation.Size = new System.Drawing.Size(60, 60);
            this.iAnimation.TabIndex = 6;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_WLAN_AccessPoints_Title";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 7;
            this.titleBar.Title = "WLAN Access Points";
            // 
            // WLANAccessPointsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.iAnimation);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WLANAccessPointsForm";
            this.Text = "DRADETO_Setup_WLANAccessPointsForm";
            this.Load += new System.EventHandler(this.WLANAccessPointsForm_Load);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
