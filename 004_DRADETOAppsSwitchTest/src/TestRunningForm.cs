/*
 * Runs a switch test as a small state machine driven by a one-second timer. It starts in the
 * approaching state and sends the block to TempStart at the controller's top rate. Once the
 * reading is within ArrivalBand of the current target, a tick leaves approaching, advances
 * SwitchTestProcess to its next leg, or finishes. Switch events from both channels reach the
 * process only after approaching ends. Finishing detaches the events, returns the controller to
 * measuring and shows the save rows and button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// Runs a switch test: brings the block to the start temperature, then ramps it through the legs
    /// of SwitchTestProcess at the configured rate while the switch channels report their actions.
    /// When all legs are done the result can be named and saved; the form then closes with OK.
    /// </summary>
    public class TestRunningForm : ucForm
    {
        /// <summary>
        /// A leg ends when the block is this close to its target (controller unit).
        /// </summary>
        private const double ArrivalBand = 0.5;

        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liState;
        private ucListItem liPV;
        private ucListItem liCHA;
        private ucListItem liCHB;
        private ucListItem liName;
        private ucListItem liOperator;
        private ucListItem liNote;
        private Timer timer;

        private readonly SwitchTestConfig config;
        private readonly SwitchTestProcess process;
        private readonly DateTime startTime = DateTime.Now;
        /// <summary>
        /// Stays true until the block first reaches TempStart; switch actions arriving before then
        /// are ignored.
        /// </summary>
        private bool approaching = true;
        /// <summary>
        /// Kept so that Detach unsubscribes from the same channel objects the constructor
        /// subscribed to.
        /// </summary>
        private ElectricalChannel chA;
        private ElectricalChannel chB;

        public TestRunningForm(SwitchTestConfig config)
        {
            InitializeComponent();
            SuspendLayout();
            this.config = config;
            this.process = new SwitchTestProcess(config);
            this.titleBar.Title = StringsManager.GetString("DRADETO_Applications_SwitchTest");

            // Neither button closes the form by itself; the handlers set DialogResult when
            // appropriate.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += TopButton_Tapped;
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Image = ImagesManager.File_Save;
            this.toolBar.BottomButton.Tapped += BottomButton_Tapped;
            // Hidden until Finish, so a result cannot be saved before all legs are done.
            this.toolBar.BottomButton.Visible = false;
            // The default name is the start time as twelve digits, year through minute.
            this.liName.TailText = this.startTime.ToString("yyyyMMddHHmm");
            // Channel rows are shown only for switches enabled in the config.
            this.liCHA.Visible = config.ChaSwitchEnable;
            this.liCHB.Visible = config.ChbSwitchEnable;
            SetSaveRowsVisible(false);

            this.chA = Electricity.Entity.CHA;
            this.chB = Electricity.Entity.CHB;
            this.chA.OnSwitchStatusChanged += ChA_OnSwitchStatusChanged;
            this.chB.OnSwitchStatusChanged += ChB_OnSwitchStatusChanged;

            // The block goes to the start temperature first, at the highest rate, unrecorded.
            MoveTo(config.TempStart, Controller.Entity.MaxControlSpeed / 60d);
            ShowState();
            this.timer.Start();
            ResumeLayout(false);
        }

        /// <summary>
        /// Ramp rate in °C/s; above the controller's maximum the maximum is used.
        /// </summary>
        private double Rate
        {
            get
            {
                double max = Controller.Entity.MaxControlSpeed / 60d;
                // MaxControlSpeed is divided by 60 to match the per-second rate. For example, a
                // maximum of 30 gives 0.5; a configured 0.8 is capped to 0.5, while 0.2 is used as
                // is.
                return this.config.ControlSpeedCelsius > max ? max : this.config.ControlSpeedCelsius;
            }
        }

        private void MoveTo(double target, double rateCelsiusPerSecond)
        {
            // Every move passes the same zero and the controller's temperature unit; only the
            // target and the rate vary.
            Controller.Entity.SetAutoControlParam(ControlStatus.Control, target, 0, Controller.Entity.TemperatureUnit, rateCelsiusPerSecond);
        }

        private void ChA_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            if (!this.approaching)
            {
                // true marks a CHA action and false a CHB action; status and value are passed on
                // unchanged.
                this.process.AddAction(true, swAction.Status, swAction.Value);
            }
        }

        private void ChB_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            if (!this.approaching)
            {
                this.process.AddAction(false, swAction.Status, swAction.Value);
            }
        }

        /// <summary>
        /// Ends a leg when the block reaches its target and starts the next one; the up stroke's
        /// returns run at the highest rate. After the last leg it goes on showing the block's reading.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // While approaching, the target is TempStart; after that it is the current leg's
            // target.
            double target = this.approaching ? this.config.TempStart : this.process.LegTarget;
            // With ArrivalBand 0.5 and target 100, a PV of 99.6 ends the leg and 99.4 keeps
            // waiting. Once the process is finished, ticks only refresh the display.
            if (!this.process.IsFinished && Math.Abs(Controller.Entity.PV - target) <= ArrivalBand)
            {
                if (this.approaching)
                {
                    this.approaching = false;
                    // The first recorded leg starts at the configured rate, capped by Rate.
                    MoveTo(this.process.LegTarget, Rate);
                }
                else if (this.process.NextLeg())
                {
                    // Non-recording legs run at the controller's top rate.
                    MoveTo(this.process.LegTarget, this.process.IsRecordingLeg ? Rate : Controller.Entity.MaxControlSpeed / 60d);
                }
                else
                {
                    // NextLeg returning false means no legs remain.
                    Finish();
                }
            }
            ShowState();
        }

        private void Finish()
        {
            // The handlers are removed before the controller leaves control, so later switch
            // events are not added to the finished data.
            Detach();
            Controller.Entity.SetMeasure();
            this.toolBar.BottomButton.Visible = true;
            SetSaveRowsVisible(true);
        }

        private void Detach()
        {
            this.chA.OnSwitchStatusChanged -= ChA_OnSwitchStatusChanged;
            this.chB.OnSwitchStatusChanged -= ChB_OnSwitchStatusChanged;
        }

        private void SetSaveRowsVisible(bool visible)
        {
            this.liName.Visible = visible;
            this.liOperator.Visible = visible;
            this.liNote.Visible = visible;
        }

        private void ShowState()
        {
            int decimals = Controller.Entity.Decimals;
            if (this.process.IsFinished)
            {
                this.liState.TailText = StringsManager.GetString("DRADETO_Apps_Results");
            }
            else
            {
                double target = this.approaching ? this.config.TempStart : this.process.LegTarget;
                // While approaching, this shows "0/LegCount → TempStart"; on LegIndex 2 of 6 it
                // shows "3/6 → " followed by that leg's target.
                this.liState.TailText = string.Format("{0}/{1}  → {2}", this.approaching ? 0 : this.process.LegIndex + 1, this.process.LegCount, TextConverter.Format(target, decimals));
            }
            this.liState.TailAdditionalText = this.process.IsFinished ? string.Empty : this.config.UnitName;
            this.liPV.TailText = Controller.Entity.PVText;
            this.liPV.TailAdditionalText = this.config.UnitName;
            // Both channel rows are refreshed even when hidden.
            this.liCHA.TailText = PointsText(this.process.Data.ChaSwitchData, decimals);
            this.liCHB.TailText = PointsText(this.process.Data.ChbSwitchData, decimals);
        }

        private static string PointsText(System.Collections.Generic.List<SwitchPoint> points, int decimals)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            foreach (SwitchPoint p in points)
            {
                if (text.Length > 0)
                {
                    text.Append("  ");
                }
                // Each point is written as C for Close or O otherwise, followed by its value; a
                // null entry is written as "----". Entries are separated by two spaces.
                text.Append(p == null ? "----" : string.Format("{0}{1}", p.Status == SwitchStatus.Close ? "C" : "O", p.SwitchValue.Format(decimals)));
            }
            return text.ToString();
        }

        private void TopButton_Tapped(object sender, EventArgs e)
        {
            // After finishing, the top button closes without asking; the timer is then stopped in
            // Dispose.
            if (!this.process.IsFinished)
            {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgAskAbandon"),
                    StringsManager.GetString("DRADETO_Applications_SwitchTest"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                {
                    return;
                }
                // The timer, events and control are all stopped before cancelling, so the
                // controller is not left ramping after the form closes.
                this.timer.Stop();
                Detach();
                Controller.Entity.SetMeasure();
            }
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Stores the result under the given name, operator and note.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            SwitchInfo info = new SwitchInfo();
            // The dash-free 32-hex Guid is the key used later to load and delete this result.
            info.Guid = Guid.NewGuid().ToString("N");
            info.Name = this.liName.TailText;
            // A null operator or note is stored as an empty string.
            info.Operator = this.liOperator.TailText ?? string.Empty;
            info.Note = this.liNote.TailText ?? string.Empty;
            info.StartTime = this.startTime;
            info.TestConfig = this.config;
            info.TestData = this.process.Data;
            SwitchTestDataManager.AddSwitchInfo(info);
            this.DialogResult = DialogResult.OK;
        }

        private void liText_Click(object sender, EventArgs e)
        {
            ucListItem item = (ucListItem)sender;
            using (KeypadBox keypadBox = new KeypadBox())
            {
                // Each text is limited to 10 characters, the same limit ResultInfoEdit uses.
                keypadBox.MaxLength = 10;
                keypadBox.Title = item.HeadText;
                if (keypadBox.ShowDialog() == DialogResult.OK)
                {
                    item.TailText = keypadBox.PadText;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.timer.Stop();
                // Detaching here also covers a form closed without Finish or an abandon, so no
                // handler stays attached to the shared channel objects.
                Detach();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Unlike the step test form, NewRow here attaches no handler; only the name, operator and
        /// note rows get the keypad.
        /// </summary>
        private ucListItem NewRow(string name, string headText, string keyword, int top)
        {
            ucListItem item = new ucListItem();
            item.HeadText = headText;
            item.LocalizableHeadTextKeyword = keyword;
            item.Location = new Point(5, top);
            item.Name = name;
            item.Size = new Size(530, 55);
            return item;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.timer = new Timer(this.components);
            this.liState = NewRow("liState", "Target", "DRADETO_Controller_TargetTemperature", 60);
            this.liPV = NewRow("liPV", "Temperature", "DRADETO_Task_Temperature", 115);
            this.liCHA = NewRow("liCHA", "CH1", "", 170);
            this.liCHB = NewRow("liCHB", "CH2", "", 225);
            this.liName = NewRow("liName", "Name", "DRADETO_RecordCommonName", 280);
            this.liOperator = NewRow("liOperator", "Operator", "DRADETO_RecordCommonOperator", 335);
            this.liNote = NewRow("liNote", "Notes", "DRADETO_RecordCommonNotes", 390);
            this.liName.Tapped += new EventHandler(this.liText_Click);
            this.liOperator.Tapped += new EventHandler(this.liText_Click);
            this.liNote.Tapped += new EventHandler(this.liText_Click);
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
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            // 
            // TestRunningForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liNote);
            this.Controls.Add(this.liOperator);
            this.Controls.Add(this.liName);
            this.Controls.Add(this.liCHB);
            this.Controls.Add(this.liCHA);
            this.Controls.Add(this.liPV);
            this.Controls.Add(this.liState);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "TestRunningForm";
            this.Text = "TestRunningForm";
            this.ResumeLayout(false);
        }
    }
}
