using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRADETO.Documenting;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;
using DRADETO.Windows;
using DRADETO.Windows.Forms;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

using XAppCore = SelreFen.Application.Core;
using SelreFen.IO.Log;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// 트랜스미터 생성,편집
    /// </summary>
    public class TransmitterForm : InstrumentInfoForm
    {
        private ucListItem liInput;
        private ucListItem liOutput;
        private ucListItem liXferFunc;
        private ucListItem liAccuracy;
        private ucListItem liResolution;
        /// <summary>
        /// 입력 범위
        /// </summary>
        private TRange inputRange;
        /// <summary>
        /// 출력 범위
        /// </summary>
        private TRange outputRange;
        /// <summary>
        /// 전송함수 형식
        /// </summary>
        private XferFunType xferFuncType;
        private string accuracy;
        /// <summary>
        /// 출력
        /// </summary>
        private TransmitterType transmitterType;
        /// <summary>
        /// HART 출력
        /// </summary>
        private HartProcessType hartProcessType;
        /// <summary>
        /// 분해능
        /// </summary>
        private double resolution;

        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 사용되는 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 참, 그렇지 않으면 거짓입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 컴포넌트에 대한 디자이너 생성자입니다.
        /// </summary>
        private void InitializeComponent()
        {
            this.liInput = new ucListItem();
            this.liOutput = new ucListItem();
            this.liXferFunc = new ucListItem();
            this.liAccuracy = new ucListItem();
            this.liResolution = new ucListItem();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            this.pnlInfo.Controls.Add(this.liResolution);
            this.pnlInfo.Controls.Add(this.liOutput);
            this.pnlInfo.Controls.Add(this.liInput);
            this.pnlInfo.Controls.Add(this.liAccuracy);
            this.pnlInfo.Controls.Add(this.liXferFunc);
            this.pnlInfo.Controls.SetChildIndex(this.liOwner, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liXferFunc, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liAccuracy, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liInput, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liName, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSN, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liLocation, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liNotes, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liOutput, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liResolution, 0);
            // 
            // liInput
            // 
            this.liInput.HeadText = "Input";
            this.liInput.LocalizableHeadTextKeyword = "DRADETO_Task_Input";
            this.liInput.Location = new System.Drawing.Point(4, 275);
            this.liInput.Name = "liInput";
            this.liInput.Size = new System.Drawing.Size(530, 55);
            this.liInput.TabIndex = 4;
            this.liInput.Tapped += new EventHandler(liInput_Click);
            // 
            // liOutput
            // 
            this.liOutput.HeadText = "Output";
            this.liOutput.LocalizableHeadTextKeyword = "DRADETO_Task_Output";
            this.liOutput.Location = new System.Drawing.Point(4, 330);
            this.liOutput.Name = "liOutput";
            this.liOutput.Size = new System.Drawing.Size(530, 55);
            this.liOutput.TabIndex = 5;
            this.liOutput.Tapped += new EventHandler(liOutput_Click);
            // 
            // liXferFunc
            // 
            this.liXferFunc.HeadText = "Transfer Function";
            this.liXferFunc.LocalizableHeadTextKeyword = "DRADETO_Task_XferFunction";
            this.liXferFunc.Location = new System.Drawing.Point(4, 495);
            this.liXferFunc.Name = "liXferFunc";
            this.liXferFunc.Size = new System.Drawing.Size(530, 55);
            this.liXferFunc.TabIndex = 6;
            this.liXferFunc.Tapped += new EventHandler(liXferFunc_Click);
            // 
            // liAccuracy
            // 
            this.liAccuracy.HeadText = "Accuracy";
            this.liAccuracy.LocalizableHeadTextKeyword = "DRADETO_Task_Accuracy";
            this.liAccuracy.Location = new System.Drawing.Point(4, 385);
            this.liAccuracy.Name = "liAccuracy";
            this.liAccuracy.Size = new System.Drawing.Size(530, 55);
            this.liAccuracy.TabIndex = 7;
            this.liAccuracy.Tapped += new EventHandler(liAccuracy_Click);
            // 
            // liResolution
            // 
            this.liResolution.HeadText = "Resolution";
            this.liResolution.LocalizableHeadTextKeyword = "DRADETO_Resolution";
            this.liResolution.Location = new System.Drawing.Point(4, 440);
            this.liResolution.Name = "liResolution";
            this.liResolution.Size = new System.Drawing.Size(530, 55);
            this.liResolution.TabIndex = 19;
            this.liResolution.Tapped += new System.EventHandler(this.liResolution_Tapped);
            //
            // TransmitterForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "TransmitterForm";
            this.Text = "TTransmitterForm";
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #region 변수
        /// <summary>
        /// 내부에서 사용하는 트랜스미터 프로파일 정보
        /// </summary>
        private TransmitterProfile _Profile = new TransmitterProfile();

        /// <summary>
        /// 트랜스미터 프로파일을 가져온다.
        /// </summary>
        public TransmitterProfile Profile
        {
            get { return _Profile; }
            private set { if (value != null) _Profile = value; }
        }
        #endregion
        #region 생성자
        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="title">작업명</param>
        /// <param name="instrument">계기종류</param>
        /// <param name="mode">작업종류</param>
        /// <param name="oldName">과거 작업명</param>
        public TransmitterForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode)
        {
            InitializeComponent();
            // Without a saved profile file, the default TransmitterProfile built with the field
            // stays in use.
            if (File.Exists(TransmitterProfile.FILEPATH))  //트랜스미터 프로파일 파일이 있으면,
            {
                using (StreamReader sr = new StreamReader(TransmitterProfile.FILEPATH))
                {
                    JsonSerializer js = new JsonSerializer();
                    // The setter ignores null, so a file that deserializes to null leaves the
                    // default profile in place.
                    Profile = js.Deserialize(sr, typeof(TransmitterProfile)) as TransmitterProfile;
                }
            }
            // When editing, the name comes from the instrument being edited, and name and serial
            // number are shown in the ODD style.
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                TaskName = instrument != null ? instrument.Name : string.Empty;
                liName.ItemStyle = ListItemStyle.ODD;
                liSN.ItemStyle = ListItemStyle.ODD;
            }
            else if (CreationMode == CreationMode.Copy)
                TaskName = TaskHelper.GetCopyTaskName(oldName);
            else TaskName = TaskHelper.GenerateNameIncreasedByNumber(Profile.Name);
            this.SuspendLayout();
            // DialogResult.None keeps the dialog open on tap, so BottomButton_Click can return
            // early on an empty name and only sets OK after saving.
            toolBar.BottomButton.DialogResult =  System.Windows.Forms.DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            //이전 작업 정보가 있으면,
            liName.TailText = TaskName;
            // Values come from the instrument only when it is a TransmitterInstrument; otherwise
            // they come from the stored profile defaults.
            if (instrument != null && instrument is TransmitterInstrument)
            {
                TransmitterInstrument TI = instrument as TransmitterInstrument;
                inputRange = TI.InputInfo;
                outputRange = TI.OutputInfo;
                resolution = TI.Resolution;
                xferFuncType = TI.XferFunction.FunType;
                accuracy = TI.Accuracy;
                transmitterType = TI.TransmitterType;
                hartProcessType = TI.HartProcessType;
                liSN.TailText = TI.SN;
                liLocation.TailText = TI.Location;
                liNotes.TailText = TI.Note;
                liOwner.TailText = TI.Owner;
            }
            else
            {
                // The profile's input and output ranges are read with degrees C and mA given as
                // units.
                inputRange = GetInputRange(Profile, SelreFen.Application.Core.TemperatureUnit.C);
                outputRange = GetOutputRange(Profile, SelreFen.Application.Core.ElectricUnit.mA);
                resolution = Profile.Resolution;
                xferFuncType = (XferFunType)Profile.TransferFunctionCode;
                accuracy = Profile.Accuracy;
                transmitterType = Profile.TransmitterType;
                hartProcessType = Profile.TransmitterProcessType;
            }
            // The range is rebuilt with the current resolution whichever branch filled it, so its
            // decimals match the resolution shown on the next lines.
            inputRange = new TRange(IOType.Temperature, resolution, (double)inputRange.Lrv, (double)inputRange.Urv, inputRange.Unit);
            liInput.TailAdditionalText = inputRange.UnitText;
            liInput.TailText = inputRange.ToLowerUpperString();
            liResolution.TailText = TextConverter.Format(resolution, inputRange.Decimals, false);
            if (transmitterType == TransmitterType.Analog)
            {
                liOutput.TailText = outputRange.ToLowerUpperString();
                liOutput.TailAdditionalText = outputRange.Unit.Name;
            }
            else if (transmitterType == TransmitterType.HART)
            {
                liOutput.TailText = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(hartProcessType));
                liOutput.TailAdditionalText = "HART";
                // The HART output range is not kept on its own but derived from the process type:
                // the input range, the fixed percent range, or the fixed mA range for both 4-20
                // and 20-4.
                switch (hartProcessType)
                {
                    case HartProcessType.PV: outputRange = inputRange; break;
                    case HartProcessType.PERCENT: outputRange = TransmitterInstrument.HARTPercentRange; break;
                    case HartProcessType.AO:
                    case HartProcessType.CA: outputRange = TransmitterInstrument.HARTOutputRagne; break;
                    default: outputRange = null; break;
                }
            }
            liXferFunc.TailText = StringsManager.GetString(EnumDescription.GetEnumDescription(xferFuncType));
            liAccuracy.TailText = String.Format("{0}%", accuracy);
            
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 생성(완료)버튼을 눌렀을 때
        /// </summary>
        /// <param name="sender">개체</param>
        /// <param name="e">이벤트 정보</param>
        void BottomButton_Click(object sender, EventArgs e)
        {
            // Nothing is saved while the name is empty; the dialog stays open.
            if (IsNameEmpty()) return;
            InstrumentCategory cat = InstrumentCategory.Transmitter;
            ErrorSegmentMethod segMethod = ErrorSegmentMethod.Simple;
            ErrorMode errMode = ErrorMode.Percent;
            // Reference and measured error use the same text, accuracy as a percent of full scale
            // in the input unit.
            TErrorDataInfo errData = new TErrorDataInfo(cat, segMethod, errMode, null,
                new string[] { string.Format("± {0}%*FS {1}", accuracy, inputRange.UnitText) },
                new string[] { string.Format("± {0}%*FS {1}", accuracy, inputRange.UnitText) },
                ErrorType.Normal, null);
            var curInstrument = new TransmitterInstrument(cat, TaskName, liSN.TailText, liLocation.TailText, liOwner.TailText,
                liNotes.TailText, CreationFlag.None, inputRange, outputRange, xferFuncType, accuracy, errData, DateTime.Now, DateTime.Now,
                transmitterType, hartProcessType, resolution);
            //편집이면,
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                // In edit mode the referenced instrument is changed in place and then passed to
                // Update.
                if (RefInstrument != null) RefInstrument.Edit(curInstrument);
                InstrumentManager.Update(RefInstrument);
            }
            else //편집이 아니면,
            {
                //복사가 아니면,
                if (CreationMode != CreationMode.Copy)
                {
                    //프로파일을 생성한다.
                    Profile.Name = TaskName;
                    Profile.InputLRV = (double)inputRange.Lrv;
                    Profile.InputURV = (double)inputRange.Urv;
                    Profile.InputDigits = inputRange.Digits;
                    Profile.InputUnitId = inputRange.Unit.Id;
                    // outputRange is read here without a null check, so this step needs an output
                    // range for every process type that can be saved.
                    Profile.OutputLRV = (double)outputRange.Lrv;
                    Profile.OutputURV = (double)outputRange.Urv;
                    Profile.OutputDigits = outputRange.Digits;
                    Profile.OutputUnitId = outputRange.Unit.Id;
                    Profile.TransferFunctionCode = (int)xferFuncType;
                    Profile.Accuracy = accuracy;
                    Profile.TransmitterType = transmitterType;
                    Profile.TransmitterProcessType = hartProcessType;
                    Profile.Resolution = resolution;
                    // The profile file is overwritten in full, not appended.
                    using (StreamWriter sw = new StreamWriter(TransmitterProfile.FILEPATH, false))
                    {
                        JsonSerializer js = new JsonSerializer();
                        js.Serialize(sw, Profile);
                    }
                }
                InstrumentManager.Add(curInstrument);
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 입력 범위를 변경할 때 호출되는 이벤트 핸들러
        /// </summary>
        /// <param name="sender">개체</param>
        /// <param name="e">이벤트 정보</param>
        void liInput_Click(object sender, EventArgs e)
        {
            inputRange = EditRange(inputRange, liInput.HeadText);

            // EditRange returns a range without this form's resolution, so it is rebuilt the same
            // way as in the constructor to keep Input and Resolution consistent.
            inputRange = new TRange(IOType.Temperature, resolution, (double)inputRange.Lrv, (double)inputRange.Urv, inputRange.Unit);
            liInput.TailText = inputRange.ToLowerUpperString();
            liInput.TailAdditionalText = inputRange.UnitText;
            // With HART output of the input process value, the output range shares the input range
            // and must follow every input change.
            if (transmitterType == TransmitterType.HART && hartProcessType == HartProcessType.PV) outputRange = inputRange;
        }

        /// <summary>
        /// 출력을 변경할때 호출되는 이벤트 핸들러
        /// </summary>
        /// <param name="sender">개체</param>
        /// <param name="e">이벤트 정보</param>
        void liOutput_Click(object sender, EventArgs e)
        {
            using (TransmitterOutputForm from = new TransmitterOutputForm(transmitterType, outputRange))
            {
                if (from.ShowDialog() == DialogResult.OK)
                {
                    // Type and range change only after OK, so a cancelled dialog keeps the
                    // previous output.
                    if (from.TransmitterType == TransmitterType.Analog)
                    {
                        liOutput.TailText = from.Output.ToLowerUpperString();
                        liOutput.TailAdditionalText = from.Output.Unit.Name;
                        transmitterType = from.TransmitterType;
                        outputRange = from.Output;
                    }
                    else if (from.TransmitterType == TransmitterType.HART)
                    {
                        liOutput.TailText = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(from.ProcessType));
                        liOutput.TailAdditionalText = "HART";
                        switch (from.ProcessType)
                        {
                            case HartProcessType.PV: outputRange = inputRange; break;
                            case HartProcessType.PERCENT: outputRange = TransmitterInstrument.HARTPercentRange; break;
                            case HartProcessType.AO:
                            case HartProcessType.CA: outputRange = TransmitterInstrument.HARTOutputRagne; break;
                            default: outputRange = null; break;
                        }
                        // The process type is stored after outputRange has been derived from the
                        // choice in the dialog.
                        transmitterType = from.TransmitterType;
                        hartProcessType = from.ProcessType;
                    }

                }
            }
        }

        /// <summary>
        /// 전송 함수를 변경할 때 호출되는 이벤트 핸들러
        /// </summary>
        /// <param name="sender">개체</param>
        /// <param name="e">이벤트 정보</param>
        void liXferFunc_Click(object sender, EventArgs e)
        {

            RadioListForm.RadioListItem[] items = {
                new RadioListForm.RadioListItem(
                    StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(XferFunType.Linear)), (int)XferFunType.Linear),
                new RadioListForm.RadioListItem(
                    StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(XferFunType.SquareRoot)), (int)XferFunType.SquareRoot)
                    };

            using (RadioListForm from = new RadioListForm(liXferFunc.HeadText, items))
            {
                if (from.ShowDialog() == DialogResult.OK)
                {
                    // SelectedIndex is cast straight to XferFunType, so the item order here
                    // (Linear, then SquareRoot) must match the enum values.
                    xferFuncType = (XferFunType)from.SelectedIndex;
                    liXferFunc.TailText = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(xferFuncType));
                }
            }
        }

        /// <summary>
        /// 정확도를 변경할 때 호출되는 이벤트 핸들러
        /// </summary>
        /// <param name="sender">개체</param>
        /// <param name="e">이벤트 정보</param>
        void liAccuracy_Click(object sender, EventArgs e)
        {

            string[] accuracyArray = new string[TransmitterInstrument.AccuracyArray.Length];

            for (int i = 0; i < TransmitterInstrument.AccuracyArray.Length; i++)
            {
                accuracyArray[i] = string.Format("{0}%", TextConverter.Format(TransmitterInstrument.AccuracyArray[i], 3, false));
            }

            // This local shadows the accuracy field, which is why the field is written through
            // this.accuracy below.
            double accuracy = 0;

            using (RadioListForm from = new RadioListForm(liAccuracy.HeadText, accuracyArray, true))
            {
                if (from.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (from.IsCustomOption)
                    {
                        // A custom accuracy is kept to two decimals, e.g. 0.1234 becomes 0.12,
                        // while preset values are used as stored.
                        accuracy = Math.Round((double)from.CustomValue, 2);
                    }
                    else
                    {
                        accuracy = TransmitterInstrument.AccuracyArray[from.SelectedIndex];
                    }
                    // Accuracy is kept as text without the percent sign, and the sign is added
                    // only where it is shown or put into the error text.
                    this.accuracy = string.Format("{0}", TextConverter.Format(accuracy, 3, false));
                    liAccuracy.TailText = string.Format("{0}%", TextConverter.Format(accuracy, 3, false));
                }
            }
        }




        /// <summary>
        /// 분해능 항목을 선택했을 때 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void liResolution_Tapped(object sender, EventArgs e)
        {
            string[] resolutionArray = new string[3] { "1", "0.1", "0.01" };
            using (RadioListForm from = new RadioListForm(liResolution.HeadText, resolutionArray, false))
            {
                if (from.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // SelectedIndex 0, 1, 2 gives 0.1^0, 0.1^1, 0.1^2, i.e. 1, 0.1 and 0.01, so
                    // the order of resolutionArray must match these powers.
                    resolution = Math.Pow(0.1, from.SelectedIndex);
                    // The input range is rebuilt with the new resolution so that its decimals and
                    // the text shown for Input follow the chosen step.
                    inputRange = new TRange(IOType.Temperature, resolution, (double)inputRange.Lrv, (double)inputRange.Urv, inputRange.Unit);
                    liResolution.TailText = TextConverter.Format(resolution, inputRange.Decimals, false);
                    liInput.TailText = inputRange.ToLowerUpperString();
                }
            }
        }

        #endregion
    }
}
