/*
 * Runs one cold-junction calibration for channel A or B. The form listens to live measurements and
 * shows the thermocouple temperature, the CJC temperature and the raw electrical reading, and the
 * user types in a standard temperature. On save, the gap between the standard and the measured
 * temperature becomes a new Pt100 R0 for the CJC resistor, computed by GetNewR0. That R0 is
 * written to the device through SetCJCRTDR0, using the code from GetCjcChannelCode. Restore reads
 * the factory R0 values back and writes them the same way, and both paths reinitialize the CJC
 * channels on success.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Comm;
using SelreFen.Conversion;
using SelreFen.OS;

using DRADETO.Core;
using DRADETO.Module.Electric.Enums;
using DRADETO.Resources;
using Settings = DRADETO.Core.Settings;
namespace DRADETO.UI.Setup.Service.ElectricalCalibration
{
    public partial class ElecCalCjcProcessForm : DRADETO.Windows.Forms.ucForm
    {
        /// <summary>
        /// Shown in the date label when no calibration date is stored for this channel.
        /// </summary>
        private const string NotExistString = "--------";
        /// <summary>
        /// Shown in the date label after a successful restore, in place of a date.
        /// </summary>
        private const string FactoryDataString = "********";

        private Module.Electric.Electricity _Electricity;
        /// <summary>
        /// Thermocouple channel paired with the chosen CJC; its sensor turns the reading plus the
        /// cold-junction temperature into the displayed temperature.
        /// </summary>
        private Module.Electric.TemperatureSensorChannel tcChannel;
        private Module.Electric.CJCChannel cjcChannel;
        private Module.Electric.ElectricCalibrationData calData;
        /// <summary>
        /// Selects the device channel code; an MT role uses codes 2 or 3, any other role uses 0 or
        /// 1.
        /// </summary>
        private CalibrationRole calRole;
        private CjcChType ChCJC;
        private float Overproof;
        private bool isCalibrated;
        /// <summary>
        /// Converts the CJC channel's reading to a temperature as a Pt100(385) with no per-device
        /// correction.
        /// </summary>
        private SelreFen.Formulae.Temperature.RTDS.RTD bSensor;

        /// <summary>
        /// Calibrates the cold junction of channel A or B against a standard temperature read
        /// through the channel's thermocouple; the CJC resistor is read as a Pt100(385).
        /// </summary>
        public ElecCalCjcProcessForm(CalibrationRole role, CjcChType chCjc, string title, System.Drawing.Image image)
        {
            InitializeComponent();
            calRole = role;
            ChCJC = chCjc;
            _Electricity = Module.Electric.Electricity.Entity;
            // CHA picks the CHA_TC and CJCA channels and the "CH-1" label below; every other value
            // picks the CHB set.
            tcChannel = (Module.Electric.TemperatureSensorChannel)(chCjc == CjcChType.CHA ? Module.Electric.ElectricalChannel.CHA_TC : Module.Electric.ElectricalChannel.CHB_TC);
            cjcChannel = chCjc == CjcChType.CHA ? Module.Electric.ElectricalChannel.CJCA : Module.Electric.ElectricalChannel.CJCB;
            bSensor = SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_385;
            calData = new Module.Electric.ElectricCalibrationData();

            this.SuspendLayout();
            titleBar.Image = image;
            titleBar.Title = title;
            lblChannelName.Text = chCjc == CjcChType.CHA ? "CH-1" : "CH-2";
            string calDate = chCjc == CjcChType.CHA ? Settings.SystemSettings.CJCA_CalDate : Settings.SystemSettings.CJCB_CalDate;
            lblCalDate.Text = string.IsNullOrEmpty(calDate) ? NotExistString : calDate;
            // The sensor may be null here, and then the tail text is left empty.
            liSensor.TailText = tcChannel.Sensor != null ? tcChannel.Sensor.Name : string.Empty;

            // With DialogResult None a tap does not close the form by itself; the handlers set the
            // form's DialogResult only after the user confirms.
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += Cancel_Click;
            toolBar.BottomButton.Visible = true;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.File_Save;
            toolBar.BottomButton.Tapped += new EventHandler(btnSave_Click);
            this.ResumeLayout(false);

            // Subscribes only after the labels and channels are set up, because the handler reads
            // them on every measurement.
            RegisterEvents(true);
        }

        /// <summary>
        /// Reads and writes the title bar text directly, so it can replace the title given to the
        /// constructor.
        /// </summary>
        public string Title
        {
            get
            {
                return titleBar.Title;
            }
            set
            {
                titleBar.Title = value;
            }
        }        

        private void RegisterEvents( bool bRegister )
        {
            // In the designer there is no live Electricity entity to subscribe to.
            if ( SelreFen.OS.Utility.IsDesignTime )
                return;

            if ( bRegister )
            {
                // Removing before adding keeps a second registration from attaching the handler
                // twice.
                _Electricity.OnMeasuringValueChanged -= new Module.Electric.OnMeasuringValueChangedEventHandler( electricity_OnMeasuringValueChanged );
                _Electricity.OnMeasuringValueChanged += new Module.Electric.OnMeasuringValueChangedEventHandler( electricity_OnMeasuringValueChanged );
            }
            else
            {
                _Electricity.OnMeasuringValueChanged -= new Module.Electric.OnMeasuringValueChangedEventHandler( electricity_OnMeasuringValueChanged );
            }
        }

        private void Cancel_Click( object sender, EventArgs e )
        {
            if ( UI.Components.IMessageBox.Show( StringsManager.GetString( "DRADETO_Calibration_Msg_AskAbort" ), StringsManager.GetString( "DRADETO_Services_Calibration" ), MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.OK )
            {
                // Unsubscribe before closing so no more measurements reach this form.
                RegisterEvents( false );
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// The values passed by the event are not used; each field is read again from the channel
        /// objects.
        /// </summary>
        private void electricity_OnMeasuringValueChanged( Module.Electric.Electricity sender, double chAValue, double chBValue, double cjcATemperature, double cjcBTemperature )
        {
            SelreFen.OS.UIHelper.UIThread( this, 
                new SelreFen.OS.UIThreadDelegate( delegate() 
                    {
                        // Rebuilds the CJC temperature from the channel's reading with bSensor, so
                        // the display matches what the save path will compute.
                        double cjcTemperature = bSensor.ConvertToTemperature( cjcChannel.SV );
                        lblValue.Text = TextConverter.Format( tcChannel.Sensor.ConvertToTemperature( new double[] { tcChannel.TV, cjcTemperature } ), tcChannel.Decimals );
                        lblCJCValue.Text = TextConverter.Format( cjcTemperature, 2 );
                        lblElecValue.Text = tcChannel.TVText;
                    } ),
                new SelreFen.OS.UIThreadDelegate( delegate()
                    {
                        // This second delegate detaches the handler, so once it runs the form gets
                        // no more readings.
                        _Electricity.OnMeasuringValueChanged -= new Module.Electric.OnMeasuringValueChangedEventHandler( electricity_OnMeasuringValueChanged );
                    } ) );
        }

        private void btnSave_Click( object sender, EventArgs e )
        {
            {
                if ( UI.Components.IMessageBox.Show( StringsManager.GetString( "DRADETO_Calibration_Msg_AskToSave" ), StringsManager.GetString( "DRADETO_Services_Calibration" ), MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.OK )
                {
                    // The date is stamped before the standard value is parsed; if parsing fails
                    // the method returns and nothing is stored.
                    calData.Date = SelreFen.Application.Core.DateTimeEx.Now;

                    double cjcTemperature = bSensor.ConvertToTemperature( cjcChannel.SV );
                    // Measured temperature at the thermocouple, compensated with the current CJC
                    // temperature; the save path reads SV where the display reads TV.
                    double tempAct = tcChannel.Sensor.ConvertToTemperature( new double[] { tcChannel.SV, cjcTemperature } );
                    double tempStd = double.NaN;
                    try
                    {
                        // Uses the current culture, the same format the NumericBox writes into
                        // this label.
                        tempStd = double.Parse( lblStandardValue.Text );
                    }
                    catch
                    {
                        UI.Components.IMessageBox.Show( StringsManager.GetString( "DRADETO_Calibration_Msg_SaveFailed" ), StringsManager.GetString( "DRADETO_Services_Calibration" ), MessageBoxButtons.OK, MessageBoxIcon.Warning );
                        return;
                    }

                    double tempFake = cjcTemperature;
                    // Moves the CJC temperature by the thermocouple error: CJC 25, standard 100
                    // and measured 100.5 give 25 + 100 − 100.5 = 24.5.
                    double tempTrue = tempFake + tempStd - tempAct;

                    // The single calibration point is the new R0 that makes the resistor read
                    // tempTrue where it read tempFake.
                    calData.CalPoints = new float[] { GetNewR0( tempFake, tempTrue ) };
                    // Matches the 100 Ω starting R0 used in GetNewR0.
                    calData.Actuals = new float[] { 100 };
                    
                    // Only a successful write updates the stored date and closes the form with OK;
                    // a failed write leaves the form open with a warning.
                    if ( DRADETO.Module.Electric.Electricity.Commands.SetCJCRTDR0( GetCjcChannelCode( ChCJC, calRole ), calData.CalPoints[0] ) )
                    {
                        if ( calRole != CalibrationRole.MT )
                        {
                            // A non-MT calibration also writes the same R0 to the MT code; the
                            // result of this second write is not checked.
                            DRADETO.Module.Electric.Electricity.Commands.SetCJCRTDR0( GetCjcChannelCode( ChCJC, CalibrationRole.MT ), calData.CalPoints[0] );
                        }
                        // Reloads the CJC channels so later readings use the new R0.
                        DRADETO.Module.Electric.Electricity.Entity.InitializeCJCChannels();
                        lblCalDate.Text = calData.Date.ToDateString();
                        // Only the date of the channel being calibrated is stored; any other value
                        // stores nothing.
                        switch ( ChCJC )
                        {
                            case CjcChType.CHA:
                                Settings.SystemSettings.CJCA_CalDate = calData.Date.ToDateString();
                                break;
                            case CjcChType.CHB:
                                Settings.SystemSettings.CJCB_CalDate = calData.Date.ToDateString();
                                break;
                        }

                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        UI.Components.IMessageBox.Show( StringsManager.GetString( "DRADETO_Calibration_Msg_SaveFailed" ), StringsManager.GetString( "DRADETO_Services_Calibration" ), MessageBoxButtons.OK, MessageBoxIcon.Warning );
                    }
                }
            }
        }

        /// <summary>
        /// Sets the thermocouple sensor used for display and save; if no sensor is chosen, the
        /// channel stays as it was.
        /// </summary>
        private void btnEditSensor_Click( object sender, EventArgs e )
        {
            using ( DRADETO.UI.Base.Main.ElectricChannels.TCSensorSelectForm dlg = new Base.Main.ElectricChannels.TCSensorSelectForm() )
            {
                dlg.Title = StringsManager.GetString( "DRADETO_Calibration_TCSensorEdit" );
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.Sensor != null)
                    {
                        Module.Electric.Parameters.TCParams tp = new Module.Electric.Parameters.TCParams(ChCJC == CjcChType.CHA ? ChannelGroup.TC_CHA : ChannelGroup.TC_CHB, dlg.Sensor);
                        // Loads the new parameters into the live channel, so the next measurement
                        // and the save both use the new sensor.
                        tcChannel.Load(tp);
                        this.liSensor.TailText = dlg.Sensor.Name;
                    }
                }
            }
        }

        private void lblSensor_Click( object sender, EventArgs e )
        {
            this.btnEditSensor_Click( sender, e );
        }        

        /// <summary>
        /// Returns 100 · f(tempFake) / f(tempAcc), where f(t) = 1 + A·t + B·t² with the Pt100(385)
        /// coefficients; e.g. 25 → 26 gives 100 · 1.097347 / 1.101225 ≈ 99.648.
        /// </summary>
        private static float GetNewR0( double tempFake, double tempAcc )
        {
            float r0 = float.NaN;

            var oldR0 = 100.0f;
            var newR0 = oldR0 * ( 1 + 3.9083E-3 * tempFake + ( -5.775E-7 ) * Math.Pow( tempFake, 2 ) ) / ( 1 + 3.9083E-3 * tempAcc + ( -5.775E-7 ) * Math.Pow( tempAcc, 2 ) );
            r0 = NumericConverter.DoubleToFloat( newR0 );
            return r0;
        }

        private void lblStandardValue_Click( object sender, EventArgs e )
        {
            using ( UI.Components.NumericBox numBox = new UI.Components.NumericBox() )
            {
                numBox.Title = StringsManager.GetString( "DRADETO_Calibration_StandardValue" );
                try
                {
                    // Starts the editor at the current label value, or at 0 if the label text does
                    // not parse.
                    numBox.Value = double.Parse( lblStandardValue.Text );
                }
                catch
                {
                    numBox.Value = 0;
                }
                // The chosen value goes back into the label as the box's text, which btnSave_Click
                // parses later.
                numBox.Decimals = 4;
                if ( numBox.ShowDialog() == DialogResult.OK )
                {
                    lblStandardValue.Text = numBox.ValueText;
                }
            }
        }

        private void btnRestore_Click( object sender, EventArgs e )
        {
            if ( UI.Components.IMessageBox.Show( StringsManager.GetString( "DRADETO_Calibration_Msg_AskResotre" ), StringsManager.GetString( "DRADETO_Services_Calibration" ), MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
            {
                float cjcaR0 = float.NaN;
                float cjcbR0 = float.NaN;
                float rref = float.NaN;

                float cjcamtRTDR0 = float.NaN;
                float cjcbmtRTDR0 = float.NaN;
                float cjcInitailRTDR0 = float.NaN;

                // Reads six values from the device; only the plain and MT R0 values for the
                // selected channel are used below.
                DRADETO.Module.Electric.Electricity.Commands.GetCJCRTDR0( out cjcaR0, out cjcbR0, out rref, out cjcamtRTDR0, out cjcbmtRTDR0, out cjcInitailRTDR0 );

                float factoryR0 = float.NaN;
                // If ChCJC matches neither case, factoryR0 stays NaN and is written as NaN.
                switch ( ChCJC )
                {
                    case CjcChType.CHA:
                        factoryR0 = calRole == CalibrationRole.MT ? cjcamtRTDR0 : cjcaR0;
                        break;
                    case CjcChType.CHB:
                        factoryR0 = calRole == CalibrationRole.MT ? cjcbmtRTDR0 : cjcbR0;
                        break;
                }
                // The factory value is written to the code for the current role. A non-MT restore
                // also writes the MT factory value to the MT code.
                if ( DRADETO.Module.Electric.Electricity.Commands.SetCJCRTDR0( GetCjcChannelCode( ChCJC, calRole ), factoryR0 ) )
                {
                    if ( calRole != CalibrationRole.MT )
                    {
                        DRADETO.Module.Electric.Electricity.Commands.SetCJCRTDR0( GetCjcChannelCode( ChCJC, CalibrationRole.MT ), ChCJC == CjcChType.CHA ? cjcamtRTDR0 : cjcbmtRTDR0 );
                    }
                    DRADETO.Module.Electric.Electricity.Entity.InitializeCJCChannels();
                    // A restore stores no date in the settings, so the next time the form opens it
                    // shows the old stored date or the dashes.
                    lblCalDate.Text = FactoryDataString;
                    UI.Components.IMessageBox.Show( StringsManager.GetString( "DRADETO_Calibration_Msg_ResotreSuccess" ), StringsManager.GetString( "DRADETO_Services_Calibration" ), MessageBoxButtons.OK, MessageBoxIcon.Information );
                }
                else
                {
                    UI.Components.IMessageBox.Show( StringsManager.GetString( "DRADETO_Calibration_Msg_RestoreFailed" ), StringsManager.GetString( "DRADETO_Services_Calibration" ), MessageBoxButtons.OK, MessageBoxIcon.Warning );
                }
            }
        }

        private void ElecCalCjcProcessForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
        {
            // Electricity.Entity outlives this form, so the handler must be removed or it would
            // keep firing into a closed form.
            RegisterEvents( false );
        }

        /// <summary>
        /// Codes: CHA non-MT → 0, CHB non-MT → 1, CHA MT → 2, CHB MT → 3.
        /// </summary>
        private static byte GetCjcChannelCode(CjcChType cjcType, CalibrationRole role)
        {
            // Any other channel type falls through to 3.
            byte channelCode = 3;
            switch (cjcType)
            {
                case CjcChType.CHA:
                    channelCode = (byte)(role == CalibrationRole.MT ? 2 : 0);
                    break;
                case CjcChType.CHB:
                    channelCode = (byte)(role == CalibrationRole.MT ? 3 : 1);
                    break;
            }

            return channelCode;
        }
    }
}
