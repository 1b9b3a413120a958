/*
 * Shows one reference sensor's calibration values as a vertical list of tappable rows on a
 * borderless form, and lets the user edit each value in a modal dialog. The constructor runs the
 * designer setup, stores the role and the sensor object, then builds the rows from that sensor.
 * Each row's tap handler opens a numeric, date or text dialog seeded from the sensor. On OK it
 * writes the result back into the same sensor object and into the row's tail text. The caller
 * therefore sees edits through its own reference or through SensroInfo. The sensor type decides
 * which rows exist, and the role decides whether the serial number row can be edited.
 */
using System;
using System.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Resources;
using DRADETO.Resources.Themes;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using System.Drawing;

namespace DRADETO.UI.Setup.Service.ElectricalCalibration
{
    public class ExternalSensorCalForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar ucToolBar1;

        public string Title
        {
            get
            {
                return this.titleBar.Title;
            }
            set
            {
                this.titleBar.Title = value;
            }
        }

        /// <summary>
        /// Holds the reference given to the constructor, so every handler below changes the
        /// caller's object directly rather than a private copy.
        /// </summary>
        public SmartReferenceSensorInfo SensroInfo
        {
            get { return this._sensorInfo; }
            private set { this._sensorInfo = value; }
        }

        /// <summary>
        /// This default instance is replaced in the constructor before any row reads it.
        /// </summary>
        private SmartReferenceSensorInfo _sensorInfo = new SmartReferenceSensorInfo();
        /// <summary>
        /// Overwritten by the constructor argument; only compared against Acquirer to decide
        /// whether the serial number row is editable.
        /// </summary>
        private CalibrationRole Role = CalibrationRole.Acquirer;

        private ucPanel panel;
        private ucListItem liSN;
        /// <summary>
        /// These rows, together with liA, liB, liC and liDate, are created here and always placed
        /// by ShowItems.
        /// </summary>
        private ucListItem liR0 = new ucListItem();
        private ucListItem liA = new ucListItem();
        private ucListItem liB = new ucListItem();
        private ucListItem liC = new ucListItem();
        /// <summary>
        /// The rows from here to liW660_323 stay null unless the sensor type is 2. Their tap
        /// handlers are only attached in that case, so those handlers never see a null row.
        /// </summary>
        private ucListItem liD = null;
        private ucListItem liA4 = null;
        private ucListItem liB4 = null;
        private ucListItem liW660_323 = null;
        private ucListItem liDate = new ucListItem();
        private System.ComponentModel.IContainer components = null;

