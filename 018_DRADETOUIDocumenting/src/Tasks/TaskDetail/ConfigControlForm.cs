/*
 * Form for editing four temperature control settings: the reference channel, stability tolerance,
 * stabilization time and set-point tolerance. The constructor copies the caller's values into
 * properties and shows them in list items. Tapping an item opens a NumericBox bounded by limits
 * from Controller.Entity, converted into the instrument unit. On OK, the entered value is written
 * back to its property and the item's tail text is refreshed. Callers read the edited values from
 * the public properties; the form itself does not store them anywhere else. Stabilization time is
 * held in seconds but shown and edited in whole minutes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public class ConfigControlForm : DRADETO.Windows.Forms.ucForm
    {

        /// <summary>
        /// 控温参考通道-控温spec
        /// </summary>
        private byte _controlRef;

        /// <summary>
        /// 稳定度-控温spec
        /// </summary>
        private double _stableTolerance;

        /// <summary>
        /// 稳定维持时间-控温spec
        /// </summary>
        private int _stableDwellTime;

        /// <summary>
        /// 目标允差-控温spec
        /// </summary>
        private double _targetTolerance;

        /// <summary>
        /// 仪表单位
        /// </summary>
        private TemperatureUnit _instrumentUnit;

        ucTitleBar titleBar;
        ucToolBar toolBar;
        DRADETO.Windows.Forms.ucListOptionsItem liControl;
        DRADETO.Windows.Forms.ucListItem liTargetTolerance;
        DRADETO.Windows.Forms.ucListItem liStabilizationTime;
        DRADETO.Windows.Forms.ucListItem liStabilityTolerance;

        /// <summary>
        /// 控温spec
        /// </summary>
        public byte ControlRef
        {
            get
            {
                return _controlRef;
            }
            set
            {
                _controlRef = value;
            }
        }

        /// <summary>
        /// 稳定度spec
        /// </summary>
        public double StableTolerance
        {
            get
            {
                return _stableTolerance;
            }
            set
            {
                _stableTolerance = value;
            }
        }

        /// <summary>
        /// 稳定持续时间spec
        /// </summary>
        public int StableDwellTime
        {
            get
            {
                return _stableDwellTime;
            }
            set
            {
                _stableDwellTime = value;
            }
        }

        /// <summary>
        /// 目标允差spec
        /// </summary>
        public double TargetTolerance
        {
            get
            {
                return _targetTolerance;
            }
            set
            {
                _targetTolerance = value;
            }
        }

        public ConfigControlForm(byte controlRef, double stability, int stableTime, double offset, TemperatureUnit instrumentUnit)
        {
            InitializeComponent();
            SuspendLayout();
            _instrumentUnit = instrumentUnit;

            this.StableTolerance = stability;
            this.StableDwellTime = stableTime;
            this.TargetTolerance = offset;
            this.ControlRef = controlRef;

            // Option indexes follow OptionsTexts: 0 INT, 1 EXT, 2 TopEXT. With two options the
            // TopEXT entry is not offered.
            liControl.OptionCount = DRADETOHost.TopExtEnable ? 3 : 2;
            liControl.SelectedIndex = ControlRef;

            // Rounded to the controller's decimal count here, while an edit in
            // liStabilityTolerance_Tapped redraws the text with 3 decimals.
            liStabilityTolerance.TailText = String.Format("±{0}", Math.Round(StableTolerance, Controller.Entity.Decimals));
            liStabilityTolerance.TailAdditionalText = _instrumentUnit.Name;

            // Seconds become whole minutes by integer division, so 90 shows as "1" and 300 as "5".
            liStabilizationTime.TailText = (StableDwellTime / 60).ToString();
            liStabilizationTime.TailAdditionalText = "min";	//分钟

            liTargetTolerance.TailText = SelreFen.Conversion.TextConverter.Format(TargetTolerance, Controller.Entity.Decimals, false);
            liTargetTolerance.TailAdditionalText = _instrumentUnit.Name;
            ResumeLayout(false);
        }

        private void liControl_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // The selected index is stored as the reference code, using the same numbering as
            // OptionsTexts.
            ControlRef = (byte)liControl.SelectedIndex;
        }
        //稳定度设置
        private void liStabilityTolerance_Tapped(object sender, EventArgs e)
        {
			using (var box = new DRADETO.UI.Components.NumericBox())
			{
				// Rounded to 3 decimals to match Decimals = 3 on the box.
				box.Value = (float)Math.Round(this.StableTolerance, 3);
				box.Decimals = 3;
				box.Title = liStabilityTolerance.HeadText;
				// The controller's limits are in Celsius. They pass through ConvertDiffFromCelsius
				// and are rounded to 3 decimals so the bounds match the unit shown in the message.
				box.HighLimit = Math.Round((float)TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.StabilityUpperLimit, _instrumentUnit), 3);
				box.LowLimit = Math.Round((float)TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.StabilityLowerLimit, _instrumentUnit), 3);

				box.Message = String.Format("({0}~{1}){2}",
					SelreFen.Conversion.TextConverter.Format(box.LowLimit, 3),
					SelreFen.Conversion.TextConverter.Format(box.HighLimit, 3),
					_instrumentUnit);

				if (DialogResult.OK == box.ShowDialog())
				{

					// 稳定度数值已经标准化，直接赋值
					this.StableTolerance = box.Value;
					// Only a warning: the value below WarningLimit has already been stored and is
					// kept.
					if (this.StableTolerance < Controller.Entity.WarningLimit)
						IMessageBox.Show(StringsManager.GetString("DRADETO_ValueBelowWarningTip"), StringsManager.GetString("DRADETO_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    liStabilityTolerance.TailText =string.Format("±{0}",Math.Round(box.Value,3));
				}
			}
        }

        //稳定维持时间
        private void liStabilizationTime_Tapped(object sender, EventArgs e)
        {
            using (NumericBox box = new NumericBox())
            {
                box.Style = DRADETO.Windows.Forms.TextStyle.Digital;
                // The box edits minutes, so 300 seconds opens as 5.
                box.Value = StableDwellTime / 60;
                box.Decimals = 0;
                box.Title = liStabilizationTime.HeadText;
                // The 1 to 60 minute range corresponds to 60 to 3600 seconds once the value is
                // stored.
                box.LowLimit = 1;
                box.HighLimit = 60;
                box.Message = String.Format("({0}~{1}){2}",
                    SelreFen.Conversion.TextConverter.Format(box.LowLimit, 3),
                    SelreFen.Conversion.TextConverter.Format(box.HighLimit, 3),
                    liStabilizationTime.TailAdditionalText);
                box.Style = DRADETO.Windows.Forms.TextStyle.Digital;

                if (DialogResult.OK == box.ShowDialog())
                {
                    // The value is truncated to an int before the multiply, so 5 minutes is stored
                    // as 300 seconds.
                    StableDwellTime = ((int)box.ValueF) * 60;
                    liStabilizationTime.TailText = (StableDwellTime / 60).ToString();
                }
            }
        }
        //目标允差设置
        private void liTargetTolerance_Tapped(object sender, EventArgs e)
        {
			using (var box = new DRADETO.UI.Components.NumericBox())
			{
				box.Value =(float) Math.Round(TargetTolerance, 3);
				box.Decimals = Controller.Entity.Decimals;
				box.Title = liTargetTolerance.HeadText;
				// Same conversion as the stability limits, but the box shows the controller's
				// decimal count instead of a fixed 3.
				box.LowLimit = Math.Round((float)TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.TargetToleranceLowerLimit, _instrumentUnit), 3);
				box.HighLimit = Math.Round((float)TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.TargetToleranceUpperLimit, _instrumentUnit), 3);
				box.Message = String.Format("({0}~{1}){2}",
					SelreFen.Conversion.TextConverter.Format(box.LowLimit, 3),
					SelreFen.Conversion.TextConverter.Format(box.HighLimit, 3),
					_instrumentUnit);

				if (DialogResult.OK == box.ShowDialog())
				{
					// Like stability, the value below WarningLimit is accepted and only triggers
					// the warning on the next line.
					this.TargetTolerance = box.Value;
					if (this.TargetTolerance < Controller.Entity.WarningLimit)
						IMessageBox.Show(StringsManager.GetString("DRADETO_ValueBelowWarningTip"), StringsManager.GetString("DRADETO_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// Formatted the same way as in the constructor, so the tail text looks the
					// same whether it was set initially or after an edit.
					liTargetTolerance.TailText = SelreFen.Conversion.TextConverter.Format(this.TargetTolerance, Controller.Entity.Decimals, false);
				}
			}
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// The four items are stacked 55 pixels apart at y = 60, 115, 170 and 225, under the title
        /// bar, with the tool bar at x = 540.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liControl = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liTargetTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.liStabilizationTime = new DRADETO.Windows.Forms.ucListItem();
            this.liStabilityTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_ControlSettings";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Control Settings";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liControl
            // 
            this.liControl.Border = true;
            this.liControl.HeadText = "Select Reference";
            this.liControl.LocalizableHeadTextKeyword = "DRADETO_Controller_SensorSelect";
            this.liControl.LocalizeableOptionsTextKeywords = null;
            this.liControl.Location = new System.Drawing.Point(5, 60);
            this.liControl.Name = "liControl";
            this.liControl.OnOptionsSelectedChanged += liControl_OnOptionsSelectedChanged;
            this.liControl.OptionsTexts = new string[] {
        "INT",
        "EXT",
        "TopEXT"};
            this.liControl.Size = new System.Drawing.Size(530, 55);
            this.liControl.TabIndex = 2;
            // 
            // liTargetTolerance
            // 
            this.liTargetTolerance.HeadText = "Set Point Tolerance";
            this.liTargetTolerance.LocalizableHeadTextKeyword = "DRADETO_Controller_TargetTolerance";
            this.liTargetTolerance.Location = new System.Drawing.Point(5, 225);
            this.liTargetTolerance.Name = "liTargetTolerance";
            this.liTargetTolerance.Size = new System.Drawing.Size(530, 55);
            this.liTargetTolerance.TabIndex = 4;
            this.liTargetTolerance.Tapped += new System.EventHandler(this.liTargetTolerance_Tapped);
            // 
            // liStabilizationTime
            // 
            this.liStabilizationTime.HeadText = "Stabilization Time";
            this.liStabilizationTime.LocalizableHeadTextKeyword = "DRADETO_Controller_StabilizationTime";
            this.liStabilizationTime.Location = new System.Drawing.Point(5, 170);
            this.liStabilizationTime.Name = "liStabilizationTime";
            this.liStabilizationTime.Size = new System.Drawing.Size(530, 55);
            this.liStabilizationTime.TabIndex = 5;
            this.liStabilizationTime.Tapped += new System.EventHandler(this.liStabilizationTime_Tapped);
            // 
            // liStabilityTolerance
            // 
            this.liStabilityTolerance.HeadText = "Stability Tolerance";
            this.liStabilityTolerance.LocalizableHeadTextKeyword = "DRADETO_Controller_StabilityTolerance";
            this.liStabilityTolerance.Location = new System.Drawing.Point(5, 115);
            this.liStabilityTolerance.Name = "liStabilityTolerance";
            this.liStabilityTolerance.Size = new System.Drawing.Size(530, 55);
            this.liStabilityTolerance.TabIndex = 3;
            this.liStabilityTolerance.Tapped += new System.EventHandler(this.liStabilityTolerance_Tapped);
            // 
            // ConfigControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liTargetTolerance);
            this.Controls.Add(this.liStabilizationTime);
            this.Controls.Add(this.liStabilityTolerance);
            this.Controls.Add(this.liControl);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ConfigControlForm";
            this.Text = "ConfigControlForm";
            this.ResumeLayout(false);
        }
    }
}
