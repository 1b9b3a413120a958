/*
 * Shows a device's cloud link: the bound organization name and a paged list of users who follow
 * the device, with tool buttons to unbind, refresh and show a pairing QR code. The constructor
 * builds the QR image once from the device serial number, subscribes to three static ClientWrapper
 * events, then draws the relation and applies the current client state. DrawRelation copies the
 * follower snapshot into userRelationInfo and resets the list box count. The list box then pulls
 * rows through PageList_GetPageData and paints each one through PageList_OnDrawItem. Closing the
 * form removes all three subscriptions.
 */
using DRADETO.CloudClient.LinkToServer;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SelreFen.MqttR.Client;
using SelreFen.OS;

namespace DRADETO.UI.Setup
{
    public class TelveriaLinkInfoForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListBox lbUserRelation;
        private ucListItem liOrganization;
        private ucListItem liUpdateInterval;
        private ucToolButton btn_UnbindOrg;
        private ucToolButton btn_Reflesh;
        private ucToolButton btn_QRcode;
        private IContainer components = null;

        /// <summary>
        /// QR bitmap built once in the constructor and handed to the shared QRCodeBox.
        /// </summary>
        Image codePicture = null;
        /// <summary>
        /// Follower snapshot that the list box pages through by index; DrawRelation replaces it
        /// with a new list rather than editing it in place.
        /// </summary>
        List<SelreFen.MqttR.Client.DeviceFollowedInfo> userRelationInfo = new List<SelreFen.MqttR.Client.DeviceFollowedInfo>();

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the Tapped handlers of the three tool buttons, stacked 80 px apart at y 80, 160
        /// and 240, and the Closing handler that removes the event subscriptions.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.btn_UnbindOrg = new ucToolButton();
            this.btn_Reflesh = new ucToolButton();
            this.btn_QRcode = new ucToolButton();
            this.lbUserRelation = new ucListBox();
            this.liOrganization = new ucListItem();
            this.liUpdateInterval = new ucListItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new Size(540, 55);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Telveria  Link";
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btn_UnbindOrg);
            this.toolBar.Controls.Add(this.btn_Reflesh);
            this.toolBar.Controls.Add(this.btn_QRcode);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // btn_UnbindOrg
            // 
            this.btn_UnbindOrg.IsDownBorder = true;
            this.btn_UnbindOrg.Location = new Point(8, 80);
            this.btn_UnbindOrg.Name = "btn_UnbindOrg";
            this.btn_UnbindOrg.Size = new Size(80, 80);
            this.btn_UnbindOrg.TabIndex = 10;
            this.btn_UnbindOrg.TransParent = false;
            this.btn_UnbindOrg.Tapped += new EventHandler(this.btn_DeleRelation_Tapped);
            // 
            // btn_Reflesh
            // 
            this.btn_Reflesh.IsDownBorder = true;
            this.btn_Reflesh.Location = new Point(8, 160);
            this.btn_Reflesh.Name = "btn_Reflesh";
            this.btn_Reflesh.Size = new Size(80, 80);
            this.btn_Reflesh.TabIndex = 11;
            this.btn_Reflesh.TransParent = false;
            this.btn_Reflesh.Tapped += new EventHandler(this.btn_Reflesh_Tapped);
            // 
            // btn_QRcode
            // 
            this.btn_QRcode.IsDownBorder = true;
            this.btn_QRcode.Location = new Point(8, 240);
            this.btn_QRcode.Name = "btn_QRcode";
            this.btn_QRcode.Size = new Size(80, 80);
            this.btn_QRcode.TabIndex = 12;
            this.btn_QRcode.TransParent = false;
            this.btn_QRcode.Tapped += new EventHandler(this.btn_QRcode_Tapped);
            // 
            // lbUserRelation
            // 
            this.lbUserRelation.AutoScroll = true;
            this.lbUserRelation.FirstBorder = false;
            this.lbUserRelation.Font = new Font("Lucida Sans Unicode", 14F);
            this.lbUserRelation.ItemHeight = 55;
            this.lbUserRelation.ItemStyle = ListItemStyle.IconText;
            this.lbUserRelation.Location = new Point(20, 110);
            this.lbUserRelation.Name = "lbUserRelation";
            this.lbUserRelation.ScrollerPos = 0;
            this.lbUserRelation.Size = new Size(511, 362);
            this.lbUserRelation.TabIndex = 4;
            this.lbUserRelation.TotalItemCount = 0;
            // 
            // liOrganization
            // 
            this.liOrganization.ItemStyle = ListItemStyle.IconText;
            this.liOrganization.LocalizableHeadTextKeyword = "DRADETO_CloudServices_CompanyAccount";
            this.liOrganization.Location = new Point(4, 55);
            this.liOrganization.Name = "liOrganization";
            this.liOrganization.Size = new Size(530, 55);
            this.liOrganization.TabIndex = 7;
            // 
            // liUpdateInterval
            // 
            this.liUpdateInterval.BorderColor = Color.DarkGray;
            this.liUpdateInterval.HeadText = "Upload Interval";
            this.liUpdateInterval.LocalizableHeadTextKeyword = "DRADETO_CloudServices_UpdateInterval";
            this.liUpdateInterval.Location = new Point(4, 60);
            this.liUpdateInterval.Name = "liUpdateInterval";
            this.liUpdateInterval.Size = new Size(530, 55);
            this.liUpdateInterval.TabIndex = 9;
            // 
            // TelveriaLinkInfoForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liOrganization);
            this.Controls.Add(this.lbUserRelation);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "TelveriaLinkInfoForm";
            this.Text = "CloudUserRelationInfoForm";
            this.Closing += new CancelEventHandler(this.CloudUserRelationInfoForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public TelveriaLinkInfoForm()
        {
            InitializeComponent();
            SuspendLayout();
            // The cloud logo bitmap goes to GenerateQRcode along with a light grey (0xC0 per
            // channel) and a black colour.
            var strBmp = new Bitmap(DRADETO.Resources.ImagesManager.CloudService_Logo);
            codePicture = ClientWrapper.GenerateQRcode("/p?Id=" + DRADETO.Core.Settings.DRADETOHost.SerialNumber,
                                                        Color.FromArgb(0xC0, 0xC0, 0xC0),
                                                        Color.Black,
                                                        true,
                                                        strBmp);
            // QRCodeBox.qrcodeBox is static and is replaced each time this form is built;
            // btn_QRcode_Tapped and OnQRInfoChanged both act on this instance.
            QRCodeBox.qrcodeBox = new QRCodeBox(codePicture, DRADETO.Resources.StringsManager.GetString("DRADETO_CloudServices_Message_QRCode_Tips"));
            // QR requests start out not accepted; only btn_QRcode_Tapped raises the flag, and only
            // while the dialog is open.
            ClientWrapper.IsAcceptQRRequest = false;
            liOrganization.BackColor = ThemesManager.Theme.LineClr;
            // With DialogResult None the top button does not set a result by itself;
            // TopButton_Tapped sets OK explicitly.
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);
            btn_Reflesh.Image = ImagesManager.Refresh;
            btn_UnbindOrg.Image = ImagesManager.File_DeleteMgr;
            btn_QRcode.Image = ImagesManager.CloudService_QrCode;

            // Each subscription here is matched by a removal in CloudUserRelationInfoForm_Closing.
            ClientWrapper.DevRelationReflesh += DrawRelation;
            ClientWrapper.OnClientStateChanged += StateChanged;
            ClientWrapper.OnQRcodeRequestInfoChanged += OnQRInfoChanged;
            // The list box callbacks are assigned before DrawRelation sets TotalItemCount, so the
            // first page request finds them in place.
            LbRelation_Init();
            DrawRelation();
            // Applies the current state at once instead of waiting for the next
            // OnClientStateChanged event.
            StateChanged(ClientWrapper.Devstate);
            ResumeLayout(false);
        }
        private void LbRelation_Init()
        {
            lbUserRelation.TotalItemCount = userRelationInfo.Count;
            lbUserRelation.GetData = PageList_GetPageData;
            lbUserRelation.DrawItem = PageList_OnDrawItem;
            lbUserRelation.GetTailImage = TailImage;
        }

        /// <summary>
        /// Clamps the page to the end of the snapshot: with 7 followers, index 5 and count 5 give
        /// fact = 2, so items 5 and 6 come back; index equal to the count gives an empty list.
        /// </summary>
        private List<object> PageList_GetPageData(int index, int count)
        {

            var totalCount = userRelationInfo.Count;
            var fact = (index + count > totalCount) ? (totalCount - index) : count;
            List<DeviceFollowedInfo> licences = userRelationInfo.GetRange(index, fact);
            var myData = licences.ConvertAll(x => (object)x);
            return myData;
        }

        /// <summary>
        /// Paints one follower row with a follow or unfollow icon at (x + 450, y + 10). When there
        /// is a user name, it goes in the top half and the email in the bottom half. Without one,
        /// the email fills the whole row height. Followed users are drawn in green, all others with
        /// the item's own TextBrush.
        /// </summary>
        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            SelreFen.MqttR.Client.DeviceFollowedInfo info = lbItem.BindingContext as SelreFen.MqttR.Client.DeviceFollowedInfo;
            int x = lbItem.Rect.Left;
            int y = lbItem.Rect.Top;

            if (info != null)
            {
                // The row font is 5 points smaller than the list font, so the list's 14 pt font
                // gives 9 pt text.
                Font newFont = new Font(lbItem.TextFont.Name, lbItem.TextFont.Size - 5, lbItem.TextFont.Style);
                StringFormat stringformat = new StringFormat();
                stringformat.Alignment = StringAlignment.Near;
                stringformat.LineAlignment = StringAlignment.Center;
                if (info.Follow)
                {
                    Brush fontBrush = new SolidBrush(Color.Green);
                    Image image = ImagesManager.CloudService_Follow;
                    g.DrawImage(image, x + 450, y + 10);
                    RectangleF rect1 = new RectangleF(10, y, lbItem.Rect.Width - x, lbItem.Rect.Height / 2);
                    RectangleF rect2 = new RectangleF(10, y + lbItem.Rect.Height / 2, lbItem.Rect.Width - x, lbItem.Rect.Height / 2);
                    if (string.IsNullOrEmpty(info.UserName))
                    {
                        RectangleF rect = new RectangleF(10, y, lbItem.Rect.Width - x, lbItem.Rect.Height);
                        g.DrawString(this.stringformat(info.Email, 30), newFont, fontBrush, rect, stringformat);
                    }
                    else
                    {
                        g.DrawString(this.stringformat(info.UserName, 30), newFont, fontBrush, rect1, stringformat);
                        g.DrawString(this.stringformat(info.Email, 30), newFont, fontBrush, rect2, stringformat);
                    }
                }
                else
                {
                    Image image = ImagesManager.CloudService_UnFollow;
                    g.DrawImage(image, x + 450, y + 10);
                    RectangleF rect1 = new RectangleF(10, y, lbItem.Rect.Width - x, lbItem.Rect.Height / 2);
                    RectangleF rect2 = new RectangleF(10, y + lbItem.Rect.Height / 2, lbItem.Rect.Width - x, lbItem.Rect.Height / 2);
                    if (string.IsNullOrEmpty(info.UserName))
                    {
                        RectangleF rect = new RectangleF(10, y, lbItem.Rect.Width - x, lbItem.Rect.Height);
                        g.DrawString(this.stringformat(info.Email, 30), newFont, lbItem.TextBrush, rect, stringformat);
                    }
                    else
                    {
                        g.DrawString(this.stringformat(info.UserName, 30), newFont, lbItem.TextBrush, rect1, stringformat);
                        g.DrawString(this.stringformat(info.Email, 30), newFont, lbItem.TextBrush, rect2, stringformat);
                    }
                }
            }

        }
        /// <summary>
        /// Truncates for display. The length check counts bytes in Encoding.Default, but the cut
        /// counts characters. A 35-character ASCII string with count 30 becomes its first 30
        /// characters plus "...". A string over the byte limit with no more than count characters
        /// keeps every character and still gets "...". Null or empty input gives an empty string.
        /// </summary>
        private string stringformat(string str, int count)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;

            StringBuilder result = new StringBuilder();
            if (!(Encoding.Default.GetByteCount(str) > count))
            {
                return str;
            }

            char[] letter = str.ToCharArray();
            for (int n = 0; n < letter.Length && n < count; n++)
            {
                result.Append(letter[n]);
            }
            result.Append("...");
            return result.ToString();
        }
        /// <summary>
        /// Rows have no tail image.
        /// </summary>
        private Image TailImage(LBItem item)
        {
            return null;

        }

        /// <summary>
        /// Runs the update through UIHelper.UIThread because the event can come from a client
        /// thread. Only STATE_FULL shows the follower list and the refresh and QR buttons, and it
        /// reloads the relation. Every other state hides them. The second delegate removes this
        /// handler from OnClientStateChanged.
        /// </summary>
        private void StateChanged(DevState state)
        {
            UIHelper.UIThread(this, delegate
            {
                if (state == DevState.STATE_FULL)
                {
                    liUpdateInterval.ItemStyle = ListItemStyle.Static;
                    lbUserRelation.Visible =
                    btn_Reflesh.Visible =
                    btn_Reflesh.Enabled =
                    btn_QRcode.Visible = true;
                    DrawRelation();
                }
                else
                {

                    liUpdateInterval.ItemStyle = ListItemStyle.IconText;
                    lbUserRelation.Visible =
                    btn_Reflesh.Visible =
                    btn_Reflesh.Enabled =
                    btn_QRcode.Visible = false;
                }

            },
            delegate
            {
                ClientWrapper.OnClientStateChanged -= StateChanged;
            });

        }

        /// <summary>
        /// Setting DialogResult to OK closes the form when it is shown as a dialog.
        /// </summary>
        private void TopButton_Tapped(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Unbinds only after a Yes answer and shows a message only on failure; this handler does
        /// not redraw the list itself.
        /// </summary>
        private void btn_DeleRelation_Tapped(object sender, EventArgs e)
        {
            DialogResult result = IMessageBox.Show(StringsManager.GetString("DRADETO_CloudServices_AskUnRegisterCompany"), StringsManager.GetString("DRADETO_CloudServices_MessageTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                bool rsl = ClientWrapper.DeleRelation();
                if (!rsl)
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_CloudServices_Message_UnbindingFailed"), StringsManager.GetString("DRADETO_CloudServices_MessageTitle"), MessageBoxButtons.OK, MessageBoxIcon.Hand, 5000);

                }
            }
        }

        /// <summary>
        /// Reports only a failed refresh; this handler does not redraw the list itself.
        /// </summary>
        private void btn_Reflesh_Tapped(object sender, EventArgs e)
        {
            bool rsl = ClientWrapper.Refresh();
            if (!rsl)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_CloudServices_Message_RefreshRelationFailed"), StringsManager.GetString("DRADETO_CloudServices_MessageTitle"), MessageBoxButtons.OK, MessageBoxIcon.Hand, 5000);

            }
        }

        /// <summary>
        /// Puts the company name from LinkProfile, cut at 40 bytes, into the organization row. With
        /// no relation or an empty OrganizationName, the list is hidden and left as it was.
        /// Otherwise FollowInfo is copied with ToList, so a null FollowInfo gives an empty list.
        /// Resetting TotalItemCount keeps later page requests inside the new snapshot. The second
        /// delegate removes this handler from DevRelationReflesh.
        /// </summary>
        private void DrawRelation()
        {


            UIHelper.UIThread(this, delegate
            {
                liOrganization.TailText = stringformat(LinkProfile.CompanyName, 40);

                if (ClientWrapper.devRelation != null
                     && !string.IsNullOrEmpty(ClientWrapper.devRelation.OrganizationName))
                {
                    lbUserRelation.Visible = true;
                }
                else
                {
                    lbUserRelation.Visible = false;
                    return;
                }
                if (ClientWrapper.devRelation.FollowInfo != null)
                    userRelationInfo = ClientWrapper.devRelation.FollowInfo.ToList();
                else
                    userRelationInfo = new List<DeviceFollowedInfo>();
                lbUserRelation.TotalItemCount = userRelationInfo.Count;

                lbUserRelation.Update();


            },
            delegate
            {
                ClientWrapper.DevRelationReflesh -= DrawRelation;
            });
        }

        /// <summary>
        /// Runs on every close, whichever button or result caused it.
        /// </summary>
        private void CloudUserRelationInfoForm_Closing(object sender, CancelEventArgs e)
        {
            // The static ClientWrapper events would otherwise keep this form alive and call it
            // after it closes.
            ClientWrapper.DevRelationReflesh -= DrawRelation;
            ClientWrapper.OnClientStateChanged -= StateChanged;
            ClientWrapper.OnQRcodeRequestInfoChanged -= OnQRInfoChanged;
        }

        /// <summary>
        /// The accept flag is true only while the modal QR dialog is showing. The finally block
        /// clears it on every outcome, and any exception from the dialog is swallowed.
        /// </summary>
        private void btn_QRcode_Tapped(object sender, EventArgs e)
        {
            ClientWrapper.IsAcceptQRRequest = true;
            try
            {
                var rsl = QRCodeBox.qrcodeBox.ShowDialog();
                if (rsl == DialogResult.OK)
                {
                    // The flag is cleared on OK here, and on any other result in the finally
                    // block below.
                    ClientWrapper.IsAcceptQRRequest = false;
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                ClientWrapper.IsAcceptQRRequest = false;
            }
        }

        /// <summary>
        /// Closes the QR dialog on the UI thread first, then asks the user only when a request with
        /// a RequestID is present. The prompt lists the user account and the organization name. It
        /// uses the request's TimeLimit multiplied by 1000 as its timeout.
        /// </summary>
        private void OnQRInfoChanged()
        {
            UIHelper.UIThreadSafe(this, delegate
            {
                QRCodeBox.qrcodeBox.CloseDialog();
            });
            Thread.Sleep(20);
            if (ClientWrapper.QRcodeRequestInfo != null && ClientWrapper.QRcodeRequestInfo.RequestID != null)
            {
                string message = StringsManager.GetString("DRADETO_CloudServices_Message_QRCode_Binding") + "\r\n"
                               + StringsManager.GetString("DRADETO_CloudServices_Message_QRCode_User") + ":" + ClientWrapper.QRcodeRequestInfo.UserAccount + "\r\n"
                               + StringsManager.GetString("DRADETO_CloudServices_CompanyAccount") + ":" + ClientWrapper.QRcodeRequestInfo.OrganizationName;
                UIHelper.UIThreadSafe(this, delegate
                 {
                     var result = IMessageBox.Show(message,
                                                      StringsManager.GetString("DRADETO_CloudServices_MessageTitle"),
                                                      MessageBoxButtons.YesNoCancel,
                                                      MessageBoxIcon.Question, ClientWrapper.QRcodeRequestInfo.TimeLimit * 1000);

                     // Sends the answer on a new thread so ResponseQRRequest does not hold up the
                     // UI thread. Yes accepts and No rejects, while Cancel or any other result
                     // sends no response.
                     new Thread(delegate ()
                     {
                         if (result == DialogResult.Yes)
                         {
                             ClientWrapper.ResponseQRRequest(true);
                         }
                         else if (result == DialogResult.No)
                         {
                             ClientWrapper.ResponseQRRequest(false);
                         }
                     }).Start();
                 });
            }

        }
    }
}