        public ExternalSensorCalForm(CalibrationRole role, SmartReferenceSensorInfo sensorInfo)
        {
            InitializeComponent();

            this.Role = role;
            // Must happen before the serial number row and ShowItems read from _sensorInfo; a null
            // sensorInfo would throw on the next lines.
            SensroInfo = sensorInfo;

            // Layout is suspended while rows are added. ResumeLayout(false) below ends the
            // suspension without forcing an immediate layout pass.
            this.SuspendLayout();

            liSN.TailText = this._sensorInfo.SN;
            // For the Acquirer role the serial number row gets the Normal style and no tap
            // handler, so it is display-only; every other role can edit it through liSN_Click.
            if (Role == CalibrationRole.Acquirer)
            {
                liSN.ItemStyle = ListItemStyle.Normal;
            }
            else
            {
                liSN.Tapped += new EventHandler(liSN_Click);
            }

            ShowItems(SensroInfo);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stacks full-width rows (x 5, width 530, height 55) inside the scrolling panel, directly
        /// below the designer-placed serial number row at y 5. The first four rows have fixed tops
        /// of 60, 115, 170 and 225.
        /// </summary>
        private void ShowItems(SmartReferenceSensorInfo sensor)
        {

            liR0.Location = new Point(5, 60);
            liR0.Size = new Size(530, 55);
            liR0.Parent = panel;

            liR0.TailText = sensor.R0_Rtp.ToString();
            liR0.Tapped += new EventHandler(liR0_Click);

            this.liA.Location = new System.Drawing.Point(5, 115);
            this.liA.Size = new System.Drawing.Size(530, 55);
            liA.Parent = panel;

            this.liA.TailText = sensor.A.ToString();
            this.liA.HeadText = "A";
            this.liA.Tapped += new EventHandler(liA_Click);

            this.liB.Location = new System.Drawing.Point(5, 170);
            this.liB.Size = new System.Drawing.Size(530, 55);
            liB.Parent = panel;
            this.liB.TailText = sensor.B.ToString();
            this.liB.HeadText = "B";
            this.liB.Tapped += new EventHandler(liB_Click);


            this.liC.Location = new System.Drawing.Point(5, 225);
            this.liC.Size = new System.Drawing.Size(530, 55);
            liC.Parent = panel;
            this.liC.TailText = sensor.C.ToString();
            this.liC.HeadText = "C";
            this.liC.Tapped += new EventHandler(liC_Click);


            // Bottom is Top plus Height, so y starts at 225 + 55 = 280. For type 1 the date row
            // lands at 280. For type 2, D, A4, B4 and R660.323 take 280, 335, 390 and 445, and the
            // date row lands at 500. That is past the panel's 425-pixel height, so the panel
            // scrolls.
            int y = this.liC.Bottom;
            // Type 1 labels the first value row R0, and type 2 labels it Rtp and adds four more
            // rows. Any other type sets no head text on that row and adds nothing.
            if (sensor.SensorType == 1)
            {
                liR0.HeadText = "R0";
            }
            else if (sensor.SensorType == 2)
            {
                liR0.HeadText = "Rtp";


                this.liD = new ucListItem();
                this.liD.Location = new System.Drawing.Point(5, y);
                this.liD.Size = new System.Drawing.Size(530, 55);
                liD.Parent = panel;
                this.liD.TailText = sensor.D.ToString();
                this.liD.HeadText = "D";
                this.liD.Tapped += new EventHandler(liD_Click);
                y = this.liD.Bottom;

                this.liA4 = new ucListItem();
                this.liA4.Location = new System.Drawing.Point(5, y);
                this.liA4.Size = new System.Drawing.Size(530, 55);
                liA4.Parent = panel;

                this.liA4.TailText = sensor.A4.ToString();
                this.liA4.HeadText = "A4";
                this.liA4.Tapped += new EventHandler(liA4_Click);
                y = this.liA4.Bottom;

                this.liB4 = new ucListItem();
                this.liB4.Location = new System.Drawing.Point(5, y);
                this.liB4.Size = new System.Drawing.Size(530, 55);
                liB4.Parent = panel;
                this.liB4.TailText = sensor.B4.ToString();
                this.liB4.HeadText = "B4";
                this.liB4.Tapped += new EventHandler(liB4_Click);
                y = this.liB4.Bottom;

                this.liW660_323 = new ucListItem();
                this.liW660_323.Location = new System.Drawing.Point(5, y);
                this.liW660_323.Size = new System.Drawing.Size(530, 55);
                liW660_323.Parent = panel;
                this.liW660_323.TailText = sensor.W660_323.ToString();
                this.liW660_323.HeadText = "R660.323";
                this.liW660_323.Tapped += new EventHandler(liW660_323_Click);

                y = this.liW660_323.Bottom;
            }


            this.liDate.Location = new System.Drawing.Point(5, y);
            this.liDate.Size = new System.Drawing.Size(530, 55);
            liDate.Parent = panel;
            this.liDate.TailText = sensor.Date.ToDateString();
            // The date row's label comes from the localized string table, unlike the literal
            // labels above.
            this.liDate.HeadText = StringsManager.GetString("DRADETO_CalDate");
            this.liDate.Tapped += new EventHandler(liDate_Click);
        }


        /// <summary>
        /// Opens the date editor on the stored date. Only on OK does it update both the sensor and
        /// the displayed text, so cancelling leaves both untouched.
        /// </summary>
        void liDate_Click(object sender, EventArgs e)
        {
            using (DateEditForm f = new DateEditForm(false, SensroInfo.Date))
            {
                f.Title = liDate.HeadText;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.SensroInfo.Date = f.CurrentDateEx;
                    this.liDate.TailText = f.CurrentDateEx.ToDateString();
                }
            }
        }

