using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Setup.Service.Maintenance;
using DRADETO.UI.Setup.Service.Update;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Resources.Strings;

namespace DRADETO.UI.Setup.Service
{
    /// <summary>
    /// The service menu of the setup screen. It asks for the service password first, takes the role
    /// that password belongs to, and lists what that role may open: calibration and update for
    /// every role, maintenance for engineers, running info and factory tools for the factory and
    /// engineers, the calibration interval for the factory and the calibration service, the
    /// language packages the instrument offers for the factory.
    /// </summary>
    public class ServiceForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liCalibration;
        private ucListItem liMaintenance;
        private ucListItem liRunInfo;
        private ucListItem liUpdate;
        private ucListItem liCalInterval;
        private ucListItem liLanguage;

        private System.ComponentModel.IContainer components = null;

        private CalibrationRole _role = CalibrationRole.None;

        public ServiceForm()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// The role a service password belongs to, as AuthorityManager holds the passwords: the
        /// factory admin password gives the factory, the super manager's the calibration service,
        /// the engineer's the engineer and the data password the field user. Any other password,
        /// and an empty one, gives None.
        /// </summary>
        public static CalibrationRole GetRole(string password)
        {
            if (string.IsNullOrEmpty(password)) return CalibrationRole.None;
            if (password == AuthorityManager.FacturerAdminPassword) return CalibrationRole.FACTORY;
            if (password == AuthorityManager.SuperManagePassword) return CalibrationRole.CalService;
            if (password == AuthorityManager.EngineerPassword) return CalibrationRole.Engineer;
            if (AuthorityManager.ComparePassword(password, AuthorityManager.DataPassword, null)) return CalibrationRole.Field;
            return CalibrationRole.None;
        }

