/*
 * Drives a step test from a one-second timer. The constructor builds a StepTestProcess from the
 * config, fixes which channels are recorded, sets the first target and starts the timer. Each tick
 * passes stability, the time and a reading row to the process. When the process reports a change,
 * the next target is set, or, once the test is finished, the result is built and offered for
 * saving. The step buttons move the process by hand and reuse the same StartStep path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Base.Application.StepTest;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.Conversion;

namespace DRADETO.Apps.StepTest
{
    /// <summary>
    /// Runs a step test on the controller and electrical displays: each set point is controlled to,
    /// held for the dwell once stable and recorded (set point, INT, CH1, CH2, REF as shown). The step
    /// buttons move to the previous or next step by hand. At the end the result is shown; saved, it
    /// is stored and the form closes with OK.
    /// </summary>
    public class RunningForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucControllerOperate ctrlOperate;
        private ucElectricityDisplay elecDisplay;
        private ucToolBar toolBar;
        private ucLabel lblState;
        private Timer timer;

        private readonly StepTestProcess process;
        /// <summary>
        /// Taken when the form is created and stored as the result's start time.
        /// </summary>
        private readonly DateTime startTime = DateTime.Now;
        /// <summary>
        /// These flags are read once, so every recorded row and the saved ConfigurationInfo
        /// describe the same set of columns for the whole run.
        /// </summary>
        private readonly bool chaVisible;
        private readonly bool chbVisible;
        private readonly bool refVisible;

        public RunningForm(AutoStepConfig config)
        {
            InitializeComponent();
            SuspendLayout();
            this.process = new StepTestProcess(config);
            // A channel counts only when the electricity module is enabled and the channel's item
            // is not None.
            this.chaVisible = Electricity.Enabled && Electricity.Entity.CHA.Item != ElectricalChannelItem.None;
            this.chbVisible = Electricity.Enabled && Electricity.Entity.CHB.Item != ElectricalChannelItem.None;
            this.refVisible = ExternalReferenceChannel.Entity.IsOnline;

            // With DialogResult.None, tapping Stop does not close the form by itself;
            // TopButton_Tapped closes it only after confirmation.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Image = ImagesManager.Stop;
            this.toolBar.TopButton.Tapped += TopButton_Tapped;
            // Saving goes through the result view in Finish, so the bottom button is not used
            // here.
            this.toolBar.BottomButton.Visible = false;

            // Puts the controller panel into auto-step mode; Stop switches it back.
            this.ctrlOperate.SetIfGettingIntoAutoStep(true);
            this.ctrlOperate.StepFunctionComponent.BtnLeftStep.Tapped += BtnLeftStep_Tapped;
            this.ctrlOperate.StepFunctionComponent.BtnRightStep.Tapped += BtnRightStep_Tapped;

            // The first target is set before the timer starts, so the first tick already runs
            // against a set point.
            StartStep();
            this.timer.Start();
            ResumeLayout(false);
        }

        /// <summary>
        /// Controls to the running step's set point and shows it.
        /// </summary>
        private void StartStep()
        {
            Controller.Entity.SetTargetValue(this.process.Target);
            this.ctrlOperate.StepFunctionComponent.SetNextTargetValue(this.process.Param.RepeatIndex,
                TextConverter.Format(this.process.Target, Controller.Entity.Decimals, false));
            ShowState();
        }

        private void ShowState()
        {
            // The minutes are truncated rather than wrapped. For example, 125 s left shows
            // "02:05", 75 minutes shows "75:00", and CurrentIndex 0 of 5 points shows "1/5".
            TimeSpan left = this.process.GetDwellRemaining(DateTime.Now);
            this.lblState.Text = string.Format("{0}/{1}\r\n{2:00}:{3:00}", this.process.Param.CurrentIndex + 1, this.process.Param.StepPoints.Length,
                (int)left.TotalMinutes, left.Seconds);
        }

        /// <summary>
        /// The readings of a recorded row: set point, controller, then the shown channels.
        /// </summary>
        private double[] GetReadings()
        {
            // Column order is target, controller PV, CHA, CHB, REF, with hidden channels skipped.
            // With only CHB and REF shown, a row is [target, PV, CHB, REF]. The target and REF are
            // rounded to the controller's decimals; each channel uses its own decimals.
            List<double> row = new List<double>();
            int decimals = Controller.Entity.Decimals;
            row.Add(Math.Round(this.process.Target, decimals));
            row.Add(Math.Round(Controller.Entity.PV, decimals));
            if (this.chaVisible)
            {
                row.Add(Math.Round(Electricity.Entity.CHA.PV, Electricity.Entity.CHA.Decimals));
            }
            if (this.chbVisible)
            {
                row.Add(Math.Round(Electricity.Entity.CHB.PV, Electricity.Entity.CHB.Decimals));
            }
            if (this.refVisible)
            {
                row.Add(Math.Round(ExternalReferenceChannel.Entity.PV, decimals));
            }
            return row.ToArray();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // A row is built on every tick. A true return is treated as leaving the step: either
            // the test finishes or the next target is started.
            if (this.process.Update(Controller.Entity.IsStabled, DateTime.Now, GetReadings()))
            {
                if (this.process.IsFinished)
                {
                    Finish();
                    return;
                }
                StartStep();
            }
            ShowState();
        }

        private void BtnLeftStep_Tapped(object sender, EventArgs e)
        {
            // Only the forward move checks for the end; a backward move always restarts a step.
            this.process.Move(-1);
            StartStep();
        }

        private void BtnRightStep_Tapped(object sender, EventArgs e)
        {
            this.process.Move(1);
            if (this.process.IsFinished)
            {
                Finish();
                return;
            }
            StartStep();
        }

        /// <summary>
        /// Shows the result; when the user saves it, it is stored and the form closes with OK.
        /// </summary>
        private void Finish()
        {
            Stop();
            // The id is the dash-free 32-hex GUID cut to its first 20 characters. Operator and
            // note start empty and are filled from the view.
            StepTestResult result = new StepTestResult(Guid.NewGuid().ToString("N").Substring(0, 20), string.Empty, string.Empty, this.startTime,
                new ConfigurationInfo(Controller.Entity.UnitName, this.refVisible, string.Empty,
                    this.chaVisible, this.chaVisible ? Electricity.Entity.CHA.UnitName : string.Empty,
                    this.chbVisible, this.chbVisible ? Electricity.Entity.CHB.UnitName : string.Empty),
                this.process.Data);
            using (ResultDataView view = new ResultDataView(result))
            {
                // Only OK stores the result. Any other close sets Cancel, which ends this modal
                // form without saving.
                if (view.ShowDialog() == DialogResult.OK)
                {
                    result.RecordOperator = view.RecordOperator;
                    result.RecordNote = view.RecordNote;
                    result.ConfigInfo.ExternalName = view.REFName;
                    StepTestDataManager.AddStepTestResult(result);
                    this.DialogResult = DialogResult.OK;
                    return;
                }
            }
            this.DialogResult = DialogResult.Cancel;
        }

        private void Stop()
        {
            // The timer is stopped first, so no tick can run once the test has ended.
            this.timer.Stop();
            this.ctrlOperate.SetIfGettingIntoAutoStep(false);
        }

        private void TopButton_Tapped(object sender, EventArgs e)
        {
            // Abandoning needs an OK confirmation; Cancel leaves the test running.
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgAskAbandon"), StringsManager.GetString("DRADETO_Apps_StepTest"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                Stop();
                this.DialogResult = DialogResult.Cancel;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stopping the timer here keeps ticks from reaching controls that are being
                // disposed.
                this.timer.Stop();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ctrlOperate = new ucControllerOperate();
            this.elecDisplay = new ucElectricityDisplay();
            this.toolBar = new ucToolBar();
            this.lblState = new ucLabel();
            this.timer = new Timer(this.components);
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrlOperate
            // 
            this.ctrlOperate.Location = new Point(0, 0);
            this.ctrlOperate.Name = "ctrlOperate";
            this.ctrlOperate.Size = new Size(540, 330);
            // 
            // elecDisplay
            // 
            this.elecDisplay.Location = new Point(0, 330);
            this.elecDisplay.Name = "elecDisplay";
            this.elecDisplay.Size = new Size(540, 150);
            // 
            // lblState
            // 
            this.lblState.Alignment = Alignment.MiddleCenter;
            this.lblState.Location = new Point(0, 180);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(100, 120);
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.lblState);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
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
            this.Controls.Add(this.elecDisplay);
            this.Controls.Add(this.ctrlOperate);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "RunningForm";
            this.Text = "RunningForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
