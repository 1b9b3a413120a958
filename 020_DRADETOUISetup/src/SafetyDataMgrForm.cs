/*
 * A setup screen for data-security switches, the data password, factory restore and power grid
 * settings. The constructor loads each enable/disable row from AuthorityManager flags, hides rows
 * that do not apply, and calls SetLocations to stack the visible rows under the edit-password row.
 * Each switch handler first calls CheckPassword. If it passes, the handler stores the new flag;
 * otherwise it flips the row back. Editing the password writes the new hash before the
 * confirmation step, and every failure path writes the old value back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;

namespace DRADETO.UI.Setup
{
    public class SafetyDataMgrForm : ucForm
    {
        #region Components

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liEditPassword;
        private ucListOptionsItem liSensorLib;
        private ucListOptionsItem liBlock;
        private ucListOptionsItem liTask;
        private ucListItem liFacRestore;
        private ucListItem liPowerGrid;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Window Designer generated code
        /// <summary>
        /// Wires the Tapped and OnOptionsSelectedChanged handlers. The Y positions set here for the
        /// list rows are replaced by SetLocations when the constructor runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liEditPassword = new DRADETO.Windows.Forms.ucListItem();
            this.liSensorLib = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liBlock = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liTask = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liFacRestore = new DRADETO.Windows.Forms.ucListItem();
            this.liPowerGrid = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            //
            // liEditPassword
            //
            this.liEditPassword.HeadText = "Edit Password";
            this.liEditPassword.LocalizableHeadTextKeyword = "DRADETO_Setup_EditPassword";
            this.liEditPassword.Location = new System.Drawing.Point(5, 60);
            this.liEditPassword.Name = "liEditPassword";
            this.liEditPassword.Size = new System.Drawing.Size(530, 55);
            this.liEditPassword.TabIndex = 2;
            this.liEditPassword.Text = "ucListItem1";
            this.liEditPassword.Tapped += new System.EventHandler(this.liEditPassword_Click);
            // 
            // liSensorLib
            // 
            this.liSensorLib.Border = true;
            this.liSensorLib.HeadText = "Sensor Library";
            this.liSensorLib.LocalizableHeadTextKeyword = "DRADETO_Sensor_SensorLib";
            this.liSensorLib.LocalizeableOptionsTextKeywords = new string[] { "DRADETO_Enable", "DRADETO_Disable" };
            this.liSensorLib.Location = new System.Drawing.Point(5, 170);
            this.liSensorLib.Name = "liSensorLib";
            this.liSensorLib.OptionsTexts = new string[] { "Enable", "Disable" };
            this.liSensorLib.Size = new System.Drawing.Size(530, 55);
            this.liSensorLib.TabIndex = 3;
            this.liSensorLib.Text = "ucListOptionsItem1";
            this.liSensorLib.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSensorLib_OnOptionsSelectedChanged);
            //
            // liBlock
            //
            this.liBlock.Border = true;
            this.liBlock.HeadText = "Insert Block Library";
            this.liBlock.LocalizableHeadTextKeyword = "DRADETO_Setup_BlockMgr";
            this.liBlock.LocalizeableOptionsTextKeywords = new string[] { "DRADETO_Enable", "DRADETO_Disable" };
            this.liBlock.Location = new System.Drawing.Point(5, 335);
            this.liBlock.Name = "liBlock";
            this.liBlock.OptionsTexts = new string[] { "Enable", "Disable" };
            this.liBlock.Size = new System.Drawing.Size(530, 55);
            this.liBlock.TabIndex = 4;
            this.liBlock.Text = "ucListOptionsItem1";
            this.liBlock.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liBlock_OnOptionsSelectedChanged);
            //
            // liTask
            //
            this.liTask.Border = true;
            this.liTask.HeadText = "Task";
            this.liTask.LocalizableHeadTextKeyword = "DRADETO_Task_Title";
            this.liTask.LocalizeableOptionsTextKeywords = new string[] { "DRADETO_Enable", "DRADETO_Disable" };
            this.liTask.Location = new System.Drawing.Point(5, 115);
            this.liTask.Name = "liTask";
            this.liTask.OptionsTexts = new string[] { "Enable", "Disable" };
            this.liTask.Size = new System.Drawing.Size(530, 55);
            this.liTask.TabIndex = 5;
            this.liTask.Text = "ucListOptionsItem1";
            this.liTask.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liTask_OnOptionsSelectedChanged);
            //
            // liFacRestore
            //
            this.liFacRestore.HeadText = "Restore";
            this.liFacRestore.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Tail;
            this.liFacRestore.LocalizableHeadTextKeyword = "DRADETO_Services_Restore";
            this.liFacRestore.Location = new System.Drawing.Point(5, 225);
            this.liFacRestore.Name = "liFacRestore";
            this.liFacRestore.Size = new System.Drawing.Size(530, 55);
            this.liFacRestore.TabIndex = 7;
            this.liFacRestore.Text = "ucListItem1";
            this.liFacRestore.Tapped += new System.EventHandler(this.liFacRestore_Click);
            // 
            // liPowerGrid
            // 
            this.liPowerGrid.HeadText = "Power Grid Settings";
            this.liPowerGrid.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Tail;
            this.liPowerGrid.LocalizableHeadTextKeyword = "DRADETO_Setup_PowerGridSettings";
            this.liPowerGrid.Location = new System.Drawing.Point(5, 280);
            this.liPowerGrid.Name = "liPowerGrid";
            this.liPowerGrid.Size = new System.Drawing.Size(530, 55);
            this.liPowerGrid.TabIndex = 7;
            this.liPowerGrid.Text = "ucListItem1";
            this.liPowerGrid.Tapped += new System.EventHandler(this.liPowerGrid_Click);


            // 
            // SafetyDataMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liPowerGrid);
            this.Controls.Add(this.liFacRestore);
            this.Controls.Add(this.liTask);
            this.Controls.Add(this.liBlock);
            this.Controls.Add(this.liSensorLib);
            this.Controls.Add(this.liEditPassword);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SafetyDataMgrForm";
            this.Text = "DRADETO_Setup_SafetyDataMgrForm";
            this.ResumeLayout(false);

        }
        #endregion


        #endregion

        /// <summary>
        /// Passes straight through to the title bar, so callers set the heading after construction.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        #region Constructors
        public SafetyDataMgrForm()
        {
            InitializeComponent();
            SuspendLayout();

            // Index 0 is "Enable" and index 1 is "Disable", matching the OptionsTexts order; the
            // change handlers read SelectedIndex == 0 with the same meaning.
            this.liBlock.SelectedIndex = AuthorityManager.EnabledBlockDataSecurity ? 0 : 1;
            this.liSensorLib.SelectedIndex = AuthorityManager.EnabledSensorDataSecurity ? 0 : 1;
            this.liTask.SelectedIndex = AuthorityManager.EnabledTaskDataSecurity ? 0 : 1;

            this.liFacRestore.TailText = StringsManager.GetString("DRADETO_Enable");
            this.liPowerGrid.TailText = StringsManager.GetString("DRADETO_Enable");

            // These flags record which rows stay visible so SetLocations stacks only those.
            // Restore is always shown, and the block row is always hidden by the unconditional
            // line further down.
            bool taskV = true;
            bool sensorV = true;
            bool powerV = true;
            bool facV = true;
            bool blockV = false;

            if (!Electricity.Enabled)
            {
                this.liTask.Visible = false;
                taskV = false;
                this.liSensorLib.Visible = false;
                sensorV = false;

            }

            if (Controller.Entity.ControllerType != ControllerType.PowerGrid)
            {
                this.liPowerGrid.Visible = false;
                powerV = false;

            }

            this.liBlock.Visible = false;
            blockV = false;

            ResumeLayout(false);

            // Runs after all visibility decisions, so the row positions reflect the final set of
            // shown rows.
            SetLocations(taskV, sensorV, powerV, facV, blockV);
        }

        private void liTask_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            bool chk = CheckPassword();
            // If the check fails, the row flips to the other of its two options, which is the
            // value it had before the tap; the stored flag is left untouched.
            if (chk)
                AuthorityManager.EnabledTaskDataSecurity = this.liTask.SelectedIndex == 0; //enable
            else
                this.liTask.SelectedIndex = this.liTask.SelectedIndex == 0 ? 1 : 0;
        }

        private void liSensorLib_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            bool chk = CheckPassword();
            if (chk)
                AuthorityManager.EnabledSensorDataSecurity = this.liSensorLib.SelectedIndex == 0; //enable
            else
                this.liSensorLib.SelectedIndex = this.liSensorLib.SelectedIndex == 0 ? 1 : 0;
        }
        private void liBlock_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            bool chk = CheckPassword();
            if (chk)
                AuthorityManager.EnabledBlockDataSecurity = this.liBlock.SelectedIndex == 0; //enable
            else
                this.liBlock.SelectedIndex = this.liBlock.SelectedIndex == 0 ? 1 : 0;
        }

        /// <summary>
        /// Accepts the current data password or either built-in password (factory admin or super
        /// manager), passed as alternatives together with the localized prompt text. The helper's
        /// result alone decides whether a change may proceed.
        /// </summary>
        private bool CheckPassword()
        {
            var dataPwd = AuthorityManager.DataPassword;
            var fArr = new[] { AuthorityManager.FacturerAdminPassword, AuthorityManager.SuperManagePassword };
            return AuthorityManagerHelper.CheckPassword(dataPwd, fArr, StringsManager.GetString("DRADETO_Password"));
        }
        #endregion

        private void liEditPassword_Click(object sender, EventArgs e)
        {
            // Saved before anything else because the new hash is stored before confirmation. This
            // copy is written back below whenever SetPassword ends false.
            string oldPwd = AuthorityManager.DataPassword;

            if (!CheckPassword()) return;

            bool SetPassword = false;

            NumericBox nb = new NumericBox();
            nb.Title = StringsManager.GetString("DRADETO_Setup_EditPassword");
            nb.Message = StringsManager.GetString("DRADETO_Setup_InputNewPassword");
            nb.Style = TextStyle.PASSWORD;

            if (nb.ShowDialog() == DialogResult.OK)
            {
                //set flash password
                if (!string.IsNullOrEmpty(nb.ValueText))
                {
                    // Storing the hash now lets the confirmation step compare against
                    // AuthorityManager.DataPassword directly.
                    AuthorityManager.SetAuthorityDataPassword(AuthorityManager.GetPasswordMD5(nb.ValueText));

                    NumericBox nbConfirm = new NumericBox();

                    nbConfirm.Style = TextStyle.PASSWORD;
                    nbConfirm.Title = StringsManager.GetString("DRADETO_Setup_ConfirmPassword");
                    nbConfirm.Message = StringsManager.GetString("DRADETO_Setup_InputNewPasswordAgain");
                    if (nbConfirm.ShowDialog() == DialogResult.OK)
                    {
                        // Entering "1234" and then "1243" gives different hashes, so the error
                        // message appears and the old password is restored below. Matching entries
                        // leave the new hash in place.
                        if (AuthorityManager.GetPasswordMD5(nbConfirm.ValueText) == AuthorityManager.DataPassword)
                        {
                            SetPassword = true;

                        }
                        else
                        {

                            SetPassword = false;
                            //when setting password is failed, flash password will not be changed
                            IMessageBox.Show(StringsManager.GetString("DRADETO_Setup_ConfirmPasswordError"),
                                            StringsManager.GetString("DRADETO_Setup_Title"), MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                        }

                    }

                    else
                    {
                        SetPassword = false;
                    }

                    nbConfirm.Dispose();
                }

                else
                {
                    SetPassword = false;
                }
            }
            else
            {
                SetPassword = false;
            }

            nb.Dispose();

            // Reached as false after a cancel in either dialog, an empty first entry, or a
            // mismatched confirmation; all of these roll back to the value read at entry.
            if (!SetPassword)
            {
                AuthorityManager.SetAuthorityDataPassword(oldPwd);
            }
        }

        /// <summary>
        /// Asks for the password (the data password, or the factory or super manager's) and
        /// restores the factory state: the factory admin password restores at Administrator level,
        /// any other at Technician level.
        /// </summary>
        private void liFacRestore_Click(object sender, EventArgs e)
        {
            var fArr = new[] { AuthorityManager.FacturerAdminPassword, AuthorityManager.SuperManagePassword };
            // The box is given the compare function, the current data password and the two
            // built-in passwords. The text it returns is what FactoryRestore.Reset receives.
            using (NumericBox box = new NumericBox(AuthorityManager.ComparePassword, AuthorityManager.DataPassword, fArr))
            {
                box.Title = this.liFacRestore.HeadText;
                if (box.ShowDialog() != DialogResult.OK) return;
                // This second OK/Cancel prompt guards the reset; cancelling here leaves all
                // settings unchanged.
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_ResetParameterTip"), this.liFacRestore.HeadText,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return;
                FactoryRestore.Reset(box.ValueText);
            }
        }

        private void liPowerGrid_Click(object sender, EventArgs e)
        {
            // The modal settings form is disposed as soon as it closes.
            using (PowerGridSettingsForm frmPower = new PowerGridSettingsForm(this.liPowerGrid.HeadText))
            {
                frmPower.ShowDialog();
            }
        }

        /// <summary>
        /// Stacks rows in a fixed order (task, sensor, power grid, restore, block), each directly
        /// under the previous visible one; hidden rows keep their designer positions. Example: the
        /// edit-password row sits at Y 60 with height 55, so bottom is 115. With task, sensor and
        /// power grid hidden, restore moves to Top 115.
        /// </summary>
        private void SetLocations(bool taskV, bool sensorV, bool powerV, bool facV, bool blockV)
        {
            int bottom = this.liEditPassword.Bottom;
            if (taskV)
            {
                this.liTask.Top = bottom;
                bottom = liTask.Bottom;
            }
            if (sensorV)
            {
                this.liSensorLib.Top = bottom;
                bottom = liSensorLib.Bottom;
            }
            if (powerV)
            {
                this.liPowerGrid.Top = bottom;
                bottom = liPowerGrid.Bottom;
            }
            if (facV)
            {
                this.liFacRestore.Top = bottom;
                bottom = liFacRestore.Bottom;
            }
            if (blockV)
            {
                this.liBlock.Top = bottom;
                bottom = liBlock.Bottom;
            }
        }
    }
}
