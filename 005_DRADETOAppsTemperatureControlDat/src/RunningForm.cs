/*
 * Runs a timed temperature-control log. The constructor sets the controller's target and starts a
 * one-second timer. Each tick asks the process object whether a row is due and whether the phase
 * has changed. Rows go to the AutoDataLogger as CSV text whose columns match the header built in
 * the constructor, and each row's PV is also kept in a list for the chart. When the process
 * reaches Done, Finish stops the timer, closes the logger and draws the chart before asking for a
 * name, while the stop button abandons the run and deletes the partial log.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.Conversion;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    /// <summary>
    /// Runs a temperature control data log: brings the block to the start temperature, controls it to
    /// the end temperature and logs the set point, the block and the channels to a CSV file on the
    /// storage card, through the dwell and the fluctuation test. At the end a chart image is drawn,
    /// and the run, named in the save form, is stored; the form then closes with OK.
    /// </summary>
    public class RunningForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucTemControlWaiting waiting;
        private ucLogButton btnPV;
        private ucLogButton btnCH1;
        private ucLogButton btnCH2;
        private ucLabel lblState;
        private Timer timer;

        /// <summary>
        /// Decides phases, when a row is due and the time left; the form only reacts when Update
        /// reports a phase change.
        /// </summary>
        private readonly TemControlLoggingProcess process;
        /// <summary>
        /// Captured once, so the log file name, the process start and the save form's default name
        /// all come from the same instant.
        /// </summary>
        private readonly DateTime startTime = DateTime.Now;
        /// <summary>
        /// Held in the controller's unit: the current PV when the profile asks for it, else the
        /// profile's Celsius value converted.
        /// </summary>
        private readonly double startTem;
        private readonly double endTem;
        /// <summary>
        /// Fixed for the whole run, so the header and every row keep the same column count.
        /// </summary>
        private readonly bool ch1Enable;
        private readonly bool ch2Enable;
        /// <summary>
        /// Block PV of each logged row, in order; this is the chart's only data.
        /// </summary>
        private readonly List<double> pvs = new List<double>();
        /// <summary>
        /// Set to null by Finish and by an abandon, which Dispose checks before disposing it again.
        /// </summary>
        private AutoDataLogger logger;

        public RunningForm(TemControlDataLoggingProfile profile)
        {
            InitializeComponent();
            SuspendLayout();
            this.titleBar.Title = StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging");
            // With None, tapping Stop does not close the form by itself; TopButton_Tapped asks
            // first and sets DialogResult only on OK.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Image = ImagesManager.Stop;
            this.toolBar.TopButton.Tapped += TopButton_Tapped;
            this.toolBar.BottomButton.Visible = false;

            this.process = new TemControlLoggingProcess(profile.IsStartTemUseCurrentValue, profile.Interval, profile.DwellTime,
                profile.IsFluctuationEnable, profile.FuctuationTime, this.startTime);
            this.startTem = profile.IsStartTemUseCurrentValue ? Controller.Entity.PV : Controller.Entity.TemperatureUnit.ConvertFromCelsius(profile.StartTem);
            this.endTem = Controller.Entity.TemperatureUnit.ConvertFromCelsius(profile.EndTem);
            // A channel counts only when the electrical module is enabled and the channel has an
            // item; otherwise its button and its CSV column are left out.
            this.ch1Enable = Electricity.Enabled && Electricity.Entity.CHA.Item != ElectricalChannelItem.None;
            this.ch2Enable = Electricity.Enabled && Electricity.Entity.CHB.Item != ElectricalChannelItem.None;
            this.btnPV.Channel = Controller.Entity;
            this.btnCH1.Channel = Electricity.Entity.CHA;
            this.btnCH2.Channel = Electricity.Entity.CHB;
            this.btnCH1.Visible = this.ch1Enable;
            this.btnCH2.Visible = this.ch2Enable;

            // The log is named by the start time as 14 invariant-culture digits, year first.
            this.logger = new AutoDataLogger(this.startTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            // The controller unit fills both the SV and PV headings through {0}, and CH columns
            // are added only for enabled channels; with only CH1 enabled the header has four
            // columns, matching each row written in timer_Tick.
            this.logger.Add(string.Format("Time,SV({0}),PV({0}){1}{2}\r\n", Controller.Entity.UnitName,
                this.ch1Enable ? string.Format(",CH1({0})", Electricity.Entity.CHA.UnitName) : string.Empty,
                this.ch2Enable ? string.Format(",CH2({0})", Electricity.Entity.CHB.UnitName) : string.Empty));

            // The waiting display first shows the move from the current PV; StartRamp later moves
            // its start to startTem.
            this.waiting.SetStartTemperature(Controller.Entity.PV);
            // Only a first phase of ToStart drives the block to startTem first; any other first
            // phase goes straight to the ramp toward endTem.
            if (this.process.CurrentPhase == TemControlLoggingProcess.Phase.ToStart)
            {
                Controller.Entity.SetTargetValue(this.startTem);
                this.waiting.SetTargetTemperature(this.startTem);
            }
            else
            {
                StartRamp();
            }
            // Fills the display now rather than a full timer interval later.
            ShowValues();
            this.timer.Start();
            ResumeLayout(false);
        }

        /// <summary>
        /// Targets endTem and shows the ramp from startTem to endTem; called from the constructor
        /// or when Update moves the process into Ramp.
        /// </summary>
        private void StartRamp()
        {
            Controller.Entity.SetTargetValue(this.endTem);
            this.waiting.SetStartTemperature(this.startTem);
            this.waiting.SetTargetTemperature(this.endTem);
        }

        private void ShowValues()
        {
            this.btnPV.ValueText = Controller.Entity.PVText;
            if (this.ch1Enable)
            {
                this.btnCH1.ValueText = Electricity.Entity.CHA.PVText;
            }
            if (this.ch2Enable)
            {
                this.btnCH2.ValueText = Electricity.Entity.CHB.PVText;
            }
            this.waiting.SetCurrentTemperature(Controller.Entity.PV);
            TimeSpan left = this.process.GetRemaining(DateTime.Now);
            // Minutes are the whole total, so 75 minutes 5 seconds shows as 75:05 and does not
            // wrap at the hour; the phase shows by its enum name.
            this.lblState.Text = string.Format("{0}  {1:00}:{2:00}", this.process.CurrentPhase, (int)left.TotalMinutes, left.Seconds);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            // A row is written only on ticks the process marks as due, so the spacing of rows
            // follows the profile's interval, not the one-second timer.
            if (this.process.IsLogDue(now))
            {
                // SV and PV share the controller's decimals; each channel uses its own.
                int decimals = Controller.Entity.Decimals;
                this.pvs.Add(Controller.Entity.PV);
                // Columns follow the header order: time, SV, PV, then CH1 and CH2 only when
                // enabled.
                this.logger.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}{3}{4}\r\n",
                    now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    TextConverter.Format(Controller.Entity.TargetValue, decimals), TextConverter.Format(Controller.Entity.PV, decimals),
                    this.ch1Enable ? "," + TextConverter.Format(Electricity.Entity.CHA.PV, Electricity.Entity.CHA.Decimals) : string.Empty,
                    this.ch2Enable ? "," + TextConverter.Format(Electricity.Entity.CHB.PV, Electricity.Entity.CHB.Decimals) : string.Empty));
            }
            // Update gets the controller's stable flag and returns true when it reports a change
            // of phase; on Done the method returns at once, so the display is not refreshed after
            // Finish.
            if (this.process.Update(now, Controller.Entity.IsStabled))
            {
                if (this.process.CurrentPhase == TemControlLoggingProcess.Phase.Ramp)
                {
                    StartRamp();
                }
                else if (this.process.CurrentPhase == TemControlLoggingProcess.Phase.Done)
                {
                    Finish();
                    return;
                }
            }
            ShowValues();
        }

        /// <summary>
        /// Writes the log and its chart; the run is stored when the user saves it, else its files go.
        /// GDI+ saves and loads the chart by its path as it is, so both files are kept under the log's
        /// full path on this machine.
        /// </summary>
        private void Finish()
        {
            this.timer.Stop();
            Controller.Entity.SetMeasure();
            // Flushed first and the path read before Dispose, while the logger is still usable, so
            // the stored path names a file holding every row.
            this.logger.Flush();
            string dataFile = Path.GetFullPath(this.logger.DataFileFullPath);
            this.logger.Dispose();
            this.logger = null;
            // The chart sits beside the log under the same name with a .png extension.
            string imageFile = Path.ChangeExtension(dataFile, ".png");
            SaveChart(imageFile);

            // The default data name is the start time as MMddHHmmss; operator and note start
            // empty.
            using (SaveForm form = new SaveForm(this.startTime.ToString("MMddHHmmss", CultureInfo.InvariantCulture), string.Empty, string.Empty))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The record's ID is the first 20 of the 32 hex digits of a new GUID.
                    TemControlDataManager.AddTestInfo(new TemControlDataLoggingInfo(Guid.NewGuid().ToString("N").Substring(0, 20),
                        form.DataName, form.Operator, form.DataNote, this.startTime, dataFile, imageFile));
                    this.DialogResult = DialogResult.OK;
                    return;
                }
            }
            // Reached only when the save form is not confirmed: both files are removed and the
            // form closes with Cancel.
            File.Delete(dataFile);
            File.Delete(imageFile);
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Draws the logged block temperatures as a curve between their lowest and highest value.
        /// </summary>
        private void SaveChart(string file)
        {
            // In the 520×300 image the plot area leaves 40 px on the left for the min and max
            // labels.
            using (Bitmap bitmap = new Bitmap(520, 300))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen axis = new Pen(Color.Gray))
            using (Pen curve = new Pen(Color.Red, 2))
            {
                g.Clear(Color.Black);
                Rectangle area = new Rectangle(40, 10, 470, 260);
                g.DrawRectangle(axis, area);
                // With fewer than two points there is no line to draw, so only the frame is saved.
                if (this.pvs.Count > 1)
                {
                    double min = double.MaxValue, max = double.MinValue;
                    foreach (double pv in this.pvs)
                    {
                        min = Math.Min(min, pv);
                        max = Math.Max(max, pv);
                    }
                    // When every PV is equal the span would be zero; using 1 instead draws the
                    // flat curve along the bottom edge.
                    double span = max - min > 0 ? max - min : 1;
                    PointF[] points = new PointF[this.pvs.Count];
                    for (int i = 0; i < this.pvs.Count; i++)
                    {
                        // x spreads the points evenly across the width and y puts min at the
                        // bottom and max at the top; 3 points give x = 40, 275, 510, and with min
                        // 20 and max 30 a PV of 25 gives y = 270 - 260 × 0.5 = 140.
                        points[i] = new PointF(area.Left + area.Width * i / (float)(this.pvs.Count - 1),
                            (float)(area.Bottom - area.Height * (this.pvs[i] - min) / span));
                    }
                    g.DrawLines(curve, points);
                    using (Font font = new Font("Arial", 8f))
                    {
                        // Max is labelled at the top of the frame and min 12 px above its bottom,
                        // both rounded to one decimal.
                        g.DrawString(TextConverter.Format(max, 1), font, Brushes.White, 2, area.Top);
                        g.DrawString(TextConverter.Format(min, 1), font, Brushes.White, 2, area.Bottom - 12);
                    }
                }
                bitmap.Save(file, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Only on OK does the run stop: the controller returns to measuring, the logger is closed
        /// and its file deleted, nothing is stored, and the form closes with Cancel.
        /// </summary>
        private void TopButton_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgAskAbandon"),
                StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                this.timer.Stop();
                Controller.Entity.SetMeasure();
                string dataFile = this.logger.DataFileFullPath;
                this.logger.Dispose();
                this.logger = null;
                File.Delete(dataFile);
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Also stops the timer and disposes a logger that is still open when the form goes away
        /// without Finish or an abandon.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.timer.Stop();
                if (this.logger != null)
                {
                    this.logger.Dispose();
                    this.logger = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared layout for the three 160×100 value tiles.
        /// </summary>
        private ucLogButton NewLogButton(string name, string title, Point location)
        {
            ucLogButton button = new ucLogButton();
            button.Name = name;
            button.Title = title;
            button.Location = location;
            button.Size = new Size(160, 100);
            button.ValueTextColor = ThemesManager.Theme.HighlightTextClr;
            return button;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.waiting = new ucTemControlWaiting();
            this.btnPV = NewLogButton("btnPV", "PV", new Point(190, 70));
            this.btnCH1 = NewLogButton("btnCH1", "CH1", new Point(360, 70));
            this.btnCH2 = NewLogButton("btnCH2", "CH2", new Point(360, 180));
            this.lblState = new ucLabel();
            this.timer = new Timer(this.components);
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // waiting
            // 
            this.waiting.Location = new Point(10, 70);
            this.waiting.Name = "waiting";
            this.waiting.Size = new Size(170, 200);
            // 
            // lblState
            // 
            this.lblState.Alignment = Alignment.MiddleCenter;
            this.lblState.Location = new Point(190, 300);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(330, 60);
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            // 
            // RunningForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.btnCH2);
            this.Controls.Add(this.btnCH1);
            this.Controls.Add(this.btnPV);
            this.Controls.Add(this.waiting);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "RunningForm";
            this.Text = "RunningForm";
            this.ResumeLayout(false);
        }
    }
}
