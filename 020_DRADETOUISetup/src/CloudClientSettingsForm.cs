/*
 * Shows the cloud link state and lets the user switch it on or off. The On/Off option starts from
 * LinkProfile.LinkedToServer, and changing it enables or disables ClientWrapper and saves the
 * choice. A status icon follows the client's DevState. The form subscribes to
 * ClientWrapper.OnClientStateChanged only while the link is on, and detaches when switched off or
 * when the form closes. The same handler is also called directly to paint the current state.
 */
using System;
using DRADETO.CloudClient.LinkToServer;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using SelreFen.Application.Core;
using SelreFen.IO.Log;
using SelreFen.OS;

namespace DRADETO.UI.Setup
{
    public partial class CloudClientSettingsForm : ucForm
    {
        /// <summary>
        /// Mirrors LinkProfile.LinkedToServer; it is read at construction and written together with
        /// the profile whenever the option changes.
        /// </summary>
        private bool enable = false;

        public CloudClientSettingsForm()
        {
            InitializeComponent();

            SuspendLayout();

            // With DialogResult set to None the top button does not close the form by itself;
            // TopButton_Tapped sets OK instead.
            toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;
            liCloudServiceState.ItemStyle = ListItemStyle.Single;
            toolBar.TopButton.Tapped += TopButton_Tapped;

            liTelveriaLinkgStatus.ItemStyle = ListItemStyle.Multiple;

            // Option index 0 is On and 1 is Off, in the order of the option keywords.
            enable = LinkProfile.LinkedToServer;
            liEnable.SelectedIndex = enable ? 0 : 1;

            // Paints the current state once, before any state event arrives.
            ClientWrapper_OnClientStateChanged(ClientWrapper.Devstate);

            if (enable)
            {
                ClientWrapper.OnClientStateChanged += new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
            }
            else
            {
                // Removing a handler that was never added is a no-op in C#, so this leaves the
                // form unsubscribed.
                ClientWrapper.OnClientStateChanged -= new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
            }
            ResumeLayout(false);
        }

        private void TopButton_Tapped(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Picks the status icon: the cloud icon when ready, no icon when the option is Off, and
        /// the error icon otherwise; e.g. a non-ready state with index 0 gives the error icon. The
        /// work goes through UIHelper.UIThread, and the second delegate detaches this handler.
        /// </summary>
        private void ClientWrapper_OnClientStateChanged(DevState state)
        {
            UIHelper.UIThread(this, delegate
            {
                if (state == DevState.StateReady)
                {                 
                    liCloudServiceState.TailImage = ImagesManager.StatusBar_Cloud;
                }
                else if (liEnable.SelectedIndex == 1)
                {
                    liCloudServiceState.TailImage = null;
                }
                else
                {
                    liCloudServiceState.TailImage = ImagesManager.StatusBar_CloudError;
                }
                liCloudServiceState.Invalidate();
            },
            delegate
            {
                ClientWrapper.OnClientStateChanged -= new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
            });
        }

        private void liEnable_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            try
            {
                // Greys out the option while switching; it is enabled again only if no exception
                // is thrown before the re-enable line.
                liEnable.Enabled = false;
                if (liEnable.SelectedIndex == 0)
                {
                    ClientWrapper.Enable();
                    System.Threading.Thread.Sleep(200);
                    // Saves the choice to the profile and to the field in one assignment, after
                    // the client has been enabled.
                    LinkProfile.LinkedToServer = enable = true;

                    // Subscribes each time On is chosen; the Off branch and closing remove the
                    // subscription.
                    ClientWrapper.OnClientStateChanged += new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
                }
                else
                {
                    ClientWrapper.Disable();
                    System.Threading.Thread.Sleep(200);
                    LinkProfile.LinkedToServer = enable = false;

                    ClientWrapper.OnClientStateChanged -= new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
                }
                liEnable.Enabled = true;
                // Refreshes the icon from the current Devstate, which also clears it after
                // switching Off.
                ClientWrapper_OnClientStateChanged(ClientWrapper.Devstate);
            }
            catch (Exception ex)
            {
                // Failures are only logged, and only when profile logging is on.
                if (LinkProfile.LogEnable)
                {
                    LogHelper.WriteInfo(typeof(CloudClientSettingsForm), string.Format("On OptionsSelectedChanged {0}", ex.Message));
                }
            }
        }

        private void CloudClientSettingsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Detaches so the closed form no longer receives state callbacks.
            ClientWrapper.OnClientStateChanged -= new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
        }
        private void liTelveriaLinkgStatus_Tapped(object sender, EventArgs e)
        {
            // Opens the link details dialog modally; its result is not acted on.
            using (TelveriaLinkInfoForm dbg = new TelveriaLinkInfoForm())
            {
                if (dbg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                }
            }
        }
    }
}
