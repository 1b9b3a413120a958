/*
 * Lets the user review and edit temperature calibration setpoints and hands them back sorted
 * through the Setpoints property. The role and calibration data type given to the constructor
 * decide where the starting points come from and how few points the editor accepts; the maximum is
 * always seven. Setpoints are held in Celsius and shown in the controller's temperature unit. Each
 * edit therefore converts them to the display unit, passes them through SetpointListEditForm, and
 * converts them back. The next-step button sets DialogResult to OK, after which the caller reads
 * Setpoints.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using static DRADETO.Module.Controller.LiveData;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.Core;
using SelreFen.Conversion;
using SelreFen.Application.Core;
using DRADETO.Core.Settings;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class TempCalSetpointsCheckForm : ucForm
    {

        /// <summary>
        /// Upper bound handed to the editor as maxPointCount.
        /// </summary>
        private const int MAX_CAL_COUNT = 7;
        private System.ComponentModel.IContainer components = null;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel panel;
        private ucToolButton btnEdit;

        ucTable table = null;
        TableCell[] setpointCells = null;
        CalibrationRole role = CalibrationRole.User;
        private DRADETO.Core.ControllerCalibration.DataType _calDataType = DRADETO.Core.ControllerCalibration.DataType.PV;
        float[] setpoints = new float[7];
        /// <summary>
        /// Lower bound for the editor; InitializeSetpoints replaces this starting value.
        /// </summary>
        int minPointCount = 3;
        readonly int maxPointCount = MAX_CAL_COUNT;

        TemperatureUnit sysUnit = TemperatureUnit.C;

        public TempCalSetpointsCheckForm(CalibrationRole role, DRADETO.Core.ControllerCalibration.DataType calDataType)
        {
            InitializeComponent();
            this.role = role;
            _calDataType = calDataType;
            this.table = new ucTable();
            this.table.Location = new System.Drawing.Point(200,5);
            this.table.Parent = this.panel;
            this.btnEdit.Image = DRADETO.Resources.ImagesManager.Edit;

            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Image = global::DRADETO.Resources.ImagesManager.AutoStep_NextStep;
            this.toolBar.BottomButton.Tapped += OnOk_Click;

            sysUnit = Controller.Entity.TemperatureUnit;

            InitializeSetpoints(role, calDataType);
            InitializeTable();
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        
        /// <summary>
        /// Returns a sorted copy, so callers get ascending points without changing the form's own
        /// array.
        /// </summary>
        public float[] Setpoints
        {
            get
            {
                List<float> list = new List<float>();
                list.AddRange(setpoints);
                list.Sort();
                return list.ToArray();
            }

        }
        /// <summary>
        /// Setting DialogResult to OK is the signal for the caller to read Setpoints.
        /// </summary>
        void OnOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeSetpoints(CalibrationRole role, DRADETO.Core.ControllerCalibration.DataType calDataType)
        {
            // Non-user roles calibrating Field data use the field calibration points and must keep
            // all of them. Because minPointCount equals their count, points can be changed but not
            // removed.
            if (role != CalibrationRole.User && calDataType == DRADETO.Core.ControllerCalibration.DataType.Field)
            {
                setpoints = Controller.Entity.GetBaseTempFieldCalpoints();
                minPointCount = setpoints.Length;
            }
            else
            {
                setpoints = Controller.Entity.GetPVCorrectionBaseSetpoints();
                // Field and ReadBack data must keep every base point; other data types may drop to
                // three points.
                if (calDataType == DRADETO.Core.ControllerCalibration.DataType.Field || calDataType == DRADETO.Core.ControllerCalibration.DataType.ReadBack)
                    minPointCount = setpoints.Length;
                else
                    minPointCount = 3;
            }
        }

        private void InitializeTable()
        {
            int count = setpoints.Length;
            setpointCells = new TableCell[count];

            table.Clear();
            table.RowFont = new Font("Lucida Sans Unicode", 14f, FontStyle.Regular);

            // The height includes one extra row for the header at 51 pixels per row, so 5
            // setpoints give 306 pixels.
            table.Size = new Size(150, 51 * (count + 1));

            table.AddColumn("setpoint", 150);
            // The column header is hidden; the first added row serves as the header, with the
            // label and unit name on two lines.
            table.ColumnHeadHeight = 0;
            table.ColumnHeadAlwaysVisible = false;
            table.AddRow(50, string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Calibration_CalPoint"), sysUnit.Name));
            for (int i = 0; i < count; i++)
            {
                table.AddRow(50, TextConverter.Format(sysUnit.ConvertFromCelsius(setpoints[i]), Controller.Entity.Decimals, false));
            }
            for (int i = 0; i < count; i++)
            {
                // The index is offset by one to skip the header row, so setpointCells[i] matches
                // setpoints[i].
                setpointCells[i] = table[i + 1][0];
            }

        }

        private void btnEdit_Tapped(object sender, EventArgs e)
        {
            List<float> p = GetCurrentUnitPoints(sysUnit, setpoints);
            CheckSetpointDataHandler checkHandler = null;
            // The spacing check runs only for the user role; other roles pass a null handler.
            if (role == CalibrationRole.User)
                checkHandler = new CheckSetpointDataHandler(CheckSetpoints);

            // The editor works in display units, bounded by the controller's LRV and URV and by
            // the minimum and maximum point counts.
            using (SetpointListEditForm form = new SetpointListEditForm((float)Controller.Entity.LRV, (float)Controller.Entity.URV, Controller.Entity.Decimals, p, minPointCount, maxPointCount, checkHandler))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Editor output is converted back to Celsius and sorted before it replaces the
                    // stored points. Cancel leaves the points untouched.
                    List<float> points = GetCelsiusUnitPoints(sysUnit, form.Points);
                    points.Sort();
                    setpoints = points.ToArray();
                    InitializeTable();
                }
            }
        }

        static List<float> GetCurrentUnitPoints(TemperatureUnit sysUnit, float[] p)
        {
            List<float> list = new List<float>();
            for (int i = 0; i < p.Length; i++)
            {
                list.Add(sysUnit.ConvertFromCelsius(p[i]));
            }
            return list;
        }
        static List<float> GetCelsiusUnitPoints(TemperatureUnit sysUnit, float[] p)
        {
            List<float> list = new List<float>();
            for (int i = 0; i < p.Length; i++)
            {
                list.Add(sysUnit.ConvertToCelsius(p[i]));
            }
            return list;
        }

        /// <summary>
        /// Rejects any two neighbouring points that are closer than 10% of the span. For example,
        /// lrv 0 and urv 400 give a minimum gap of 40; the points 100, 130 and 300 fail on 100 to
        /// 130 (a gap of 30). That plays the error sound, shows a message formatted with the
        /// controller's LRV, URV and unit, and returns false. A single point or an empty array
        /// passes.
        /// </summary>
        static bool CheckSetpoints(float[] points, float lrv, float urv)
        {
            float error = (Math.Abs(urv - lrv) * 0.10f);
            List<float> list = points.ToList();
            list.Sort();
            for (int i = 0; i < list.Count - 1; i++)
            {
                if (Math.Abs(list[i + 1] - list[i]) < error)
                {
                    Sound.Error(); 
                    IMessageBox.Show(string.Format(StringsManager.GetString("DRADETO_Calibration_MsgTempSetpintsRequire"),
                        TextConverter.Format(Controller.Entity.LRV, Controller.Entity.Decimals, false),
                        TextConverter.Format(Controller.Entity.URV, Controller.Entity.Decimals, false),
                        Controller.Entity.TemperatureUnit.Name),
                        StringsManager.GetString("DRADETO_Calibration_CalPoint"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: the title bar shows the home button, the tool bar at x 540 holds the edit
        /// button, and a 540 by 425 scrollable panel receives the table at x 200.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.btnEdit = new ucToolButton();
            this.panel = new ucPanel();
            this.toolBar.SuspendLayout();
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
            this.toolBar.Controls.Add(this.btnEdit);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnEdit
            // 
            this.btnEdit.Font = new System.Drawing.Font("SimSun", 9f, FontStyle.Regular);
            this.btnEdit.IsDownBorder = true;
            this.btnEdit.Location = new System.Drawing.Point(8, 80);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(80, 80);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.TransParent = false;
            this.btnEdit.Tapped += new System.EventHandler(this.btnEdit_Tapped);
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // TempCalSetpointsCheckForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TempCalSetpointsCheckForm";
            this.Text = "TempCalSetpointsCheckForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
