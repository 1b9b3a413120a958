/*
 * Shows the sensor names and serial numbers recorded at the last temperature field calibration
 * next to the ones now connected, and asks the user whether to continue. The constructor packs its
 * eight strings into two SensorsInfo objects, places the table below the title bar and left of the
 * tool bar, then calls DrawTable. DrawTable lays out both sensor pairs and picks the closing
 * message by comparing the two objects with SensorsInfo.Equals.
 */
namespace DRADETO.UI.Setup.Service.ControllerCal {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DRADETO.Resources;
    using SelreFen.Application.Core;
    using DRADETO.Windows.Forms;

    public class TempFieldCalSensorInconsistentForm : ucForm
    {
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;

        /// <summary>
        /// One font instance serves as both the table font and the row font, so every row is drawn
        /// at the same size.
        /// </summary>
        Font valueFont = new Font("Lucida Sans Unicode", 14f, FontStyle.Regular);
        ucTable table = new ucTable();

        /// <summary>
        /// Both fields start as empty instances and are replaced in the constructor before
        /// DrawTable runs, so DrawTable can read Tex and Tgrd without null checks.
        /// </summary>
        readonly SensorsInfo oldSensorInfo = new SensorsInfo();
        readonly SensorsInfo currentSensorInfo = new SensorsInfo();

        public TempFieldCalSensorInconsistentForm(string oldTexName, string oldTexSN, string oldTgrdName, string oldTgrdSN, string currentTexName, string currentTexSN, string currentTgrdName, string currentTgrdSN)
        {
            InitializeComponent();

            oldSensorInfo = new SensorsInfo
            {
                Tex = new ISensorInfo { Name = oldTexName, SN = oldTexSN },
                Tgrd = new ISensorInfo { Name = oldTgrdName, SN = oldTgrdSN },
            };

            currentSensorInfo = new SensorsInfo
            {
                Tex = new ISensorInfo { Name = currentTexName, SN = currentTexSN },
                Tgrd = new ISensorInfo { Name = currentTgrdName, SN = currentTgrdSN }
            };

            // Layout is suspended while the table is configured and resumed with false, so setting
            // each property does not force a separate layout pass.
            SuspendLayout();

            // The table spans x=5 to x=535, which stays left of the tool bar at x=540. The top at
            // 60 leaves room for the title bar. The rows DrawTable adds need 7×45+2+90=407 pixels,
            // which fits within the 420 height.
            table.Size = new Size(530, 420);
            table.Location = new Point(5, 60);
            table.Visible = true;
            table.Parent = this;
            // The built-in column heads are hidden, so the first row DrawTable adds serves as the
            // header and carries the localized captions instead.
            table.ColumnHeadHeight = 0;
            table.ColumnHeadAlwaysVisible = false;
            table.Font = valueFont;
            table.RowFont = valueFont;

            this.DrawTable();

            ResumeLayout(false);
        }

        /// <summary>
        /// Disposes the components container when it exists and then lets the base form release its
        /// own resources.
        /// </summary>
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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TempFieldCalSensorInconsistentForm";
            this.Text = "TempFieldCalSensorInconsistentForm";
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Forwards to the title bar, so assigning Title changes the caption shown at the top of
        /// the form.
        /// </summary>
        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        private System.ComponentModel.IContainer components = null;

