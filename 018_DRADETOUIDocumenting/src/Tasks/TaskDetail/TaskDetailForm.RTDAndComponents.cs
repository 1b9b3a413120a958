/*
 * Drives RTD temperature tasks. It turns the form's fields into test settings, saves a new task or
 * updates the current one, configures the controller's temperature reference and the electrical
 * RTD channels, builds the running point list, and shows a modal TypicalTestForm for the run. The
 * run handlers call SaveRTDProfile, then GetRTDTaskParam, stopping if testInfo is null, then store
 * the task, then LoadRTDCH, stopping if it returns false, then GetRTDRunpointList. They share
 * testInfo, outputCHs, gragh and pointList as fields between these steps. After each run the
 * controller is set back through SetMeasure and RestoreControlParams. The form's designer layout
 * is also built here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Documenting;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Test;
using DRADETO.UI.HART;
using DRADETO.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
  public partial class TaskDetailForm : ucForm
  {
    /// <summary>
    /// Builds testInfo from the form's fields, or leaves it null when the two instruments disagree
    /// on unit.
    /// </summary>
    private void GetRTDTaskParam()
    {
      // Two instruments in one task must report in the same unit. A mismatch clears testInfo,
      // and callers stop.
      if (_firstInstrument != null && _secondInstrument != null && _firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id)
      {
        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_TwoDeviceUnitDiff"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        testInfo = null;
        return;
      }

      // The second setpoint list goes into the process settings only when a second instrument
      // exists.
      if (_secondInstrument != null)
      {
        processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes,
          (ushort)_readingInterval, _firstSetpoints, _secondSetpoints);
      }
      else
      {
        processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes,
          (ushort)_readingInterval, _firstSetpoints);
      }

      // Stability, control offset and device stability are differences, so they pass through
      // ConvertDiffToCelsius. The fifth argument is fixed at 100.
      standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability),
        (ushort)_stableTime, (float)ConvertDiffToCelsius(_controlOffset), 100f,
        _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);
      // testInfo is the result that the tapped handlers check for null.
      testInfo = new TTestInfo(processSetting, standardSetting);
    }      

    /// <summary>
    /// Returns false after showing a warning if the controller rejects the reference or the
    /// channels fail to load. Otherwise it sets decimals, unit, channels and stability, and returns
    /// true.
    /// </summary>
    private bool LoadRTDCH()
    {
      // _controlRefType 1 maps to External and 2 maps to Diff. Every other value, 0 included,
      // keeps Internal.
      TemperatureReference tempRef = TemperatureReference.Internal;
      if (_controlRefType == 1)
        tempRef = TemperatureReference.External;
      else if (_controlRefType == 2)
        tempRef = TemperatureReference.Diff;
      if(Controller.Entity.SetControlTemperatureReference(tempRef) == false)
      {
        // The inner-failure text is shown only when _controlRefType is 0. Any other type shows the
        // external-failure text.
        IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "DRADETO_Task_LoadInnerFailed" : "DRADETO_Task_LoadExtFailed"),
          StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      }
      else
      {
        int decimal_ = 0;
        if (tempRef == TemperatureReference.Internal)
        {
          // Controller decimals are the instrument's decimals plus one, capped at 2 on the
          // internal reference. For example, 0 gives 1 and 1 gives 2, while 3 is capped to 2.
          decimal_ = (_instrumentDecimal + 1) > 2 ? 2 : (_instrumentDecimal + 1);
          ControlConfigSettings.ControlResolution = decimal_;
          Controller.Entity.SetControllerDecimals(decimal_);
        }
        else
        {
          // External and Diff references allow one more digit, capped at 3. For example, 2 gives 3
          // and 4 is capped to 3.
          decimal_ = (_instrumentDecimal + 1) > 3 ? 3 : (_instrumentDecimal + 1);
          ControlConfigSettings.ExternalResolution = decimal_;
          Controller.Entity.SetControllerDecimals(decimal_, tempRef);
        }

        // When the controller's unit differs from the instrument's unit, the system temperature
        // unit is switched to the instrument's unit.
        if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
          SystemSettings.SystemTemperatureUnit = _instrumentUnit;

        if (_secondInstrument == null)
        {
          // With one instrument there is one output channel: CHA when _isFirstCH1 is true,
          // otherwise CHB.
          outputCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD };

          // The `as` cast expects an RTDInstrument. Any other type yields null, and the next line
          // throws.
          var instrument1 = _firstInstrument as RTDInstrument;
          // A CVD sensor is built from its R0, A, B and C coefficients. Any other type becomes an
          // RTD using the base sensor looked up in RtdBaseSensor and its R0.
          var sensor1 = instrument1.SensorInfo.SensorType == RTDSensorType.CVD ? ((TemperatureSensor)new CVDEquation(string.Empty, instrument1.SN, instrument1.SN,
            instrument1.SensorInfo.R0, instrument1.SensorInfo.A, instrument1.SensorInfo.B, instrument1.SensorInfo.C))
            : (new RTD(RTDInstrument.RtdBaseSensor[instrument1.SensorInfo.SensorType], instrument1.SensorInfo.R0, instrument1.SN, string.Empty, instrument1.SN));
          // The channel group must match the channel chosen above, and the instrument's wiring
          // value is cast to Wires.
          var param1 = new RTDParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, (Wires)instrument1.RTDWiredType, sensor1, instrument1.SN);

          if (Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, param1) == false)
          {
            IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"),
              StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
          }

          // The channel temperature decimals are capped at 2 whatever the reference.
          decimal_ = (_instrumentDecimal + 1) > 2 ? 2 : (_instrumentDecimal + 1);
          ElectricitySettings.CHTemperatureResolution = decimal_;
          Electricity.Entity.SetCH1TempDecimals(decimal_);
        }
        else
        {
          // The first instrument takes the channel chosen by _isFirstCH1 and the second takes the
          // other one. For example, when _isFirstCH1 is false the first goes to CHB and the second
          // to CHA.
          outputCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD,
                                          _isFirstCH1 ? ElectricalChannel.CHB_RTD : ElectricalChannel.CHA_RTD  };

          var instrument1 = _firstInstrument as RTDInstrument;
          var instrument2 = _secondInstrument as RTDInstrument;
          var sensor1 = instrument1.SensorInfo.SensorType == RTDSensorType.CVD ? ((TemperatureSensor)new CVDEquation(string.Empty, instrument1.SN, instrument1.SN,
            instrument1.SensorInfo.R0, instrument1.SensorInfo.A, instrument1.SensorInfo.B, instrument1.SensorInfo.C))
            : (new RTD(RTDInstrument.RtdBaseSensor[instrument1.SensorInfo.SensorType], instrument1.SensorInfo.R0, instrument1.SN, string.Empty, instrument1.SN));
          var sensor2 = instrument2.SensorInfo.SensorType == RTDSensorType.CVD ? ((TemperatureSensor)new CVDEquation(string.Empty, instrument2.SN, instrument2.SN,
            instrument2.SensorInfo.R0, instrument2.SensorInfo.A, instrument2.SensorInfo.B, instrument2.SensorInfo.C))
            : (new RTD(RTDInstrument.RtdBaseSensor[instrument2.SensorInfo.SensorType], instrument2.SensorInfo.R0, instrument2.SN, string.Empty, instrument2.SN));
          var param1 = new RTDParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, (Wires)instrument1.RTDWiredType, sensor1, instrument1.SN);
          // The second instrument's group mirrors the first one's, so it matches outputCHs[1].
          var param2 = new RTDParams(_isFirstCH1 ? ChannelGroup.CHB : ChannelGroup.CHA, (Wires)instrument2.RTDWiredType, sensor2, instrument2.SN);

          if (Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, param1, outputCHs[1] as ElectricalChannel, param2) == false)
          {
            IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"),
              StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
          }

          decimal_ = (_instrumentDecimal + 1) > 2 ? 2 : (_instrumentDecimal + 1);
          ElectricitySettings.CHTemperatureResolution = decimal_;
          Electricity.Entity.SetCH1TempDecimals(decimal_);
          // Both channels get the same decimals.
          Electricity.Entity.SetCH2TempDecimals(decimal_);
        }

        // Channel stability options are pushed only when the stability type is not Reference.
        // ReUpdateSamples runs after the new options are stored.
        if (stabilityProfile.StableType != StabilityCriteria.Reference)
        {
          var options = new ElectricityStabilityOptions((float)_deviceStability, _deviceStableTime / 60);
          ElectricitySettings.ChannelStabilityOptions = options;
          Electricity.Entity.ReUpdateSamples();
        }
        return true;
      }
    }
    
    #region Private Methods

    private static TValue GetContactSetValue(TContactRunningPoint o) => o.SetValue;

    private static double GetPointSetValueAsDouble(TPoint point) => point.SetValue.ToDouble();

    private static TValue GetContactSetValue2(TContactRunningPoint o) => o.SetValue;

    private static TValue GetContactSetValue3(TContactRunningPoint o) => o.SetValue;

    private static TValue GetContactSetValue4(TContactRunningPoint o) => o.SetValue;

    private static TValue GetContactSetValue5(TContactRunningPoint o) => o.SetValue;


    /// <summary>
    /// Sets the wiring picture and builds the running point list, bounded by the controller's
    /// setpoint limits.
    /// </summary>
    private void GetRTDRunpointList()
    {
      if (_secondInstrument == null)
      {
        // With a single instrument, the picture follows the channel in use.
        gragh = _isFirstCH1 ? ImagesManager.RTD_CH1 : ImagesManager.RTD_CH2;

        pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime,
        (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
      }
      else
      {
        gragh = ImagesManager.RTD_Both;

        pointList = new TRunningPointList(_firstSetpoints, _secondSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime,
          (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
      }
    }

    /// <summary>
    /// Creates the task without running it and closes the form with OK.
    /// </summary>
    private void NewRTDTask_Tapped(object sender, EventArgs e)
    {
      SaveRTDProfile();

      GetRTDTaskParam();
      if (testInfo == null) return;
      // _task.Instruments is read before _task is replaced, so the new task keeps the current
      // instruments.
      _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
      TableTasks.Add(_task);
      DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// The task is added before the channels load. If LoadRTDCH fails, the task stays saved and
    /// this form stays open.
    /// </summary>
    private void btnNewExecuteRTDTask_Tapped(object sender, EventArgs e)
    {
      SaveRTDProfile();

      GetRTDTaskParam();
      if (testInfo == null) return;
      _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
      TableTasks.Add(_task);

      if (!LoadRTDCH())
        return;

      GetRTDRunpointList();
      var runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
      var form = new TypicalTestForm(_task.Name, runningInfo);
      // ShowDialog blocks until the run form closes, and the run form is disposed right after.
      form.ShowDialog();
      form.Dispose();
      form = null;

      // These two controller calls follow every completed run in this partial.
      Controller.Entity.SetMeasure();
      Controller.Entity.RestoreControlParams();
      DialogResult = DialogResult.OK;
    }


    /// <summary>
    /// Edits the existing task in place and stores it with Update rather than Add. DialogResult is
    /// not set, so this form stays open after the run.
    /// </summary>
    private void RunRTDTask_Tapped(object sender, EventArgs e)
    {
      SaveRTDProfile();

      GetRTDTaskParam();
      if (testInfo == null) return;
      _task.Name = _taskName;
      _task.Notes = _taskNote;
      _task.TestInfo = testInfo;
      TableTasks.Update(_task);

      if (!LoadRTDCH())
        return;

      GetRTDRunpointList();
      var runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
      var form = new TypicalTestForm(_task.Name, runningInfo);
      form.ShowDialog();
      form.Dispose();
      form = null;

      Controller.Entity.SetMeasure();
      Controller.Entity.RestoreControlParams();

      HighTemTip();
    }

    /// <summary>
    /// Follows the same steps as btnNewExecuteRTDTask_Tapped: add a new task, load channels, run,
    /// then close with OK.
    /// </summary>
    private void ExecuteRTDTask_Tapped(object sender, EventArgs e)
    {
      SaveRTDProfile();

      GetRTDTaskParam();
      if (testInfo == null) return;
      _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
      TableTasks.Add(_task);

      if (!LoadRTDCH())
        return;

      GetRTDRunpointList();
      var runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
      var form = new TypicalTestForm(_task.Name, runningInfo);
      form.ShowDialog();
      form.Dispose();
      form = null;

      Controller.Entity.SetMeasure();
      Controller.Entity.RestoreControlParams();
      DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Skips SaveRTDProfile and does not store the task. The run receives the result point lists
    /// already held in _result and _otherResult.
    /// </summary>
    private void ContinueRTDTask_Tapped(object sender, EventArgs e)
    {
      GetRTDTaskParam();
      if (testInfo == null) return;

      if (!LoadRTDCH())
        return;

      GetRTDRunpointList();
      TRunningInfo runningInfo = null;
      // With two or more instruments, the result lists are passed in task instrument order.
      // _result goes first when its DUTId is the first instrument's Id, otherwise _otherResult
      // goes first.
      if (_task.InstrumentsCount >= 2)
      {
        if (_result.DUTId == _task.Instruments[0].Id)
          runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _otherResult.ResultData.ProcessResultPointLists);
        else
          runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _otherResult.ResultData.ProcessResultPointLists, _result.ResultData.ProcessResultPointLists);
      }
      else
      {
        runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists);
      }

      var form = new TypicalTestForm(_task.Name, runningInfo);
      form.ShowDialog();
      form.Dispose();
      form = null;

      Controller.Entity.SetMeasure();
      Controller.Entity.RestoreControlParams();

      HighTemTip();
    }
    #endregion
    #region Override Methods
    /// <summary>
    /// The components container is disposed only on an explicit dispose, before the base form
    /// releases its own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
    #region Ininitialize Components
    /// <summary>
    /// A 540 by 480 panel sits left of a toolbar at x 540 in a 640 by 480 client area. The toolbar
    /// stacks 80 by 80 buttons at y 80, 160, 240 and 320. btnResultView and btnNewExecute share y
    /// 320, and btnNewExecute and btnHart start hidden with no Tapped handler attached here.
    /// </summary>
    private void InitializeComponent()
    {
      this.toolBar = new DRADETO.UI.Components.ucToolBar();
      this.btnCopy = new ucToolButton();
      this.btnResultView = new ucToolButton();
      this.pnl = new DRADETO.Windows.Forms.ucPanel();
      this.btnHart = new ucToolButton();
      this.btnDelete = new ucToolButton();
      this.btnNewExecute = new ucToolButton();
      this.toolBar.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolBar
      // 
      this.toolBar.AutoScroll = true;
      this.toolBar.Controls.Add(this.btnCopy);
      this.toolBar.Controls.Add(this.btnResultView);
      this.toolBar.Controls.Add(this.btnDelete);
      this.toolBar.Controls.Add(this.btnHart);
      this.toolBar.Controls.Add(this.btnNewExecute);
      this.toolBar.Location = new System.Drawing.Point(540, 0);
      this.toolBar.Name = "toolBar";
      this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Back;
      // 
      // btnCopy
      // 
      this.btnCopy.IsDownBorder = true;
      this.btnCopy.Location = new System.Drawing.Point(10, 80);
      this.btnCopy.Name = "btnCopy";
      this.btnCopy.Size = new System.Drawing.Size(80, 80);
      this.btnCopy.TabIndex = 1;
      this.btnCopy.TransParent = false;
      this.btnCopy.Tapped += new System.EventHandler(this.btnCopy_Tapped);
      // 
      // btnResultView
      // 
      this.btnResultView.IsUpBorder = true;
      this.btnResultView.Location = new System.Drawing.Point(10, 320);
      this.btnResultView.Name = "btnResultView";
      this.btnResultView.Size = new System.Drawing.Size(80, 80);
      this.btnResultView.TabIndex = 2;
      this.btnResultView.TransParent = false;
      this.btnResultView.Tapped += new System.EventHandler(this.btnResultView_Tapped);
      // 
      // pnl
      // 
      this.pnl.AutoScroll = true;
      this.pnl.Location = new System.Drawing.Point(0, 0);
      this.pnl.Name = "pnl";
      this.pnl.Size = new System.Drawing.Size(540, 480);
      // 
      // btnDelete
      // 
      this.btnDelete.IsDownBorder = true;
      this.btnDelete.Location = new System.Drawing.Point(10, 160);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new System.Drawing.Size(80, 80);
      this.btnDelete.TabIndex = 3;
      this.btnDelete.TransParent = false;
      this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);
      // 
      // btnNewExecute
      // 
      this.btnNewExecute.IsDownBorder = true;
      this.btnNewExecute.Location = new System.Drawing.Point(10, 320);
      this.btnNewExecute.Name = "btnNewExecute";
      this.btnNewExecute.Visible = false;
      this.btnNewExecute.Size = new System.Drawing.Size(80, 80);
      this.btnNewExecute.TabIndex = 3;      
      this.btnNewExecute.TransParent = false;
      // 
      // btnHart
      // 
      this.btnHart.IsDownBorder = true;
      this.btnHart.Location = new System.Drawing.Point(10, 240);
      this.btnHart.Name = "btnHart";
      this.btnHart.Visible = false;
      this.btnHart.Size = new System.Drawing.Size(80, 80);
      this.btnHart.TabIndex = 3;
      this.btnHart.TransParent = false;
      // 
      // TaskDetailForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.Controls.Add(this.pnl);
      this.Controls.Add(this.toolBar);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "TaskDetailForm";
      this.Text = "TaskDetailForm";
      this.toolBar.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
