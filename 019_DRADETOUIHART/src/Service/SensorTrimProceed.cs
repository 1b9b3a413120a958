/*
 * Runs one sensor trim on a HART temperature transmitter. The constructor picks the trim parameter
 * for the requested trim type. OnLoad reads the sensor unit, the trim info and the range limits
 * inside a waiting box, aligns the system temperature unit with the sensor, and builds the DUT and
 * reference panels. The toolbar's bottom button turns the reference reading into the trim value
 * (converted to an electrical value when the sensor reports in an electrical unit) and writes a
 * clone of the trim parameter from a new thread. The SensorTrimWritten event then reports the
 * outcome on the UI thread, and closing restores the system unit and puts the controller back into
 * measuring.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using DRADETO.Module.Controller;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Core;
using DRADETO.Module.Electric;
using DRADETO.FieldBus.HARTDD;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.FieldBus.HART.Device;
using DRADETO.Core.Settings;
using DRADETO.Resources;
using DRADETO.UI.HART.Components;
using SelreFen.OS;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using DRADETO.UI.Base.Main;

namespace DRADETO.UI.HART.Service
{
    public partial class SensorTrimProceed : ucForm
    {
        #region Fields
        private delegate void MethodInvoker();
        /// <summary>
        /// Shared controller instance; it supplies the PV text for Fetch, the image and options for
        /// the setup button, and is switched back to measuring when the form closes.
        /// </summary>
        private Controller controller = Controller.Entity;
        /// <summary>
        /// Unit the reference value is entered in; each path of OnLoad that continues past the
        /// sensor read sets it and hands it to the device and to both panels.
        /// </summary>
        TemperatureUnit conformUnit = null; // 校正用溫度單位
        ElectricalHartChannel hartChannel = null;
        /// <summary>
        /// Stays null when the online device is not a temperature transmitter, which makes OnLoad
        /// close the form with an error sound.
        /// </summary>
        HartTemperatureTransmitterDevice targetDevice = null;
        /// <summary>
        /// System unit recorded before OnLoad may change it; Closing restores it only when it is
        /// non-null, so a form that closes earlier leaves the system unit as it was.
        /// </summary>
        TemperatureUnit previousSystemUnit = null;

        /// <summary>
        /// Only fetched when the sensor's unit is not a TemperatureUnit; ProceedTrim uses it to
        /// turn a Celsius value into the electrical value that is written.
        /// </summary>
        TemperatureSensor transferSensor = null; // 感測器進行校正的Sensor
       
        /// <summary>
        /// Set inside ReadingSensorInfo, which runs under the waiting box, and read by OnLoad once
        /// the box returns.
        /// </summary>
        Exception readingSensorInfoException = null; // 讀取ATC感測器資訊時發生的錯誤
        /// <summary>
        /// Written by the worker thread before SensorTrimWritten is raised and read in
        /// SensorTrimFinished on the UI thread.
        /// </summary>
        Exception writeSensorTrimException = null;

        /// <summary>
        /// Looked up by name in the SensorTrimType setter; it is null when there is no target
        /// device or the name is not found, and ProceedTrim then shows the param-null message.
        /// </summary>
        Param trimTarget = null; // 要寫入的Param
        /// <summary>
        /// Remains NaN for single-point trims because ReadingSensorInfo only assigns it for high
        /// and low trims.
        /// </summary>
        float controlPoint = float.NaN; // 管制點

        /// <summary>
        /// Only ReadingSensorInfo assigns this, and it only sets it to true when the sensor unit is
        /// not a temperature unit.
        /// </summary>
        bool isSensorUsingElectricalUnit = false;
        string[] trimInfo = null;
        int sensorNo = 1;
        TrimType trimType = TrimType.Low_Trim;
        
        #endregion

        #region Constructors
        /// <summary>
        /// targetDevice must be assigned before SensorTrimType is set, because the setter looks the
        /// trim parameter up on that device.
        /// </summary>
        public SensorTrimProceed(TrimType type, ElectricalHartChannel channel)
        {
            InitializeComponent();

            hartChannel = channel;
            // A device of any other type leaves targetDevice null, so trimTarget also ends up
            // null.
            if (hartChannel.HART.OnlineHartDDDevice is HartTemperatureTransmitterDevice)
            {
                this.targetDevice = (HartTemperatureTransmitterDevice)hartChannel.HART.OnlineHartDDDevice;
            }

            this.SensorTrimType = type;

            this.ControllerSetup.Image = this.controller.Image;

            toolBar.BottomButton.Image = ImagesManager.Send;
            // With DialogResult.None, pressing the send button runs ProceedTrim without closing
            // the form.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            // Removing the handler before adding it keeps ProceedTrim attached exactly once.
            toolBar.BottomButton.Tapped -= this.ProceedTrim;
            toolBar.BottomButton.Tapped += this.ProceedTrim;

            // Inside the class the event acts as a delegate field, so this assignment replaces any
            // earlier subscribers with SensorTrimFinished.
            this.SensorTrimWritten = this.SensorTrimFinished;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter maps the trim type to a parameter name and a sensor number. For example,
        /// High_Sensor02Trim gives "SensorUpperTrimPoint02" and sensor 2. A type missing from the
        /// switch leaves the name empty and sensorNo unchanged.
        /// </summary>
        public TrimType SensorTrimType
        {
            get
            {
                return this.trimType;
            }
            set
            {
                this.trimType = value;
                string paramName =string.Empty;

                switch (this.trimType)
                {
                    case TrimType.High_Trim://Sensor 1 上限校正
                        paramName = "SensorUpperTrimPoint01";
                        sensorNo = 1;
                        break;
                    case TrimType.Low_Trim: //Sensor 1 下限校正
                        paramName = "SensorLowerTrimPoint01";
                        sensorNo = 1;
                        break;
                    //---------------以下為Sensor2----------- 
                    case TrimType.High_Sensor02Trim://Sensor 2 上限校正
                        paramName = "SensorUpperTrimPoint02";
                        sensorNo = 2;
                        break;
                    case TrimType.Low_Sensor02Trim: //Sensor 2 下限校正
                        paramName = "SensorLowerTrimPoint02";
                        sensorNo = 2;
                        break;

                    //----------單點校正
                    case TrimType.SinglePoint_Sensor01:
                        paramName = "SensorTrimSinglePoint01";
                        sensorNo = 1;
                        break;
                  
                    case TrimType.SinglePoint_Sensor02:
                        paramName = "SensorTrimSinglePoint02";
                        sensorNo = 2;
                        break;
                }

                // The device is cast to HartDDDevice so FindParam can resolve the name; the result
                // is null when no device is present.
                this.trimTarget = (this.targetDevice != null) ? ((HartDDDevice)this.targetDevice).FindParam(paramName) : null;
            }
        }

        /// <summary>
        /// 校正值, Double. 僅提供給DoubleParam使用
        /// </summary>
        public Double Value
        {
            // Parses the input box through TextConverter.TryParse; ProceedTrim treats a NaN result
            // as invalid input for 8-byte parameters.
            get
            {
                Double d = Double.NaN;
                TextConverter.TryParse(this.refInputBox.Text, out d);
                return d;
            }
            set
            {
                this.refInputBox.Text = value.ToString();
            }
        }

        /// <summary>
        /// Float counterpart of Value, used for single-precision and other non-8-byte PropertyParam
        /// targets.
        /// </summary>
        public float ValueF
        {
            get
            {
                float d = float.NaN;
                TextConverter.TryParse(this.refInputBox.Text, out d);
                return d;
            }
            set
            {
                this.refInputBox.Text = value.ToString();
            }
        }

        
        #endregion

        #region Override Methods
        /// <snmmary>
        /// 視窗起始
        /// </snmmary>
        protected override void OnLoad(EventArgs e)
        {
            // Every failure path below plays the error sound (when a cause is known) and closes
            // the form, so no trim can be proceeded without the sensor data.
            base.OnLoad(e);
            bool success = false;

            if (this.targetDevice != null && this.hartChannel != null)
            {
                // 取得卡與感測器資訊
                DialogResult result = IWaitingMessageBox.Show(StringsManager.GetString("HART_Initial_Sensor_Trim_Proceed"),
                                                              StringsManager.GetString("HART_Initial_Sensor_Trim_Proceed_Title"),
                                                              ReadingSensorInfo);

                // ReadingSensorInfo returns Cancel both on an exception and when GetTrimInfo
                // returns false; only the exception case shows a message before closing.
                if (result != DialogResult.OK)
                {
                    if (this.readingSensorInfoException != null)
                    {
                        Sound.Error();

                        if (this.readingSensorInfoException is HartException)
                        {
                            HartException hartException = (HartException)this.readingSensorInfoException;
                            // The localized text is looked up by a key built from the HART error
                            // message, falling back to the raw message when no translation exists;
                            // the title key is built from the numeric error code.
                            string message = StringsManager.GetString("DRADETO_HART_Error_" + hartException.Error.Message);
                            string hartMessageDescription = (string.IsNullOrEmpty(message)) ? hartException.Error.Message : message;
                            IMessageBox.Show(hartMessageDescription, StringsManager.GetString("DRADETO_HART_Error_" + Convert.ToInt32(hartException.Error.ErrorCode).ToString()), MessageBoxButtons.OK,
                                                 hartException.Error.IsWarning ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
                        }
                        else
                        {
                            IMessageBox.Show(readingSensorInfoException.Message, this.readingSensorInfoException.GetType().ToString(), MessageBoxButtons.OK,
                                                         MessageBoxIcon.Information);
                        }

                       // Cleared so a later read starts without a stale error.
                       this.readingSensorInfoException = null;
                    }

                    this.Close();
                }
                else
                {
                    // 判斷SystemUnit
                    // 如果Sensor的Unit是電性(V, mV),設定controller的溫度單位
                    if (this.isSensorUsingElectricalUnit)
                    { 
                        // 是否能夠取回轉換的Sensor
                        if (this.transferSensor == null)
                        {
                            // An electrical sensor without a conversion sensor cannot turn the
                            // entered temperature into a trim value, so the form closes.
                            Sound.Error();
                            IMessageBox.Show(StringsManager.GetString("HART_Sensor_Trim_ElectricalUnit_Transfor_Error"), StringsManager.GetString("HART_Sensor_Trim_ElectricalUnit_Transfor_Error_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            this.Close();
                            return;
                        }

                        // 因為是電性的，使用者在此視窗是選擇Sensor的Sensor讀值，所以那一個溫度單位都可以
                        // 是單元轉換會對回卡片的溫度單位，所以溫度單位還是要求對
                        this.previousSystemUnit = SystemSettings.SystemTemperatureUnit;
                        // The user picks the display unit here, and the result is read back from
                        // SystemSettings; any temperature unit works because ProceedTrim converts
                        // the input to Celsius first.
                        TemperatureUnitsEditor.EditSystemTemperatureUnit();
                        this.conformUnit = SystemSettings.SystemTemperatureUnit;
                        this.targetDevice.ConformTrimUnit = this.conformUnit;
                    }
                    else if(targetDevice.TargetTrimSensorSystemUnit.Id != SystemSettings.SystemTemperatureUnit.Id) // 讀自卡片的Sensor Unit和系統單位不同
                    {
                        // The system unit is switched to the card's sensor unit so entered values
                        // match the card. For example, a card in °F and a system in °C switches
                        // the system to °F, and closing the form restores °C.
                        this.previousSystemUnit = SystemSettings.SystemTemperatureUnit;
                        SystemSettings.SystemTemperatureUnit = (TemperatureUnit)targetDevice.TargetTrimSensorSystemUnit;
                        this.conformUnit = SystemSettings.SystemTemperatureUnit; 
                        this.targetDevice.ConformTrimUnit = this.conformUnit;
                    }
                    else
                    {
                        // The units already match, but the previous unit is still recorded so
                        // Closing follows the same restore path.
                        this.previousSystemUnit = SystemSettings.SystemTemperatureUnit;
                        this.conformUnit = SystemSettings.SystemTemperatureUnit;
                        this.targetDevice.ConformTrimUnit = this.conformUnit;
                    }

                    // 初始校正內容
                    this.dutChannel = new ucSensorTrimDUTChannelControl(trimType, this.hartChannel, this.conformUnit, isSensorUsingElectricalUnit);

                    // The DUT panel is created at run time because it depends on the trim type,
                    // the channel, the unit and the electrical flag read above.
                    this.Controls.Add(this.dutChannel);
                    // Set after construction so the panel can use the same conversion sensor as
                    // ProceedTrim.
                    this.dutChannel.TransferSensor = this.transferSensor;

                    // The reference panel is only set up when the DUT panel accepts the trim info.
                    // The last argument is true for upper and lower trims and false for the two
                    // single-point trims, which have no control point.
                    if (this.dutChannel.InitializeControl(this.trimInfo))
                    {
                        success = true;
                        this.refChannel.InitializeControl(this.conformUnit, this.controlPoint,
                                                          this.trimType != TrimType.SinglePoint_Sensor01 && this.trimType != TrimType.SinglePoint_Sensor02);
                    }

                    if (!success)
                    {
                        Sound.Error();
                        this.Close();
                    }
                }
            }
            else
            {
                Sound.Error();
                this.Close();
            }
        }

        /// <summary>
        /// Runs as the work callback of the waiting box. It selects the sensor unit for sensor 1 or
        /// 2, flags electrical units, reads the trim info and range, and returns OK only when
        /// GetTrimInfo succeeds.
        /// </summary>
        protected DialogResult ReadingSensorInfo(IWaitingMessageBox msgBox)
        {
            DialogResult result = DialogResult.Cancel;
            // Reset first so OnLoad only sees an error from this read.
            this.readingSensorInfoException = null;

            float lrv = float.NaN;
            float urv = float.NaN;

            try
            {
                string systemUnitParamName = string.Empty;

                // A sensorNo other than 1 or 2 leaves the parameter name empty and the target unit
                // ID unchanged.
                if (this.sensorNo == 1)
                {
                    systemUnitParamName = "SensorType01";
                    this.targetDevice.TargetTrimSensorUnitID = (ushort)targetDevice.SensorUnit01;
                }
                else if (this.sensorNo == 2)
                {
                    systemUnitParamName = "SensorType02";
                    this.targetDevice.TargetTrimSensorUnitID = (ushort)targetDevice.SensorUnit02;
                }
                
                // 判斷卡片Sensor現在的單位
                if (!(targetDevice.TargetTrimSensorSystemUnit is TemperatureUnit))
                {
                    // TargetTrimSensorSystemUnit reflects the unit ID set just above, so this test
                    // concerns the selected sensor.
                    isSensorUsingElectricalUnit = true;
                    this.transferSensor = targetDevice.GetTransferSensor(systemUnitParamName);
                }

                //取得Trim Info & LRV & URV
                if (this.targetDevice.GetTrimInfo(sensorNo, out this.trimInfo, out lrv, out urv))
                {
                    // The control point is the range limit that matches the trim direction. For
                    // example, with LRV 0 and URV 100, High_Trim gives 100 and Low_Trim gives 0.
                    switch (SensorTrimType)
                    {
                        case TrimType.High_Trim:
                        case TrimType.High_Sensor02Trim:
                            this.controlPoint = urv;
                            break;
                        case TrimType.Low_Trim:
                        case TrimType.Low_Sensor02Trim:
                            this.controlPoint = lrv;
                            break;
                    }

                    result = DialogResult.OK;
                }
            }
            catch (HartException ex)
            {
                // Both handlers store the exception and return Cancel; OnLoad tells HartException
                // apart when it builds the message.
                result = DialogResult.Cancel;
                this.readingSensorInfoException = ex;
            }
            catch (Exception ex)
            {
                result = DialogResult.Cancel;
                this.readingSensorInfoException = ex;
            }

            return result;
        }
        #endregion

        #region Event Handles
        /// <summary>
        /// Copies the controller's present value text into the input box.
        /// </summary>
        private void btnFetch_Click(object sender, EventArgs e)
        {
            if (this.controller != null)
            {
                this.refInputBox.Text = this.controller.PVText;
                // The index is the text length minus one. For example, "25.3" gives 3, and empty
                // text gives -1, the same value the designer starts with.
                this.refInputBox.InputIndex = this.controller.PVText.Length - 1;
            }
        }

        private void ControllerSetup_Click(object sender, EventArgs e)
        {
            // The dwell time is kept so the residual time is only recalculated when the settings
            // dialog returns OK and the dwell actually changed.
            int s = this.controller.CtrlOptions.StabilizationDwellSecond;

            using (ControllerSettingForm f = new ControllerSettingForm())
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    if (s != this.controller.CtrlOptions.StabilizationDwellSecond)
                    {
                        this.controller.ReCalculateResidualTime();
                    }
                }
            }
        }

        /// <summary>
        /// 進行寫回卡片(校正)
        /// </summary>
        private void ProceedTrim(object sender, EventArgs e)
        {
            // Needs a temperature HART device online and a non-empty reference text; otherwise
            // only the error sound plays.
            if (this.hartChannel.HART.OnlineHartDDDevice.IsTemperatureHart && !string.IsNullOrEmpty(this.refInputBox.Text))
            {
                // The write preparation runs through UIHelper.UIThread so the input box and
                // message boxes are accessed from the UI thread.
                UIHelper.UIThread(this, delegate()
                {
                    Param param = this.trimTarget;

                    if (param != null && param.WriteCommand != null)
                    {
                        object setValue = float.NaN;    // 設定值
                        
                        // Eight-byte targets, either DoubleParam or PropertyParam of size 8, take
                        // a double. The size check comes first so an 8-byte PropertyParam does not
                        // fall into the float branch below.
                        if (param is DoubleParam || (param is PropertyParam && param.Size == 8))
                        {
                            // Invalid input marks the box as an error and selects its text, so
                            // nothing is written.
                            if (double.IsNaN(this.Value)) // 判斷設定值NaN
                            {
                                Sound.Error();
                                this.refInputBox.SetError();
                                this.refInputBox.TextSelected = true;
                                return;
                            }

                            if (this.isSensorUsingElectricalUnit && this.transferSensor != null)
                            {
                                // The input is in ConformTrimUnit; it is converted to Celsius
                                // first because ConvertToElectrical works from Celsius. For
                                // example, 212 in °F becomes 100 °C before it is converted.
                                double temperautreValue = SelreFen.Application.Core.Units.Convert(this.Value, this.targetDevice.ConformTrimUnit, TemperatureUnit.C); // 取得使用者輸入的值的攝氏溫度，才可以藉由校正公式計算校正後的值

                                setValue = transferSensor.ConvertToElectrical(temperautreValue);
                            }
                            else
                            {
                                setValue = this.Value;
                            }
                        }
                        else if (param is SingleParam || (param is PropertyParam))
                        {
                            if (float.IsNaN(this.ValueF)) // 判斷設定值NaN
                            {
                                Sound.Error();
                                this.refInputBox.SetError();
                                this.refInputBox.TextSelected = true;
                                return;
                            }

                            if (this.isSensorUsingElectricalUnit && this.transferSensor != null)
                            {
                                float temperautreValue = SelreFen.Application.Core.Units.Convert(this.ValueF, this.targetDevice.ConformTrimUnit, TemperatureUnit.C); // 取得使用者輸入的值的攝氏溫度，才可以藉由校正公式計算校正後的值

                                // The double returned by the conversion is narrowed to float to
                                // match the single-precision parameter.
                                setValue = (float)transferSensor.ConvertToElectrical(temperautreValue);
                            }
                            else
                            {
                                setValue = this.ValueF;
                            }
                        }
                        else
                        {
                            // Unsupported parameter types produce only the error sound and close
                            // any splash box.
                            Sound.Error();
                            ISplashingBox.CloseBox();
                            return;
                        }

                        // The value is set on a clone so the device's own trimTarget keeps its
                        // state.
                        param = param.Clone(); // 複製一份

                        // PropertyParam accepts the value object directly; other params receive it
                        // as big-endian bytes at offset 0. A result of -1 means the value could
                        // not be set, and nothing is sent.
                        int result = (param is PropertyParam) ? param.SetValue(setValue) : param.SetValue(param.ToBigEndianBytes(setValue), 0);

                        if (result != -1)
                        {
                            // The splash box is shown before the thread starts, and
                            // SensorTrimFinished closes it on both success and failure.
                            ISplashingBox.ShowBox(null, StringsManager.GetString("DRADETO_HART_Apply_Setting"), StringsManager.GetString("DRADETO_HART"));

                            // Progress reported by the device during the write is routed to
                            // NotifyProcedure to update the splash text.
                            this.targetDevice.OnNotifyProcedure = new NotifyProcedureEventHandler(this.NotifyProcedure);

                            //產生一個背景執行緒去幫NewHartChannels送指令
                            ThreadStart NewThread = delegate()
                            {
                                // A HartError that reports an error is rethrown as HartException,
                                // so the catch below records every failure in one place.
                                try
                                {
                                    this.writeSensorTrimException = null;
                                    HartError hartError = this.hartChannel.HART.OnlineHartDDDevice.SendCommand(param.WriteCommand, param.WriteCommand.GetRequestData());

                                    if (!hartError.IsNoError)
                                    {
                                        throw (new HartException(hartError));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    this.writeSensorTrimException = ex;
                                }
                                finally
                                {
                                    // Raised in finally so the UI hears about the write on success
                                    // as well as on failure.
                                    this.SensorTrimWritten(param);
                                }
                            };

                            // The command is sent on a separate thread so the UI thread stays free
                            // while the device answers.
                            Thread msgThread = new Thread(NewThread);
                            msgThread.Start();
                        }
                    }
                    else
                    {
                        // Shown when the trim parameter was not found or has no write command.
                        IMessageBox.Show(StringsManager.GetString("DRADETO_HART_Param_Null"), StringsManager.GetString("DRADETO_HART"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                });
            }
            else
            {
                Sound.Error();
            }
        }

        /// <summary>
        /// Opens a numeric pad prefilled with the parsed current value; only OK writes the new
        /// value back through the Value setter.
        /// </summary>
        private void refInputBox_Click(object sender, EventArgs e)
        {
            using (NumericBox box = new NumericBox())
            {
                box.Title = StringsManager.GetString("HART_Input_Ref_Value");
                box.Value = this.Value;

                if (box.ShowDialog() == DialogResult.OK)
                {
                    this.Value = box.Value;
                }
            }
        }

        private void SensorTrimProceed_Closing(object sender, CancelEventArgs e)
        {
            // Puts the controller back into measuring whenever the form closes, whatever the trim
            // outcome.
            this.controller.SetMeasure();

            //關掉視窗的時候復原系統顯示單位
            if (previousSystemUnit != null)
            {
                DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit = previousSystemUnit;
            }
        }
        #endregion

        #region Custom Event
        /// <summary>
        /// Raised from the worker thread; the constructor binds it to SensorTrimFinished.
        /// </summary>
        private event SensorTrimFinishedEventHandler SensorTrimWritten;
        private delegate void SensorTrimFinishedEventHandler(Param param);

        /// <summary>
        /// Marshals to the UI thread and closes the splash box in every branch. It shows a message
        /// for a HartException, a HartException wrapped as InnerException, or any other exception's
        /// own message.
        /// </summary>
        void SensorTrimFinished(Param param)
        {
            UIHelper.UIThread(this, delegate()
            {
                // 如果寫入過程有發生任何例外時
                if (this.writeSensorTrimException != null)
                {
                    ISplashingBox.CloseBox();
                    if (this.writeSensorTrimException is HartException)
                    {
                        HartError writeHartError = ((HartException)this.writeSensorTrimException).Error;
                        string message = string.Empty;

                        // An empty HartError message means the text must come from the device's
                        // response code for this write command. Error-class codes get the
                        // Information icon and other classes get Warning.
                        if (string.IsNullOrEmpty(writeHartError.Message))
                        {
                            // 取得回應訊息
                            ResponseCode responseCode = this.hartChannel.HART.OnlineHartDDDevice.GetResponseCode(writeHartError, param.WriteCommand);

                            //取出回應訊息
                            message = StringsManager.GetString("DRADETO_HART_Error_" + responseCode.Description);
                            message = string.IsNullOrEmpty(message) ? responseCode.Description : message;

                            //顯示訊息視窗
                            IMessageBox.Show(message, StringsManager.GetString("DRADETO_HART"), MessageBoxButtons.OK,
                                            ((responseCode.CodeType == ResponseCodeClass.Error) ? MessageBoxIcon.Information : MessageBoxIcon.Warning));
                        }
                        else
                        {
                            message = StringsManager.GetString("DRADETO_HART_Error_" + writeHartError.Message);
                            message = string.IsNullOrEmpty(message) ? writeHartError.Message : message;

                            //顯示訊息視窗
                            IMessageBox.Show(message, StringsManager.GetString("DRADETO_HART"), MessageBoxButtons.OK,
                                             MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // Some failures arrive wrapped, so the inner HartException is unpacked to
                        // give the same message as a direct one.
                        if (this.writeSensorTrimException.InnerException != null && this.writeSensorTrimException.InnerException is HartException)
                        {
                            HartError writeHartError = ((HartException)this.writeSensorTrimException.InnerException).Error;
                            string message = string.Empty;

                            if (string.IsNullOrEmpty(writeHartError.Message))
                            {
                                // 取得回應訊息
                                ResponseCode responseCode = this.hartChannel.HART.OnlineHartDDDevice.GetResponseCode(writeHartError, param.WriteCommand);

                                //取出回應訊息
                                message = StringsManager.GetString("DRADETO_HART_Error_" + responseCode.Description);
                                message = string.IsNullOrEmpty(message) ? responseCode.Description : message;

                                //顯示訊息視窗
                                IMessageBox.Show(message, StringsManager.GetString("DRADETO_HART"), MessageBoxButtons.OK,
                                                ((responseCode.CodeType == ResponseCodeClass.Error) ? MessageBoxIcon.Information : MessageBoxIcon.Warning));
                            }
                            else
                            {
                                message = StringsManager.GetString("DRADETO_HART_Error_" + writeHartError.Message);
                                message = string.IsNullOrEmpty(message) ? writeHartError.Message : message;

                                //顯示訊息視窗
                                IMessageBox.Show(message, StringsManager.GetString("DRADETO_HART"), MessageBoxButtons.OK,
                                                 MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // Any other exception is shown with its message and its type name as
                            // the title.
                            IMessageBox.Show(this.writeSensorTrimException.Message, this.writeSensorTrimException.GetType().ToString(), MessageBoxButtons.OK,
                                             MessageBoxIcon.Information);
                        }
                    }
                }
                else
                {
                    //成功, 關閉等待視窗
                    ISplashingBox.CloseBox();
                }
            });
        }

        /// <summary>
        /// Progress callback from the device. For example, percent 40 produces the apply-setting
        /// text, then "40", then the percent-complete text. The splash message only changes while a
        /// splash box exists.
        /// </summary>
        void NotifyProcedure(int percent)
        {
            UIHelper.UIThread(this, delegate()
            {
                if (ISplashingBox.Entity != null)
                {
                    ISplashingBox.Entity.Message = StringsManager.GetString("DRADETO_HART_Apply_Setting") + percent.ToString() + StringsManager.GetString("HART_Procedure_Complete_Percent");
                }
            });
        }
        #endregion
    }
}
