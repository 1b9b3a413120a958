/*
 * A service menu in which each row opens a modal dialog, plus a boot password switch and an exit
 * button. The calibration role passed in decides whether the exit button shows. The same role is
 * also passed on to the repair history form. The switch reads
 * DRADETOHost.BootUpPasswordProtectionEnable at construction and writes it on every change.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;


namespace DRADETO.UI.Setup.Service.Update
{
    public partial class RunInfoForm : ucForm
    {
        /// <summary>
        /// Repair history opens only when this directory exists.
        /// </summary>
        public const string SDCardPath = @"\Storage_Card";
        
        public const string SystemBoardSettingsCopyPath = @"\Storage_Card\Profiles";

        private CalibrationRole _Role = default(CalibrationRole);
        public RunInfoForm(CalibrationRole role)
        {
            InitializeComponent();

            _Role = role;

            // Suspending layout batches the property changes below into one layout pass.
            SuspendLayout();

            btnExit.Border = true;
            // Only the FACTORY role sees the exit button.
            btnExit.Visible = role == CalibrationRole.FACTORY;
            btnExit.Text = StringsManager.GetString("DRADETO_ExitToWinCE");
            // Index 0 is the enable option and index 1 the disable option, matching the designer's
            // keyword order.
            this.loiBootPasswordProtection.SelectedIndex = (DRADETOHost.BootUpPasswordProtectionEnable) ? 0 : 1;
            ResumeLayout(false);
        }

        

        private void liMore_Click(object sender, EventArgs e)
        {
            using (Update.Diagnosis.SystemServicesToolsForm form = new Update.Diagnosis.SystemServicesToolsForm())
            {
                form.ShowDialog();
            }
        }
        private void btnExit_Click(object sender, EventArgs e)
        {
            ApplicationEx.Exit(true);
        }

        private void liControllerRunningInfo_Tapped(object sender, EventArgs e)
        {
            using (Update.ControllingInfo.ControllerRunningInfoForm form = new Update.ControllingInfo.ControllerRunningInfoForm())
            {
                form.ShowDialog();
            }
        }

        private void liCommunicationSettings_Click(object sender, EventArgs e)
        {
            using (Communication.CommunicationForm form = new Communication.CommunicationForm())
            {
                form.ShowDialog();
            }
        }

        private void liSystemBoardReplace_Click(object sender, EventArgs e)
        {
            using (SystemBoardReplacementForm form = new SystemBoardReplacementForm())
            {
                form.ShowDialog();
            }
        }

        private void liRepairHistory_Tapped(object sender, EventArgs e)
        {
            // Without the storage card directory, the user gets a message box instead of the form.
            if (Directory.Exists(SDCardPath))
            {
                // Not in a using block; Dispose is called right after ShowDialog returns.
                Maintenance.RepairInfoMgrForm form = new Maintenance.RepairInfoMgrForm(this._Role);
                form.ShowDialog();
                form.Dispose();
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("Maintenance_SDCardNotExist"), StringsManager.GetString("DRADETO_Setup_Maintenance"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void loiBootPasswordProtection_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Any index other than 0 counts as disabled.
            if (this.loiBootPasswordProtection.SelectedIndex != 0)
            {
                DRADETOHost.BootUpPasswordProtectionEnable = false;
            }
            else
            {
                DRADETOHost.BootUpPasswordProtectionEnable = true;
            }
        }

        private void liClearExceptionLog_Tapped(object sender, EventArgs e)
        {
            using (SystemExceptionLogForm form = new SystemExceptionLogForm())
            {
                form.ShowDialog();
            }
        }
}
}