        #region Private - Table.
        /// <summary>
        /// Clears the table first so a repeated call rebuilds it instead of appending rows. The
        /// column widths add up to 100+215+215=530, the table's width.
        /// </summary>
        private void DrawTable()
        {
            table.Clear();

            table.AddColumn("Sensor", 100);
            table.AddColumn("Name", 215);
            table.AddColumn("SN", 215);

            const int rowheight = 42 + 3;
            // Row 0 is the header. Its first cell is left empty above the Tex/Tgrd labels.
            table.AddRow(rowheight, string.Empty, StringsManager.GetString("DRADETO_Sensor_Name"),StringsManager.GetString("DRADETO_SN"));

            table.AddRow(rowheight,StringsManager.GetString("Calibration_TempFiled_MsgCurrentSensorInfo"));
            // The row indices given to MergeCells and table[...] are positions in the order AddRow
            // is called: 1 is the current-sensor heading, 4 the last-calibration heading, 8 the
            // message. Inserting a row earlier shifts all three.
            table.MergeCells(1, 0, 1, 2);
            table[1][0].MergedCell.Alignment = Alignment.VCenterHCenter;

            table.AddRow(rowheight, "Tex", currentSensorInfo.Tex.Name, currentSensorInfo.Tex.SN);
            table.AddRow(rowheight, "Tgrd", currentSensorInfo.Tgrd.Name, currentSensorInfo.Tgrd.SN);

            table.AddRow(rowheight,StringsManager.GetString("Calibration_TempField_LastCal"));
            table.MergeCells(4, 0, 4, 2);
            table[4][0].MergedCell.Alignment = Alignment.VCenterHCenter;

            table.AddRow(rowheight, "Tex", oldSensorInfo.Tex.Name, oldSensorInfo.Tex.SN);
            table.AddRow(rowheight, "Tgrd", oldSensorInfo.Tgrd.Name, oldSensorInfo.Tgrd.SN);

            // When both sensors match by name and SN, only the continue question is shown.
            // Otherwise the difference notice is placed directly before the question, with no
            // separator between them.
            string msg = currentSensorInfo.Equals(oldSensorInfo) 
                            ? StringsManager.GetString("Calibration_TempField_MsgAskContinue") 
                            : string.Format("{0}{1}", StringsManager.GetString("Calibration_TempField_MsgDiffSensorInfo"), StringsManager.GetString("Calibration_TempField_MsgAskContinue"));

            // Row 7 is a 2-pixel spacer that separates the sensor rows from the message.
            table.AddRow(2, string.Empty);
            // The message row is 90 pixels high, twice the normal row height, and is then merged
            // across all three columns.
            table.AddRow(rowheight*2, msg);
            table.MergeCells(8, 0, 8, 2);
            table[8][0].MergedCell.Alignment = Alignment.VCenterHCenter;
        }
        #endregion

        #region Class - SensorsInfo.
        /// <summary>
        /// Pairs the Tex and Tgrd sensor entries. Two instances are equal only when both the Tex
        /// entries and the Tgrd entries are equal by ISensorInfo.Equals.
        /// </summary>
        internal class SensorsInfo
        {
            private ISensorInfo tex;
            public ISensorInfo Tex
            {
                get
                {
                    return this.tex;
                }

                set
                {
                    this.tex = value;
                }
            }
            private ISensorInfo tgrd;
            public ISensorInfo Tgrd
            {
                get
                {
                    return this.tgrd;
                }

                set
                {
                    this.tgrd = value;
                }
            }

            public override bool Equals(object obj)
            {
                SensorsInfo sensorsInfo = obj as SensorsInfo;
                // The as-cast yields null for objects of any other type, so those compare unequal
                // instead of throwing.
                if (obj == null || sensorsInfo == null)
                {
                    return false;
                }

                return this.Tex.Equals(sensorsInfo.Tex) && this.Tgrd.Equals(sensorsInfo.Tgrd);
            }
        }

        /// <summary>
        /// Holds one sensor's name and serial number. Equals uses string.Equals, which is ordinal
        /// and case-sensitive, so SN "ab" and "AB" count as different sensors.
        /// </summary>
        internal class ISensorInfo
        {
            private string name;
            public string Name
            {
                get
                {
                    return this.name;
                }
                set
                {
                    this.name = value;
                }
            }

            private string sn;
            public string SN
            {
                get
                {
                    return this.sn;
                }
                set
                {
                    this.sn = value;
                }
            }

            public override bool Equals(object obj)
            {
                ISensorInfo isearsorInfo = obj as ISensorInfo;
                if (obj == null || isearsorInfo == null)
                {
                    return false;
                }

                return this.Name.Equals(isearsorInfo.Name) && this.SN.Equals(isearsorInfo.SN);
            }
        }
        #endregion
    }
}
