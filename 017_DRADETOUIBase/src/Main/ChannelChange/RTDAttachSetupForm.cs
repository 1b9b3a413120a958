/*
 * Edits the sensor and wire count of two RTD channels and hands the result back through
 * RTDConfiguration1 and RTDConfiguration2. The constructor copies both incoming configurations
 * into new RTDParams objects and seeds the working fields Sensor1, Sensor2, sn1, sn2 and wire from
 * them. The tap handlers change only those working fields, using RTDSensorSelectForm dialogs.
 * OnOk_Click alone writes the working values back, and it closes the form with OK only when both
 * channels have a sensor.
 */
using System;

using SelreFen.SensorLib;
using SelreFen.SensorLib.Enums;
using SelreFen.Formulae.Temperature.TCS;
using DRADETO.Resources;
using DRADETO.Core;
using DRADETO.UI.Components;

namespace DRADETO.UI.Base.Main.ChannelChange
{
	public partial class RTDAttachSetupForm : DRADETO.Windows.Forms.ucForm
	{

        public RTDAttachSetupForm(DRADETO.Module.Electric.Parameters.RTDParams rConfiguration1, DRADETO.Module.Electric.Parameters.RTDParams rConfiguration2)
        {
            InitializeComponent();
            // Building fresh RTDParams objects means edits made here never touch the objects the
            // caller passed in; the caller reads the copies after OK.
            this.RTDConfiguration1 = new Module.Electric.Parameters.RTDParams(rConfiguration1.IsCHAGroup, rConfiguration1.Wire);
            this.RTDConfiguration1.Sensor = rConfiguration1.Sensor;
            this.RTDConfiguration1.SensorSN = rConfiguration1.SensorSN;
            this.RTDConfiguration2 = new Module.Electric.Parameters.RTDParams(rConfiguration2.IsCHAGroup, rConfiguration2.Wire);
            this.RTDConfiguration2.Sensor = rConfiguration2.Sensor;
            this.RTDConfiguration2.SensorSN = rConfiguration2.SensorSN;
            this.Sensor1 = RTDConfiguration1.Sensor;
            this.Sensor2 = RTDConfiguration2.Sensor;
            this.sn1 = RTDConfiguration1.SensorSN;
            this.sn2 = RTDConfiguration2.SensorSN;

            liRTDSensor1.TailText = GetSesnorTailText(Sensor1);
            liRTDSensor2.TailText = GetSesnorTailText(Sensor2);
            // Both channels share one wire count, taken from the first configuration.
            this.wire = RTDConfiguration1.Wire;
            this.liRTDSensor1.HeadImage = ImagesManager.Ch_CH1;
            this.liRTDSensor2.HeadImage = ImagesManager.Ch_CH2;
            // Subtracting 2 turns the wire value into an index into the options 2, 3 and 4.
            // lstWires_OnOptionsSelectedChanged adds 2 back, so the two conversions must stay in
            // step.
            this.liWires.SelectedIndex = (int)this.wire - 2;

            this.SuspendLayout();            
            // With DialogResult None the bottom button does not close the form by itself, which
            // lets OnOk_Click keep it open when a sensor is missing.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += new System.EventHandler(OnOk_Click);
            this.ResumeLayout(false);
        }

		#region Event Handlers

        /// <summary>
        /// Each channel is written back only if it has a sensor, and the shared wire count is
        /// applied to every channel that is written. The form closes with OK only when both sensors
        /// are set; otherwise an error sound plays and the dialog stays open.
        /// </summary>
        private void OnOk_Click(object sender, EventArgs e)
        {
            if (Sensor1 != null)
            {
                RTDConfiguration1.Sensor = Sensor1;
                RTDConfiguration1.Wire = this.wire;
                RTDConfiguration1.SensorSN = this.sn1;
            }
            if (Sensor2 != null)
            {
                RTDConfiguration2.Sensor = Sensor2;
                RTDConfiguration2.Wire = this.wire;
                RTDConfiguration2.SensorSN = this.sn2;
            }

            if (Sensor1 != null && Sensor2 != null)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                Sound.Error();
            }

        }

        private void lstWires_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            this.wire = (DRADETO.Module.Electric.Wires)(liWires.SelectedIndex + 2);
        }

        /// <summary>
        /// Replaces only the first channel's sensor. Cancelling the selector leaves the previous
        /// choice in place.
        /// </summary>
        private void liRTDSensor1_Click(object sender, EventArgs e)
        {
            using (var selectForm = new RTDSensorSelectForm(false))
            {
                if (selectForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Sensor1 = selectForm.Sensor;
                    liRTDSensor1.TailText = GetSesnorTailText(Sensor1);
                }
            }
        }

        /// <summary>
        /// Works like the first channel's handler, but the selector is created with true, and its
        /// SN is also kept in sn2 for OnOk_Click to store.
        /// </summary>
        private void liRTDSensor2_Click(object sender, EventArgs e)
        {
            using (var selectForm = new RTDSensorSelectForm(true))
            {
                if (selectForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Sensor2 = selectForm.Sensor;
                    this.sn2 = selectForm.SN;
                    liRTDSensor2.TailText = GetSesnorTailText(Sensor2);
                }
            }
        }

        /// <summary>
        /// Applies a single selection to both channels at once and refreshes both tail texts.
        /// </summary>
        private void btnAttach_Click(object sender, EventArgs e)
        {
            using (var selectForm = new RTDSensorSelectForm(false))
            {
                if (selectForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.Sensor1 = selectForm.Sensor;
                    this.Sensor2 = selectForm.Sensor;
                    liRTDSensor1.TailText = GetSesnorTailText(Sensor1);
                    liRTDSensor2.TailText = GetSesnorTailText(Sensor2);
                }
            }
        }
		#endregion
        /// <summary>
        /// Builds the text shown at the right of each sensor row, as formatted by SensorInfosMgr.
        /// </summary>
        private static string GetSesnorTailText(SelreFen.Formulae.Temperature.TemperatureSensor Sensor)
        {
            return Core.Module.SensorInfosMgr.GetSensorShowStr(Sensor);
        }
	}
}