        /// <summary>
        /// Asks for the service password; a wrong one is refused by the box, a cancel closes the
        /// menu unshown. The menu then shows the rows of the role found.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            using (NumericBox box = new NumericBox((text, data, eng) => GetRole(text) != CalibrationRole.None, null, null))
            {
                box.Title = Title;
                box.Message = StringsManager.GetString("DRADETO_Password");
                if (box.ShowDialog() != DialogResult.OK) return DialogResult.Cancel;
                SetRole(GetRole(box.ValueText));
            }
            return base.ShowDialog();
        }

        /// <summary>
        /// Keeps the role and shows only the rows it may open, stacked without gaps.
        /// </summary>
        public void SetRole(CalibrationRole role)
        {
            _role = role;
            SuspendLayout();
            // The flags, not the rows' Visible, decide the stacking: a row of a form not yet shown
            // reads as hidden.
            bool[] shown = new bool[]
            {
                true,
                role == CalibrationRole.Engineer || role == CalibrationRole.Marketer,
                role == CalibrationRole.FACTORY || role == CalibrationRole.Engineer,
                role == CalibrationRole.FACTORY || role == CalibrationRole.CalService,
                role == CalibrationRole.FACTORY,
                true
            };
            ucListItem[] rows = new ucListItem[] { liCalibration, liMaintenance, liRunInfo, liCalInterval, liLanguage, liUpdate };
            int top = 60;
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i].Visible = shown[i];
                if (!shown[i]) continue;
                rows[i].Top = top;
                top = rows[i].Bottom;
            }
            ResumeLayout(false);
        }

        private void liCalibration_Tapped(object sender, EventArgs e)
        {
            using (CalibrationSelectForm form = new CalibrationSelectForm(_role))
            {
                form.Title = liCalibration.HeadText;
                form.ShowDialog();
            }
        }

        private void liMaintenance_Tapped(object sender, EventArgs e)
        {
            using (MaintenanceForm form = new MaintenanceForm(_role))
            {
                form.ShowDialog();
            }
        }

        private void liRunInfo_Tapped(object sender, EventArgs e)
        {
            using (RunInfoForm form = new RunInfoForm(_role))
            {
                form.ShowDialog();
            }
        }

        private void liUpdate_Tapped(object sender, EventArgs e)
        {
            using (UpdateSettingForm form = new UpdateSettingForm())
            {
                form.ShowDialog();
            }
        }

        private void liCalInterval_Tapped(object sender, EventArgs e)
        {
            using (CalibrationIntervalSetupForm form = new CalibrationIntervalSetupForm())
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Lists the language files beside the program; the ones kept checked become the
        /// languages the instrument offers.
        /// </summary>
        private void liLanguage_Tapped(object sender, EventArgs e)
        {
            List<StringResource> langs = new List<StringResource>();
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang");
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    try
                    {
                        langs.Add(StringResource.Load(file, true));
                    }
                    catch
                    {
                        // A file that is no language file is not listed.
                    }
                }
            }
            using (LanguagePackageSelect form = new LanguagePackageSelect(langs))
            {
                if (form.ShowDialog() == DialogResult.OK && form.SelectedItems.Count > 0)
                {
                    DRADETOHost.Write("Language", string.Join(",", form.SelectedItems.ConvertAll(Path.GetFileNameWithoutExtension).ToArray()));
                }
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

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.liCalibration = new ucListItem();
            this.liMaintenance = new ucListItem();
            this.liRunInfo = new ucListItem();
            this.liUpdate = new ucListItem();
            this.liCalInterval = new ucListItem();
            this.liLanguage = new ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_Services";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Services";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // liCalibration
            // 
            this.liCalibration.HeadText = "Calibration";
            this.liCalibration.LocalizableHeadTextKeyword = "DRADETO_Services_Calibration";
            this.liCalibration.Location = new Point(5, 60);
            this.liCalibration.Name = "liCalibration";
            this.liCalibration.Size = new Size(530, 55);
            this.liCalibration.TabIndex = 2;
            this.liCalibration.Tapped += new EventHandler(this.liCalibration_Tapped);
            // 
            // liMaintenance
            // 
            this.liMaintenance.HeadText = "Maintenance";
            this.liMaintenance.LocalizableHeadTextKeyword = "DRADETO_Setup_Maintenance";
            this.liMaintenance.Location = new Point(5, 115);
            this.liMaintenance.Name = "liMaintenance";
            this.liMaintenance.Size = new Size(530, 55);
            this.liMaintenance.TabIndex = 3;
            this.liMaintenance.Tapped += new EventHandler(this.liMaintenance_Tapped);
            // 
            // liRunInfo
            // 
            this.liRunInfo.HeadText = "Run Information";
            this.liRunInfo.LocalizableHeadTextKeyword = "DRADETO_Settings_RunningInfo";
            this.liRunInfo.Location = new Point(5, 170);
            this.liRunInfo.Name = "liRunInfo";
            this.liRunInfo.Size = new Size(530, 55);
            this.liRunInfo.TabIndex = 4;
            this.liRunInfo.Tapped += new EventHandler(this.liRunInfo_Tapped);
            // 
            // liCalInterval
            // 
            this.liCalInterval.HeadText = "Calibration interval";
            this.liCalInterval.LocalizableHeadTextKeyword = "DRADETO_Calibration_CalibrationInterval";
            this.liCalInterval.Location = new Point(5, 225);
            this.liCalInterval.Name = "liCalInterval";
            this.liCalInterval.Size = new Size(530, 55);
            this.liCalInterval.TabIndex = 5;
            this.liCalInterval.Tapped += new EventHandler(this.liCalInterval_Tapped);
            // 
            // liLanguage
            // 
            this.liLanguage.HeadText = "Language";
            this.liLanguage.LocalizableHeadTextKeyword = "DRADETO_Setup_Language";
            this.liLanguage.Location = new Point(5, 280);
            this.liLanguage.Name = "liLanguage";
            this.liLanguage.Size = new Size(530, 55);
            this.liLanguage.TabIndex = 6;
            this.liLanguage.Tapped += new EventHandler(this.liLanguage_Tapped);
            // 
            // liUpdate
            // 
            this.liUpdate.HeadText = "Update";
            this.liUpdate.LocalizableHeadTextKeyword = "DRADETO_Services_Update";
            this.liUpdate.Location = new Point(5, 335);
            this.liUpdate.Name = "liUpdate";
            this.liUpdate.Size = new Size(530, 55);
            this.liUpdate.TabIndex = 7;
            this.liUpdate.Tapped += new EventHandler(this.liUpdate_Tapped);
            // 
            // ServiceForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liUpdate);
            this.Controls.Add(this.liLanguage);
            this.Controls.Add(this.liCalInterval);
            this.Controls.Add(this.liRunInfo);
            this.Controls.Add(this.liMaintenance);
            this.Controls.Add(this.liCalibration);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ServiceForm";
            this.Text = "ServiceForm";
            this.ResumeLayout(false);
        }
    }
}
