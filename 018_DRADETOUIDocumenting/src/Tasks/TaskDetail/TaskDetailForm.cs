/*
 * Builds and lays out the task detail form's scrollable list of settings for two kinds of task.
 * For an empty task, the settings come from the stored task. For a digital display instrument
 * task, they come either from a JSON template file or from the stored task, depending on the
 * creation mode. Each Initialize method first fills the private setting fields, then creates list
 * items parented to pnl, then calls its Relayout method, which stacks the visible items top-down
 * and updates the panel's scroll range. SaveDigitalProfile writes the current field values back to
 * the same JSON file that InitializeDigitalComponent reads, so the fields are state shared by the
 * load, layout and save steps.
 */
using DRADETO.Core.Module;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Tasks.Profile;
using DRADETO.Windows.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    /// <summary>
    /// 任务详情窗口
    /// </summary>
    public partial class TaskDetailForm : ucForm
    {

        #region Private Fields

        private DocumentSettingProfile stabilityProfile;

        // 界面组件
        private ucLabel lblBasicInfo;
        private ucListItem liBasicInfo;
        private ucLabel lblControlSetting;
        private ucListItem liControlSetting;
        /// <summary>
        /// It is a list item, not a label, and InitializeEmptyComponent wires its Tapped event.
        /// </summary>
        private ucListItem lblDeviceSetting;
        private ucListItem liDevice1;
        private ucListItem liDevice2;
        private ucListItem liDeviceSetting;
        /// <summary>
        /// Reused across layouts. In EmptyRelayout it picks the CH1/CH2 channel of the first
        /// instrument, while DigitalRelayout overwrites its HeadText to show the first contact or
        /// the analog output info.
        /// </summary>
        private ucListOptionsItem liDevice1CH;
        /// <summary>
        /// Channel picker for the second instrument in the empty layout. DigitalRelayout reuses it
        /// for the second contact when the instrument has exactly two contacts.
        /// </summary>
        private ucListOptionsItem liDevice2CH;
        private ucLabel lblSetpoints;
        private ucListItem liSetpoints;
        private ucListItem liIndicationEnable;
        private ucListItem liContactEnable;
        private ucListItem liOutputEnable;
        /// <summary>
        /// Two options: index 0 for VoltageType.Voltage12 and index 1 for any other value. It is
        /// shown only when the analog output unit is volts.
        /// </summary>
        private ucListOptionsItem liVoltageType;
        private ucListItem liControlSlewRate;
        private ucToolBar toolBar;
        private ucToolButton btnCopy;
        private ucToolButton btnResultView;
        private ucPanel pnl;
        private ucToolButton btnHart;
        private ucToolButton btnDelete;
        private ucToolButton btnNewExecute;

        // 基本综合选项参数
        private CreationMode _creationMode;                         // 创建模式（新建/编辑）
        private int _instrumentCount;                               // 仪表设备数量
        private TInstrument _firstInstrument;                       // 第一组设备实例绑定对象
        /// <summary>
        /// Null when the task has a single instrument. The second device rows and the second
        /// setpoint list are only created or filled when it is non-null.
        /// </summary>
        private TInstrument _secondInstrument;                      // 第二组设备实例绑定对象
        private InstrumentCategory _taskCategory;                   // 任务分类
        private TemperatureUnit _instrumentUnit;                    // 仪表温度单位
        private int _instrumentDecimal;                             //仪表的温度单位正确的小数位数
        private RTDTaskProfile _rtdProfile;                         // RTD快速任务模板
        private BimetallicTaskProfile _bimetalProfile;              // 双金属温度计快速任务模板
        private DigitalTaskProfile _digitalProfile;                 // 电子温度计快速任务模板
        private FilledTaskProfile _filledProfile;                   // 充液温包式温度计快速任务模板
        private LiquidTaskProfile _liquidProfile;                   // 液位仪快速任务模板
        private SurfaceTaskProfile _surfaceProfile;                 // 表面温度计快速任务模板
        private SwitchTaskProfile _switchProfile;                   // 开关温度计快速任务模板
        private TCTaskProfile _tcProfile;                           // 热电偶快速任务模板
        private TemperatureControllerTaskProfile _temControlProfile;//温度控制器快速任务模板
        private ThermisterTaskProfile _thermisterProfile;           // 热敏电阻温度计快速任务模板
        private TransformerWindingTaskProfile _transformerProfile;  // 变压器绕组温度计快速任务模板
        private TransmitterTaskProfile _transmitterProfile;         // 温度变送器快速任务模板
        private TTask _task;                                        // 当前任务
        private TResult _result;                                    // 第一组设备当前任务结果
        private TResult _otherResult;                               // 第二组设备任务结果

        // 当前任务测试详细参数数据
        private string _taskName;               // 任务名
        private string _taskNote;               // 任务备注
        private ProcessMode _stroke;            // 测试类型（上行/下行）
        private int _repeat;                    // 循环次数
        private int _dwellTime;                 // 停顿时间(s)
        private int _readingTimes;              // 读数次数
        private int _readingInterval;           // 读数间隔(s)
        private byte _controlRefType;           // 稳定操作设置（设定值/读取值）
        private double _controlOffset;          // 控制偏移量(值单位)
        private double _stability;              // 控制波动(值单位)   
        private int _stableTime;                // 控制稳定时间(s)
        private double _controlSlewRate;        // 控制斜率(值单位)
        private double _deviceStability;        // 设备稳定波动(值单位)
        private int _deviceStableTime;          // 设备稳定时间(s)
        /// <summary>
        /// Also fixes the second instrument's channel: when true the first group gets CH1 and the
        /// second CH2, when false the reverse.
        /// </summary>
        private bool _isFirstCH1;               // 是否首组设备为CH1
        private VoltageType _voltageType;       // 电压类型

        // 仅温度数字显示仪专用
        private bool _indicationEnable;         // 输入测试是否启用
        private bool _contactEnable;            // 接点测试是否启用
        private bool _analogOutEnable;          // 模拟量输出是否启用
        /// <summary>
        /// Number of contacts read from the first instrument in DigitalRelayout. Zero hides the
        /// contact rows, and exactly 2 adds the second contact row.
        /// </summary>
        private int _contactCount;

        // 新建任务时，在详情表单生成各个组件初始配置数据
        private TProcessTestSettings processSetting;
        private TStandardSettings standardSetting;
        private TTestInfo testInfo;
        private TRunningPointList pointList;   // 测试点
        private BaseChannel[] outputCHs;
        private double firstContactLower;      // 第一接点下限
        private double firstContactUpper;      // 第一接点上限
        private double secondContactUpper;     //YD仪表第二接点上限
        private double secondContactLower;     // YD仪表第二接点下限

        #endregion Private Fields

        #region Private Methods

        /// <summary>
        /// 空任务组件初始化函数
        /// </summary>
        private void InitializeEmptyComponent()
        {
            // Empty tasks get no bottom action button, so nothing can be run from this form for
            // them.
            toolBar.BottomButton.Visible = false;
            _taskName = _task.Name;
            _taskNote = _task.Notes;
            _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
            _repeat = _task.TestInfo.ProcessSetting.Repeats;
            _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
            _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
            _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
            _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
            // Stability, offset and device stability go through ConvertDiffToInsUnit so the form
            // shows them in the instrument's unit. Times and counts are taken as stored.
            _stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance); ;
            _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
            _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation); ;
            _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance); ;
            _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
            _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh1;
            // AddRange appends, so the setpoint lists must be empty before this call; a second
            // call would duplicate every point.
            _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
            // Second group setpoints are only loaded when a second instrument exists, matching the
            // second device rows created below.
            if (_secondInstrument != null)
                _secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);

            // 基本综合选项参数组件初始化
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            // The heights set here (55, 60, 40) are what EmptyRelayout adds up to compute the
            // scroll range.
            lblDeviceSetting = new ucListItem { Size = new System.Drawing.Size(530, 55) };
            lblDeviceSetting.HeadText = StringsManager.GetString("DRADETO_Task_DeviceSetting");
            lblDeviceSetting.Tapped += lblDeviceSetting_Tapped;
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = pnl;
            liDevice1 = new ucListItem { Size = new System.Drawing.Size(530, 60) };
            liDevice1.BindingObject = _firstInstrument;
            liDevice1.OnDrawItem += liDevice_OnDraw;
            liDevice1.Tapped += liDevice_Tapped;
            liDevice1.Parent = pnl;
            liDevice1CH = new ucListOptionsItem { Size = new System.Drawing.Size(530, 55) };
            liDevice1CH.HeadText = _firstInstrument.Name;
            liDevice1CH.OptionCount = 2;
            liDevice1CH.Border = true;
            liDevice1CH.OptionsTexts = new string[] { "CH1", "CH2" };
            // Selected index mirrors _isFirstCH1: true selects CH1 at index 0.
            liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
            liDevice1CH.OnOptionsSelectedChanged += liDevice1CH_OnOptionsSelectedChanged;
            liDevice1CH.Parent = pnl;
            if (_secondInstrument != null)
            {
                liDevice2 = new ucListItem { Size = new System.Drawing.Size(530, 60) };
                liDevice2.BindingObject = _secondInstrument;
                liDevice2.OnDrawItem += liDevice_OnDraw;
                liDevice2.Tapped += liDevice_Tapped;
                liDevice2.Parent = pnl;
                liDevice2CH = new ucListOptionsItem { Size = new System.Drawing.Size(530, 55) };
                liDevice2CH.HeadText = _secondInstrument.Name;
                liDevice2CH.OptionCount = 2;
                liDevice2CH.Border = true;
                liDevice2CH.OptionsTexts = new string[] { "CH1", "CH2" };
                // Opposite of the first picker. With _isFirstCH1 true the second instrument shows
                // CH2 (index 1), so the two groups start on different channels.
                liDevice2CH.SelectedIndex = _isFirstCH1 ? 1 : 0;
                liDevice2CH.OnOptionsSelectedChanged += liDevice2CH_OnOptionsSelectedChanged;
                liDevice2CH.Parent = pnl;
            }
            liDeviceSetting = new ucListItem { Size = new System.Drawing.Size(530, 40) };
            liDeviceSetting.OnDrawItem += liDeviceSetting_OnDraw;
            liDeviceSetting.Tapped += liDeviceSetting_Tapped;
            liDeviceSetting.Parent = pnl;
            // Layout runs only after every item exists, since EmptyRelayout positions all of them.
            EmptyRelayout();
        }

        /// <summary>
        /// 空任务组件布局函数
        /// </summary>
        private void EmptyRelayout()
        {
            // Layout is suspended while positions change and resumed at the end. height
            // accumulates each placed item's height to give the next item's top, all at x = 5.
            pnl.SuspendLayout();
            int height = 0;
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new System.Drawing.Point(5, height);
            height += lblBasicInfo.Height;
            liBasicInfo.Visible = true;
            liBasicInfo.Location = new System.Drawing.Point(5, height);
            height += liBasicInfo.Height;
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new System.Drawing.Point(5, height);
            height += lblControlSetting.Height;
            liControlSetting.Visible = true;
            liControlSetting.Location = new System.Drawing.Point(5, height);
            height += liControlSetting.Height;
            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new System.Drawing.Point(5, height);
            height += lblDeviceSetting.Height;
            liDevice1.Visible = true;
            liDevice1.Location = new System.Drawing.Point(5, height);
            height += liDevice1.Height;
            if (_secondInstrument != null)
            {
                liDevice2.Visible = true;
                liDevice2.Location = new System.Drawing.Point(5, height);
                height += liDevice2.Height;
            }
            liDeviceSetting.Visible = true;
            liDeviceSetting.Location = new System.Drawing.Point(5, height);
            height += liDeviceSetting.Height;
            // Channel pickers are placed below the device setting row, first instrument then
            // second.
            liDevice1CH.Visible = true;
            liDevice1CH.Location = new System.Drawing.Point(5, height);
            height += liDevice1CH.Height;
            if (_secondInstrument != null)
            {
                liDevice2CH.Visible = true;
                liDevice2CH.Location = new System.Drawing.Point(5, height);
                height += liDevice2CH.Height;
            }
            // Passes the panel height and the total stacked height with a minimum of 0. Unlike
            // DigitalRelayout, this layout starts from the top instead of keeping the current
            // scroll position.
            pnl.SetScrollInfo(new SCROLLINFO(pnl.Height, 0, height));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// 数字显示仪任务组件初始化函数
        /// </summary>
        private void InitializeDigitalComponent()
        {
            // Default template used when the JSON file is missing. If the file exists, its
            // deserialized contents replace this object entirely.
            _digitalProfile = new DigitalTaskProfile();
            // 首先如果详情文件存在
            if (File.Exists(DRADETO.UI.Documenting.Tasks.Profile.DigitalTaskProfile.FILEPATH))
            {
                using (StreamReader reader = new StreamReader(DRADETO.UI.Documenting.Tasks.Profile.DigitalTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    _digitalProfile = serializer.Deserialize(reader, typeof(DRADETO.UI.Documenting.Tasks.Profile.DigitalTaskProfile)) as DRADETO.UI.Documenting.Tasks.Profile.DigitalTaskProfile;
                }
            }

            // 新建或执行任务读取模板
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                // New and Execute both build settings from the template. They differ in which
                // handler the bottom button gets, and New also shows btnNewExecute with its own
                // handler.
                if (_creationMode == CreationMode.New)
                {
                    // 生成执行按钮
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    // Handlers are added with +=, so this method must run once per form; a second
                    // call would attach each handler again and fire it twice.
                    btnNewExecute.Tapped += new EventHandler(btnNewExecuteDigitalTask_Tapped);
                    toolBar.BottomButton.Tapped += new EventHandler(NewDigitalTask_Tapped);
                }
                else toolBar.BottomButton.Tapped += new EventHandler(ExecuteDigitalTask_Tapped);

                // The task name is derived from the template name by
                // TaskHelper.GenerateNameIncreasedByNumber, and the note always starts empty in
                // these modes.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_digitalProfile.Name);
                _taskNote = "";
                _stroke = _digitalProfile.Stroke;
                _repeat = _digitalProfile.Repeat;
                _dwellTime = _digitalProfile.DwellTime;
                _readingTimes = _digitalProfile.ReadingTimes;
                _readingInterval = _digitalProfile.ReadingInterval;
                _controlRefType = _digitalProfile.ControllerRefType;
                _stability = ConvertDiffToInsUnit(_digitalProfile.Stability);
                
                _stableTime = _digitalProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_digitalProfile.ControlOffset);
                _controlSlewRate = ConvertDiffToInsUnit(_digitalProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_digitalProfile.DeviceStability);
                _deviceStableTime = _digitalProfile.DeviceStableTime;
                _isFirstCH1 = _digitalProfile.IsFirstCH1Group;
                // Analog output and contact tests start disabled here whatever the template says,
                // so DigitalRelayout first shows only the enable rows.
                _analogOutEnable = false;
                _contactEnable = false;
                _voltageType = _digitalProfile.VoltageType;
                // Template setpoints pass through TaskHelper.GetCalPoints with the instrument's
                // decimal count before being appended.
                _firstSetpoints.AddRange(DRADETO.Documenting.Tools.TaskHelper.GetCalPoints(_digitalProfile.FirstSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                // Edit and Continue read the settings from the stored task. Edit wires
                // RunDigitalTask_Tapped and Continue wires ContinueDigitalTask_Tapped to the
                // bottom button.
                if (_creationMode == CreationMode.Edit) toolBar.BottomButton.Tapped += new EventHandler(RunDigitalTask_Tapped);
                else toolBar.BottomButton.Tapped += new EventHandler(ContinueDigitalTask_Tapped);

                _taskName = _task.Name;
                _taskNote = _task.Notes;
                _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
                _repeat = _task.TestInfo.ProcessSetting.Repeats;
                _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
                _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
                _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                _stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                // Slew rate comes from the first contact test setting when that list is non-null
                // and non-empty, otherwise from the template's ControlSpeed. For example, an empty
                // list falls back to the template value. Either way the result is converted to the
                // instrument unit.
                _controlSlewRate = ConvertDiffToInsUnit(_task.TestInfo.ContactTestSettingList != null && _task.TestInfo.ContactTestSettingList.Count > 0 ? _task.TestInfo.ContactTestSettingList[0].SlewRate : _digitalProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh1;
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                // Voltage type is taken from the template even in these modes, since the stored
                // task is not read for it.
                _voltageType = _digitalProfile.VoltageType;
                _analogOutEnable = _task.TestInfo.AnalogEnable;
                _contactEnable = _task.TestInfo.ContactEnable;
            }

            // 基本综合选项参数组件初始化
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            // The shared rows are built by these helpers before the digital-only output and
            // voltage rows below.
            InitialContactDeviceComponent();
            liOutputEnable = new ucListItem { Size = new System.Drawing.Size(530, 40) };
            liOutputEnable.OnDrawItem += liOutputEnable_OnDrawItem;
            liOutputEnable.HeadText = StringsManager.GetString("DRADETO_Task_AnalogOutputTest");
            liOutputEnable.Tapped += liOutputEnable_Tapped;
            liOutputEnable.BackColor = ThemesManager.Theme.ListDarkBackClr;
            liOutputEnable.Parent = pnl;
            liVoltageType = new ucListOptionsItem { Size = new System.Drawing.Size(530, 55) };
            liVoltageType.HeadText = DRADETO.Resources.StringsManager.GetString("DRADETO_Task_VoltageType");
            liVoltageType.OptionCount = 2;
            liVoltageType.Border = true;
            liVoltageType.OptionsTexts = new string[] { "12V", "30V" };
            // Index 0 (12V) only for VoltageType.Voltage12; every other value maps to index 1
            // (30V).
            liVoltageType.SelectedIndex = _voltageType == VoltageType.Voltage12 ? 0 : 1;
            liVoltageType.OnOptionsSelectedChanged += liVoltageType_OnOptionsSelectedChanged;
            liVoltageType.Parent = pnl;

            // 设定点组件初始化
            InitialSetpointsComponent();
            // Layout runs last, after every row it positions has been created.
            DigitalRelayout();
        }

        /// <summary>
        /// 数字显示仪任务组件布局函数
        /// </summary>
        private void DigitalRelayout()
        {
            pnl.SuspendLayout();
            // Keeps the current scroll position: items start at -old, so the view does not jump
            // when rows are shown or hidden. For example, with old = 120 the first label is placed
            // at y = -120.
            int old = pnl.GetScrollInfo().nPos;
            int height = -old;
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new System.Drawing.Point(5, height);
            height += lblBasicInfo.Height;
            liBasicInfo.Visible = true;
            liBasicInfo.Location = new System.Drawing.Point(5, height);
            height += liBasicInfo.Height;
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new System.Drawing.Point(5, height);
            height += lblControlSetting.Height;
            liControlSetting.Visible = true;
            liControlSetting.Location = new System.Drawing.Point(5, height);
            height += liControlSetting.Height;
            // The indication test flag is set to true on every digital relayout.
            _indicationEnable = true;
            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new System.Drawing.Point(5, height);
            height += lblDeviceSetting.Height;
            liDevice1.Visible = true;
            liDevice1.Location = new System.Drawing.Point(5, height);
            height += liDevice1.Height;
            liDeviceSetting.Visible = false; // 暂不支持第二通道

            // Precondition: _firstInstrument must be a DigitGaugeInstrument, because the result of
            // the as-cast is dereferenced directly here and in the branches below.
            _contactCount = (_firstInstrument as DRADETO.Documenting.Instruments.DigitGaugeInstrument).ContactCount;
            // Three exclusive cases: instruments with contacts show contact rows, otherwise
            // instruments with output enabled show analog output rows, otherwise neither. Contacts
            // take priority, so an instrument with both gets only the contact rows.
            if (_contactCount > 0)
            {
                liContactEnable.Visible = true;
                liContactEnable.Location = new System.Drawing.Point(5, height);
                height += liContactEnable.Height;

                if (_contactEnable)
                {
                    // With contact testing on, the slew rate row and one row per contact are
                    // added. liDevice1CH and liDevice2CH are relabeled to describe the contacts.
                    liControlSlewRate.Visible = true;
                    liControlSlewRate.Location = new System.Drawing.Point(5, height);
                    height += liControlSlewRate.Height;
                    liDevice1CH.HeadText = (_firstInstrument as DRADETO.Documenting.Instruments.DigitGaugeInstrument).FirstContact.ToString();
                    liDevice1CH.Visible = true;
                    liDevice1CH.Location = new System.Drawing.Point(5, height);
                    height += liDevice1CH.Height;
                    // Only a count of exactly 2 adds the second row; a count of 1 leaves
                    // liDevice2CH untouched.
                    if (_contactCount == 2)
                    {
                        liDevice2CH.HeadText = (_firstInstrument as DRADETO.Documenting.Instruments.DigitGaugeInstrument).SecondContact.ToString();
                        liDevice2CH.Visible = true;
                        liDevice2CH.Location = new System.Drawing.Point(5, height);
                        height += liDevice2CH.Height;
                    }
                }
                else
                {
                    liControlSlewRate.Visible = false;
                    liDevice1CH.Visible = false;
                    if (_contactCount == 2) liDevice2CH.Visible = false;
                }
                // Output and voltage rows are hidden whenever the instrument has contacts.
                liOutputEnable.Visible = liVoltageType.Visible = false;
            }
            else if ((_firstInstrument as DRADETO.Documenting.Instruments.DigitGaugeInstrument).IsOutEnable)
            {
                liOutputEnable.Visible = true;
                liOutputEnable.Location = new System.Drawing.Point(5, height);
                height += liOutputEnable.Height;

                if (_analogOutEnable)
                {
                    // liDevice1CH now describes the analog output instead of a channel or a
                    // contact.
                    liDevice1CH.HeadText = (_firstInstrument as DRADETO.Documenting.Instruments.DigitGaugeInstrument).AnalogOutputInfo.ToString();
                    liDevice1CH.Visible = true;
                    liDevice1CH.Location = new System.Drawing.Point(5, height);
                    height += liDevice1CH.Height;
                    // Voltage type is offered only when the output unit's Id equals the volt
                    // unit's Id; any other unit hides the row.
                    if ((_firstInstrument as DRADETO.Documenting.Instruments.DigitGaugeInstrument).AnalogOutputInfo.Unit.Id == ElectricUnit.V.Id)
                    {
                        liVoltageType.Visible = true;
                        liVoltageType.Location = new System.Drawing.Point(5, height);
                        height += liVoltageType.Height;
                    }
                    else liVoltageType.Visible = false;
                }
                else liDevice1CH.Visible = liVoltageType.Visible = false;
                // Contact rows are hidden in the analog output case.
                liContactEnable.Visible = liDevice2CH.Visible = false;
            }
            else
            {
                liControlSlewRate.Visible = false;
                liContactEnable.Visible = liDevice1CH.Visible = liDevice2CH.Visible = liOutputEnable.Visible = liVoltageType.Visible = false;
            }

            lblSetpoints.Visible = true;
            lblSetpoints.Location = new System.Drawing.Point(5, height);
            height += lblSetpoints.Height;
            liSetpoints.Visible = true;
            liSetpoints.Location = new System.Drawing.Point(5, height);
            height += liSetpoints.Height;

            // old is passed back with the panel height, and height + old is the full content
            // height because height began at -old. For example, old = 120 and a final height of
            // 500 give 620.
            pnl.SetScrollInfo(new SCROLLINFO(old, pnl.Height, 0, height + old));
            pnl.ResumeLayout();
        }       

        /// <summary>
        /// 保存数字温度显示仪任务参数
        /// </summary>
        private void SaveDigitalProfile()
        {
            // Copies the form's current settings into the template. Tolerances, offset and slew
            // rate are converted back with ConvertDiffToCelsius, the counterpart of the
            // ConvertDiffToInsUnit calls used when loading.
            _digitalProfile.Name = _taskName;
            _digitalProfile.Stroke = _stroke;
            _digitalProfile.Repeat = _repeat;
            _digitalProfile.DwellTime = _dwellTime;
            _digitalProfile.ReadingTimes = _readingTimes;
            _digitalProfile.ReadingInterval = _readingInterval;
            _digitalProfile.ControllerRefType = _controlRefType;
            _digitalProfile.Stability = ConvertDiffToCelsius(_stability);
            _digitalProfile.StableTime = _stableTime;
            _digitalProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _digitalProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _digitalProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _digitalProfile.DeviceStableTime = _deviceStableTime;
            _digitalProfile.IsFirstCH1Group = _isFirstCH1;
            // Setpoints are turned back into an array by TaskHelper.GetSetpointsArray. The note,
            // voltage type and the analog and contact enable flags are not copied, so the file
            // keeps its earlier values for the template fields among them.
            _digitalProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            // append is false, so each save overwrites the file with the whole serialized
            // template.
            using (StreamWriter write = new StreamWriter(DigitalTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(write, _digitalProfile);
            }
        }

        #endregion Private Methods
    }
}