        /// <summary>
        /// Edited as a fixed-point number with 8 decimals rather than in scientific notation,
        /// unlike the coefficient rows.
        /// </summary>
        void liW660_323_Click(object sender, EventArgs e)
        {
            using (NumericBox f = new NumericBox())
            {
                f.Title = liW660_323.HeadText;
                f.Value = this.SensroInfo.W660_323;
                f.Decimals = 8;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // The sensor gets the numeric value, while the row shows the dialog's own
                    // formatted text. After an edit, the display may therefore differ from the
                    // ToString form used when the rows were built.
                    this.SensroInfo.W660_323 = (double)f.ValueF;
                    this.liW660_323.TailText = f.ValueText;
                }
            }
        }

        /// <summary>
        /// The coefficient handlers for B4, A4, D, C, B and A share this shape: scientific-notation
        /// entry, title taken from the row label, seeded with the current value, written back only
        /// on OK.
        /// </summary>
        void liB4_Click(object sender, EventArgs e)
        {
            using (NumericBox f = new NumericBox())
            {
                f.IsScientificNum = true;
                f.Title = liB4.HeadText;
                f.Value = SensroInfo.B4;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.SensroInfo.B4 = (double)f.ValueF;
                    this.liB4.TailText = f.ValueText;
                }
            }
        }

        void liA4_Click(object sender, EventArgs e)
        {
            using (NumericBox f = new NumericBox())
            {
                f.IsScientificNum = true;
                f.Title = liA4.HeadText;
                f.Value = SensroInfo.A4;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.SensroInfo.A4 = (double)f.ValueF;
                    this.liA4.TailText = f.ValueText;
                }
            }
        }

        void liD_Click(object sender, EventArgs e)
        {
            using (NumericBox f = new NumericBox())
            {
                f.IsScientificNum = true;
                f.Title = liD.HeadText;
                f.Value = SensroInfo.D;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.SensroInfo.D = (double)f.ValueF;
                    this.liD.TailText = f.ValueText;
                }
            }
        }

        void liC_Click(object sender, EventArgs e)
        {
            using (NumericBox f = new NumericBox())
            {
                f.IsScientificNum = true;
                f.Title = liC.HeadText;
                f.Value = SensroInfo.C;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.SensroInfo.C = (double)f.ValueF;
                    this.liC.TailText = f.ValueText;
                }
            }
        }

        void liB_Click(object sender, EventArgs e)
        {
            using (NumericBox f = new NumericBox())
            {
                f.IsScientificNum = true;
                f.Title = liB.HeadText;
                f.Value = SensroInfo.B;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.SensroInfo.B = (double)f.ValueF;
                    this.liB.TailText = f.ValueText;
                }
            }
        }

        void liA_Click(object sender, EventArgs e)
        {
            using (NumericBox f = new NumericBox())
            {
                f.IsScientificNum = true;
                f.Title = liA.HeadText;
                f.Value = SensroInfo.A;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.SensroInfo.A = (double)f.ValueF;
                    this.liA.TailText = f.ValueText;
                }
            }
        }

        /// <summary>
        /// The first value row is edited with 6 decimals whether it is labelled R0 or Rtp; both
        /// labels map to the same R0_Rtp field.
        /// </summary>
        void liR0_Click(object sender, EventArgs e)
        {
            using (NumericBox f = new NumericBox())
            {
                f.Title = liR0.HeadText;
                f.Value = SensroInfo.R0_Rtp;
                f.Decimals = 6;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.SensroInfo.R0_Rtp = (double)f.ValueF;
                    this.liR0.TailText = f.ValueText;
                }
            }
        }

        /// <summary>
        /// Only wired up for roles other than Acquirer. It seeds the keypad from the row's current
        /// text, limits entry to 14 characters and writes the text to both the sensor and the row
        /// on OK.
        /// </summary>
        void liSN_Click(object sender, EventArgs e)
        {
            using (KeypadBox f = new KeypadBox())
            {
                f.Title = liSN.HeadText;
                f.Text = liSN.TailText;
                f.MaxLength = 14;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    SensroInfo.SN = f.Text;
                    this.liSN.TailText = f.Text;
                }
            }
        }

        /// <summary>
        /// Disposes the designer container when disposing explicitly, then lets the base form
        /// release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the title bar at the top, the toolbar docked right from x 540, and the 540 by 425
        /// scrolling panel starting at y 55 below the title bar. It places only the serial number
        /// row inside the panel; ShowItems adds the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.ucToolBar1 = new DRADETO.UI.Components.ucToolBar();
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.liSN = new DRADETO.Windows.Forms.ucListItem();
            this.panel.SuspendLayout();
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
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Controls.Add(this.liSN);
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // liSN
            // 
            this.liSN.HeadText = "SN";
            this.liSN.LocalizableHeadTextKeyword = "";
            this.liSN.Location = new System.Drawing.Point(5, 5);
            this.liSN.Name = "liSN";
            this.liSN.Size = new System.Drawing.Size(530, 55);
            this.liSN.TabIndex = 0;
            this.liSN.Text = "ucListItem1";
            // 
            // ExternalSensorCalForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExternalSensorCalForm";
            this.Text = "ExternalSensorCalForm";
            this.Text = "DRADETO_Setup_ExternalSensorCalForm";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
