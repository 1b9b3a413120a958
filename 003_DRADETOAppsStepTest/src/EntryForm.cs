/*
 * Shows an automatic step test setup (range, stroke, repeat count, dwell time, setpoints,
 * electrical channels and controller settings) and lets the user edit it and start a run. The
 * constructor deep-copies the given config into currentConfig, clamps it to the controller's
 * setpoint limits and fills the list items through SetFieldAndItem. The Mode then decides which
 * items stay editable and what the bottom button does. Each tap handler opens a dialog, writes the
 * result into currentConfig and redraws that item's tail text. Starting saves the config, runs
 * RunningForm and shows ResultsForm on OK, while a one-shot timer tops up the stored setpoint file
 * after load.
 */
using System;
using System.Text;
using System.Drawing;
using DRADETO.Resources;
using DRADETO.UI.Base.Application.StepTest;

using DRADETO.UI.Components;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.OS;
using SelreFen.Application.Core;
using SelreFen.Formulae;
using System.Collections.Generic;
using DRADETO.Core.Module;
using System.Windows.Forms;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric.Parameters;
using DRADETO.UI.Base.Main;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.TCS;

namespace DRADETO.Apps.StepTest
{
    public class EntryForm : ucForm
    {
        /// <summary>
        /// Exposes the working copy rather than the config passed to the constructor; it is null
        /// when AutoStepConfig.DeepCopy returns null.
        /// </summary>
        public AutoStepConfig CurrentConfig { get { return this.currentConfig; } }
        /// <summary>
        /// Goes between setpoint values in the SetPointsItem tail text, for example "10, 50, 90".
        /// </summary>
        private const string SetpointSeparator = ", ";
        /// <summary>
        /// One-shot timer: its Tick handler disables it first, so the setpoint file work runs once,
        /// about 100 ms after construction.
        /// </summary>
        private Timer loadingDatasTimer = null;
        /// <summary>
        /// Controller setpoint limits converted into the config's range unit; SetFieldAndItem sets
        /// both, and they clamp the range and bound the range dialog.
        /// </summary>
        private double mLow;
        private double mHigh;

        /// <summary>
        /// Working copy that every handler edits; AutoStepConfig.SaveStepConfig persists it only
        /// when a run is started.
        /// </summary>
        private AutoStepConfig currentConfig = null;
        private System.ComponentModel.IContainer components = null;
        #region "View Controls"
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListItem SetPointsItem;
        private DRADETO.Windows.Forms.ucListOptionsItem CycleItem;
        private DRADETO.Windows.Forms.ucListItem StepTimeItem;
        private DRADETO.Windows.Forms.ucListOptionsItem StrokeItem;
        private DRADETO.Windows.Forms.ucListItem RangeItem;
        private DRADETO.Windows.Forms.ucListItem liCHsSetting;
        private DRADETO.Windows.Forms.ucToolButton btnOpen;
        private DRADETO.Windows.Forms.ucToolButton btnSave;
        private DRADETO.Windows.Forms.ucToolButton btnResultView;
        private DRADETO.Windows.Forms.ucPanel ucPanel1;
        private DRADETO.Windows.Forms.ucListItem liControlSetting;
        private DRADETO.Windows.Forms.ucLabel lblControllerSetting;
        #endregion

        #region "Constructor"
        /// <summary>
        /// Deep-copies stepConfig so that edits stay local, fills the fields, then styles the form
        /// by mode: View is read-only with no run, Edit is editable and pushes channels to
        /// hardware, and any other mode is read-only but can still start a run.
        /// </summary>
        public EntryForm(Mode mode, AutoStepConfig stepConfig)
        {
            InitializeComponent();

            // Because this is a Windows Forms timer, the JSON read and write in
            // loadingDatasTimer_Tick run on the UI thread after the constructor returns.
            loadingDatasTimer = new Timer();
            loadingDatasTimer.Tick += new EventHandler(loadingDatasTimer_Tick);
            loadingDatasTimer.Interval = 100;
            loadingDatasTimer.Enabled = true;

            // The setpoint list can be long, so this item draws its own text and shrinks the font
            // to fit (see SetPointsItem_OnDrawListText).
            SetPointsItem.OnDrawItem = new ucListItem.OnDrawItemHandler(SetPointsItem_OnDrawItem);

            btnOpen.Image = ImagesManager.File_Open;
            btnSave.Image = ImagesManager.File_Save;
            btnResultView.Image = ImagesManager.ResultView;
            // One image per stroke option; the selected index is stored as currentConfig.Stroke.
            StrokeItem.OptionImages = new Image[3] { ImagesManager.Stroke_Up, ImagesManager.Stroke_UpDown1, ImagesManager.Stroke_UpDown };

            currentConfig = AutoStepConfig.DeepCopy(stepConfig);
            // When the copy is null, the field fill and all mode-specific setup are skipped, so
            // the form keeps its designer defaults.
            if (currentConfig == null) return;

            SetFieldAndItem();

            if (mode == Mode.View)
            {
                this.toolBar.TitleButtons = TitleButtons.None;

                // Text styles show the values as plain text, which makes the items read-only in
                // View mode.
                this.RangeItem.ItemStyle = ListItemStyle.Text;
                this.StrokeItem.ItemStyle = ListOptionsItemStyle.Image;
                this.StepTimeItem.ItemStyle = ListItemStyle.Text;
                this.CycleItem.ItemStyle = ListOptionsItemStyle.Text;
                this.SetPointsItem.ItemStyle = ListItemStyle.Text;
                this.liCHsSetting.ItemStyle = ListItemStyle.Text;

                btnResultView.Visible = btnSave.Visible = btnOpen.Visible = false;
                titleBar.Title = StringsManager.GetString("ToolsMenu_AutoStep");
            }
            else if (mode == Mode.Edit)
            {
                // Loads the config's channel setup into the electrical module before editing
                // begins.
                SetSystemChs(currentConfig);
                // DialogResult.None stops the bottom button from closing the form; its Tapped
                // handler starts the test instead.
                toolBar.BottomButton.DialogResult = DialogResult.None;
                this.toolBar.BottomButton.Tapped += BottomButton_Tapped;
                toolBar.BottomButton.Image = ImagesManager.Start;
                btnResultView.Visible = btnSave.Visible = btnOpen.Visible = true;
                titleBar.Title = StringsManager.GetString("ToolsMenu_AutoStep");
            }
            else
            {
                // Same read-only styling as View, but the bottom button is still wired to start a
                // run.
                this.RangeItem.ItemStyle = ListItemStyle.Text;
                this.StrokeItem.ItemStyle = ListOptionsItemStyle.Image;
                this.StepTimeItem.ItemStyle = ListItemStyle.Text;
                this.CycleItem.ItemStyle = ListOptionsItemStyle.Text;
                this.SetPointsItem.ItemStyle = ListItemStyle.Text;
                this.liCHsSetting.ItemStyle = ListItemStyle.Text;
                btnResultView.Visible = btnSave.Visible = btnOpen.Visible = false;
                toolBar.BottomButton.DialogResult = DialogResult.None;
                this.toolBar.BottomButton.Tapped += BottomButton_Tapped;
                // The "\r" puts the config description and its date on two title lines.
                this.titleBar.Title = string.Format("{0}\r{1}", currentConfig.Description, currentConfig.ConfigDate.ToDateString());
            }
        }

        void loadingDatasTimer_Tick(object sender, EventArgs e)
        {
            // Disabled before any work, so a slow read or save cannot cause a second tick.
            loadingDatasTimer.Enabled = false;

            SetpointsJson jsonConfig;
            SetpointsJsonHelper.ReadJson(out jsonConfig);

            // Appends 20 default configs numbered 1 to 20 whenever fewer than 20 are stored. For
            // example, 5 stored configs become 25 rather than 20.
            if (jsonConfig.StepConfigs.Count < 20)
            {
                for (int i = 0; i < 20; i++)
                {
                    AutoStepConfig config = AutoStepConfig.GetStepConfig();
                    config.Number = i + 1;
                    jsonConfig.StepConfigs.Add(config);
                }
                SetpointsJsonHelper.SaveJson(jsonConfig);
            }
        }

        /// <summary>
        /// Syncs currentConfig with the controller's limits and puts its values into the list
        /// items. Both the constructor and btnOpen_Tapped call it.
        /// </summary>
        private void SetFieldAndItem()
        {
            // Converts the controller's setpoint limits from the controller's unit into the
            // config's range unit, so that later comparisons use one unit.
            mLow = Units.Convert(Controller.Entity.SetpointLower, Controller.Entity.Unit, currentConfig.RangeUnit);
            mHigh = Units.Convert(Controller.Entity.SetpointUpper, Controller.Entity.Unit, currentConfig.RangeUnit);
            // Only narrows the range: a stored range that goes past the controller limits is cut
            // back to them, and a narrower one is kept.
            if (currentConfig.RangeLow < mLow) currentConfig.RangeLow = mLow;
            if (currentConfig.RangeUpper > mHigh) currentConfig.RangeUpper = mHigh;

            // Keeps the setpoints that lie inside the possibly clamped range; FilterSetpoints
            // always returns at least two points.
            List<double> selectPoints = FilterSetpoints(currentConfig.StepPoints, currentConfig.RangeLow, currentConfig.RangeUpper);
            currentConfig.StepPoints.Clear();
            currentConfig.StepPoints = selectPoints;

            RangeItem.TailAdditionalText = currentConfig.RangeUnit.Name;
            RangeItem.TailText = string.Format("{0} ~ {1}",
            TextConverter.Format(currentConfig.RangeLow, Controller.Entity.Decimals, false),
            TextConverter.Format(currentConfig.RangeUpper, Controller.Entity.Decimals, false));
            // CycleTimes 1 to 3 maps to option index 0 to 2 of CycleItem's three options.
            CycleItem.SelectedIndex = currentConfig.CycleTimes - 1;
            StrokeItem.SelectedIndex = currentConfig.Stroke;
            // StepTime is kept in seconds and shown in minutes.
            StepTimeItem.TailText = (currentConfig.StepTime / 60).ToString() + "min";
            SetPointsItem.TailText = ConvertToText(currentConfig.StepPoints, Controller.Entity.Decimals, SetpointSeparator);
            // CH1 is shown as the additional text and CH2 as the main tail text.
            liCHsSetting.TailAdditionalText = currentConfig.Ch1Info.Item.ToString();
            liCHsSetting.TailText = currentConfig.Ch2Info.Item.ToString();

            // Without the electrical module, the channel item is hidden and the controller label
            // and item move up into its space. Both channels are reset to None, so the config
            // carries no channel use.
            if (!DRADETO.Module.Electric.Electricity.Enabled)
            {
                liCHsSetting.Visible = false;
                lblControllerSetting.Top = SetPointsItem.Bottom;
                liControlSetting.Top = lblControllerSetting.Bottom;
                currentConfig.Ch1Info.Item = ElectricalChannelItem.None;
                currentConfig.Ch2Info.Item = ElectricalChannelItem.None;
            }
        }

        #endregion
        #region Event handler
        void CycleItem_SelectedChanged(object sender, EventArgs e)
        {
            // Converts the 0-based option index back to a repeat count of 1 to 3.
            currentConfig.CycleTimes = CycleItem.SelectedIndex + 1;
        }

        void StrokeItem_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            currentConfig.Stroke = StrokeItem.SelectedIndex;
        }

        /// <summary>
        /// Opens a range dialog bounded by mLow and mHigh, showing the current range rounded to the
        /// controller's decimals. On OK it stores the new range and refilters the setpoints to fit
        /// inside it.
        /// </summary>
        void RangeItem_Tapped(object sender, EventArgs e)
        {
            using (NumericRangeBox frm = new NumericRangeBox())
            {
                frm.LowLimit = mLow;
                frm.HighLimit = mHigh;
                frm.Unit = currentConfig.RangeUnit;
                frm.Values = new double[] { 
                    Math.Round(currentConfig.RangeLow, Controller.Entity.Decimals), Math.Round(currentConfig.RangeUpper, Controller.Entity.Decimals) };
                frm.Decimals = Controller.Entity.Decimals;
                frm.Title = StringsManager.GetString("DRADETO_Settings_Range");

                frm.Message = string.Format("({0}~{1}){2}",
                    TextConverter.Format(mLow, Controller.Entity.Decimals),
                    TextConverter.Format(mHigh, Controller.Entity.Decimals),
                    currentConfig.RangeUnit.Name);
                frm.UnitVisible = false;

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    currentConfig.RangeLow = frm.Lower;
                    currentConfig.RangeUpper = frm.Upper;
                    RangeItem.TailText = string.Format("{0} ~ {1}",
                    TextConverter.Format(currentConfig.RangeLow, Controller.Entity.Decimals, false),
                    TextConverter.Format(currentConfig.RangeUpper, Controller.Entity.Decimals, false));

                    // Example: points 0, 50 and 100 with a new range of 20 to 80. Only 50 is kept,
                    // then 80 is appended as the upper bound, giving "50, 80".
                    List<double> selectPoints = FilterSetpoints(currentConfig.StepPoints, currentConfig.RangeLow, currentConfig.RangeUpper);
                    currentConfig.StepPoints.Clear();
                    currentConfig.StepPoints = selectPoints;

                    SetPointsItem.TailText = ConvertToText(currentConfig.StepPoints, Controller.Entity.Decimals, SetpointSeparator);
                }
            }
        }

        /// <summary>
        /// The dwell time is entered as a whole number of minutes from 1 to 240 and stored in
        /// seconds. For example, 5 min is stored as 300.
        /// </summary>
        void StepTimeItem_Tapped(object sender, EventArgs e)
        {
            using (NumericBox frm = new NumericBox())
            {
                frm.Style = TextStyle.Integer;
                frm.LowLimit = 1;
                frm.HighLimit = 240;
                frm.Value = currentConfig.StepTime / 60;
                frm.Decimals = 0;
                frm.Title = StringsManager.GetString("DRADETO_Step_DwellTime");
                frm.Message = string.Format("({0} ~ {1})min", frm.LowLimit, frm.HighLimit);

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    currentConfig.StepTime = (int)frm.Value * 60;
                    StepTimeItem.TailText = ((int)frm.Value).ToString() + "min";
                }
            }
        }

        void SetPointsItem_Tapped(object sender, EventArgs e)
        {
            // The editor gets the current range, decimals, unit and points; on OK its Points
            // replace the list contents in place.
            using (SetpointsAvgConfigForm frm = new SetpointsAvgConfigForm(currentConfig.RangeLow, currentConfig.RangeUpper, Controller.Entity.Decimals,
                currentConfig.RangeUnit, currentConfig.StepPoints))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    currentConfig.StepPoints.Clear();
                    foreach (double setpoint in frm.Points)
                    {
                        currentConfig.StepPoints.Add(setpoint);
                    }
                    SetPointsItem.TailText = ConvertToText(currentConfig.StepPoints, Controller.Entity.Decimals, SetpointSeparator);
                }
            }
        }

        void liCHsSetting_Tapped(object sender, EventArgs e)
        {
            // After the electricity settings dialog returns OK, rebuilds both channel infos from
            // the channels currently set on Electricity.Entity, rather than from anything the
            // dialog returns.
            using (ElectricitySettingsForm frm = new ElectricitySettingsForm(true))
            {
                if (DialogResult.OK == frm.ShowDialog())
                {
                    ElectricChannelInfo ch1Info = new ElectricChannelInfo();
                    SetChParams(ref ch1Info, Electricity.Entity.CHA.Item, true);
                    currentConfig.Ch1Info = ch1Info;
                    ElectricChannelInfo ch2Info = new ElectricChannelInfo();
                    SetChParams(ref ch2Info, Electricity.Entity.CHB.Item, false);
                    currentConfig.Ch2Info = ch2Info;
                    // The attached flag is copied from the global electricity settings into the
                    // config, so it can be restored later by SetSystemChs.
                    currentConfig.ElectricChannelsAttached = ElectricitySettings.ElectricChannelsAttached;
                    liCHsSetting.TailAdditionalText = currentConfig.Ch1Info.Item.ToString();
                    liCHsSetting.TailText = currentConfig.Ch2Info.Item.ToString();
                }
            }
        }

        void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Refuses to start once 100 or more step test results are stored, and shows a warning
            // instead.
            if (StepTestDataManager.GetCount() >= 100)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_Msg_OverLimit"), StringsManager.GetString("DRADETO_Apps_StepTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (currentConfig != null)
            {
                // The config is persisted before RunningForm opens; ResultsForm is shown only when
                // the run dialog returns OK.
                AutoStepConfig.SaveStepConfig(currentConfig);
                using (RunningForm frm = new RunningForm(currentConfig))
                {
                    if (DialogResult.OK == frm.ShowDialog())
                    {
                        ResultsForm resultsForm = new ResultsForm();
                        resultsForm.ShowDialog();
                        resultsForm.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the parameter subclass that matches chInfo.Item and replaces the caller's
        /// placeholder through the ref. Any item without its own case (for example None or the
        /// resistance items) gets base ElectricChannelParams holding only the wire setting.
        /// </summary>
        private void GetChParams(ElectricChannelInfo chInfo, ref ElectricChannelParams chParams, ChannelGroup isGroupA)
        {
            switch (chInfo.Item)
            {
                case ElectricalChannelItem.Vlot:
                    chParams = new VoltageParams(isGroupA, chInfo.VolType);
                    break;
                case ElectricalChannelItem.Switch:
                    chParams = new SwitchParams(isGroupA, chInfo.Wire, chInfo.SwitchType);
                    break;
                case ElectricalChannelItem.RTD:
                    TemperatureSensor sensor = null;
                    // Looks up the sensor by name and serial number; the sensor comes back through
                    // the out parameter.
                    RTDParams.GetSensorBySensorName(chInfo.SensorName, chInfo.SensorSN, out sensor);
                    chParams = new RTDParams(isGroupA, chInfo.Wire, sensor, chInfo.SensorSN);
                    break;
                case ElectricalChannelItem.TC:
                    // A thermocouple name that is not recognised falls back to type K.
                    var TCsensor = TC.GetTCByName(chInfo.SensorName);
                    if (TCsensor == null)
                        TCsensor = TC.K;

                    chParams = new TCParams(isGroupA, chInfo.CjcType, chInfo.FxdCelsius, TCsensor);
                    break;

                case ElectricalChannelItem.mA:
                    chParams = new mAParams(isGroupA, chInfo.Wire);
                    break;
                case ElectricalChannelItem.Hart:
                    chParams = new HartParams(isGroupA, chInfo.Wire);
                    break;
                case ElectricalChannelItem.mv:
                    chParams = new mVParams(isGroupA, chInfo.Wire);
                    break;
                default:
                    chParams = new ElectricChannelParams(isGroupA, chInfo.Wire);
                    break;
            }
        }

        /// <summary>
        /// Does the reverse of GetChParams: copies the live channel object's settings for group A
        /// or B into chInfo. Each case copies only the fields its item uses, so Vlot sets VolType
        /// but not Wire, and TC sets the CJC and sensor fields but not Wire.
        /// </summary>
        private void SetChParams(ref ElectricChannelInfo chInfo, ElectricalChannelItem item, bool isGroupA)
        {
            chInfo.Item = item;

            switch (item)
            {
                case ElectricalChannelItem.None:
                    chInfo.Wire = isGroupA ? ElectricalChannel.CHA_None.ChannelParams.Wire : ElectricalChannel.CHB_None.ChannelParams.Wire;
                    break;

                case ElectricalChannelItem.Vlot:
                    // Casts the shared channel object to its concrete type to reach the typed
                    // parameter set.
                    VoltageParams voltageParams = (isGroupA ? ElectricalChannel.CHA_V as VoltageChannel : ElectricalChannel.CHB_V as VoltageChannel).VoltageParams;
                    chInfo.VolType = voltageParams.Type;
                    break;

                case ElectricalChannelItem.mA:
                    chInfo.Wire = isGroupA ? ElectricalChannel.CHA_mA.ChannelParams.Wire : ElectricalChannel.CHB_mA.ChannelParams.Wire;
                    break;

                case ElectricalChannelItem.mv:
                    chInfo.Wire = isGroupA ? ElectricalChannel.CHA_mV.ChannelParams.Wire : ElectricalChannel.CHB_mV.ChannelParams.Wire;
                    break;

                case ElectricalChannelItem.Resistance_400:
                    chInfo.Wire = isGroupA ? ElectricalChannel.CHA_R400.ChannelParams.Wire : ElectricalChannel.CHB_R400.ChannelParams.Wire;
                    break;

                case ElectricalChannelItem.Resistance_4k:
                    chInfo.Wire = isGroupA ? ElectricalChannel.CHA_R4k.ChannelParams.Wire : ElectricalChannel.CHB_R4k.ChannelParams.Wire;
                    break;

                case ElectricalChannelItem.Switch:
                    SwitchParams switchParams = (isGroupA ? ElectricalChannel.CHA_Switch as SwitchChannel : ElectricalChannel.CHB_Switch as SwitchChannel).SwitchParams;
                    chInfo.Wire = switchParams.Wire;
                    chInfo.SwitchType = switchParams.SwitchType;
                    break;

                case ElectricalChannelItem.Hart:
                    chInfo.Wire = isGroupA ? ElectricalChannel.CHA_HART.ChannelParams.Wire : ElectricalChannel.CHB_HART.ChannelParams.Wire;
                    break;

                case ElectricalChannelItem.RTD:
                    RTDParams rtdParams = (isGroupA ? ElectricalChannel.CHA_RTD as RTDChannel : ElectricalChannel.CHB_RTD as RTDChannel).RTDParams;
                    chInfo.SensorName = rtdParams.SensorName;
                    chInfo.SensorSN = rtdParams.SensorSN;
                    chInfo.Wire = rtdParams.Wire;
                    break;

                case ElectricalChannelItem.TC:
                    TCParams tcParams = (isGroupA ? ElectricalChannel.CHA_TC as TCChannel : ElectricalChannel.CHB_TC as TCChannel).TCParams;
                    chInfo.CjcType = tcParams.CJCType;
                    chInfo.FxdCelsius = tcParams.FixedCelsius;
                    chInfo.SensorName = tcParams.SensorName;
                    break;
            }
        }

        /// <summary>
        /// Joins the formatted points with the separator after every point except the last. Trace
        /// for 3 points: index 0 and 1 pass the test index &lt;= 1, and index 2 fails, giving "a,
        /// b, c". An empty list gives "".
        /// </summary>
        private string ConvertToText(List<double> points, int decimals, string separator)
        {
            StringBuilder sb = new StringBuilder();
            int total = points.Count;
            int index = 0;

            foreach (double point in points)
            {
                sb.Append(TextConverter.Format(point, decimals, false));
                if (index++ <= total - 2)
                {
                    sb.Append(separator);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Keeps the points with lrv &lt;= point &lt;= urv in their original order. When none fit,
        /// it returns [lrv, urv]; when one fits, urv is appended. A single kept point equal to urv
        /// therefore appears twice.
        /// </summary>
        private List<double> FilterSetpoints(List<double> orgPoints, double lrv, double urv)
        {
            List<double> userSelected = new List<double>();

            foreach (double point in orgPoints)
            {
                if ((point >= lrv) &&
                   (point <= urv))
                    userSelected.Add(point);
            }

            if (userSelected.Count == 0)
            {
                userSelected.Add(lrv);
                userSelected.Add(urv);
            }
            else if (userSelected.Count == 1)
            {
                userSelected.Add(urv);
            }

            return userSelected;
        }

        /// <summary>
        /// The head text is drawn in the top 40 px, and the tail from y = 30 to the bottom, so the
        /// two bands overlap by 10 px.
        /// </summary>
        void SetPointsItem_OnDrawItem(ucListItem listItem, Graphics g)
        {
            //Draw head
            Rectangle headRect = new Rectangle(0, 0, listItem.ClientRectangle.Width, 40);

            this.SetPointsItem_OnDrawListText(listItem, g, listItem.HeadText, headRect);

            Rectangle tailRect = new Rectangle(0, 30, listItem.ClientRectangle.Width, listItem.ClientRectangle.Height - 30);

            this.SetPointsItem_OnDrawListText(listItem, g, listItem.TailText, tailRect);
        }
        /// <summary>
        /// Draws text in the rectangle with no wrapping, shrinking the font 1 pt at a time while
        /// the measured height is more than 95% of the item height. It stops once the size drops
        /// below 9 pt, even if the text still does not fit.
        /// </summary>
        private void SetPointsItem_OnDrawListText(ucListItem listItem, Graphics g, string text, Rectangle textRect)
        {
            if (!string.IsNullOrEmpty(text))
            {
                Font font = listItem.Font;

                Size stringSize = Native.MeasureString(listItem.Handle, text, textRect, font);
                bool needDispose = false;

                // Example: a 12 pt font that is too tall is tried at 11, 10, 9 and 8 pt; at 8 pt
                // (below 9) the text is measured once more and the loop exits.
                while (stringSize.Height > listItem.Height * 0.95f)
                {
                    if (font.Size < 9f)
                    {
                        stringSize = Native.MeasureString(listItem.Handle, text, textRect, font);
                        break;
                    }

                    // The first font is the item's own and is never disposed. needDispose marks
                    // that the current font was created here, so each font this method creates is
                    // disposed once it is replaced or after drawing.
                    Font oldFont = font;
                    font = new Font(oldFont.Name, oldFont.Size - 1, oldFont.Style);
                    if (needDispose)
                    {
                        oldFont.Dispose();
                        oldFont = null;
                    }
                    else
                    {
                        needDispose = true;
                    }

                    stringSize = Native.MeasureString(listItem.Handle, text, textRect, font);
                }

                // Adds 8 px of left padding, centres the text vertically and caps the width at the
                // measured string width.
                int space = 8;
                int center = (textRect.Height - stringSize.Height) / 2;
                textRect = new Rectangle(textRect.Left + space, textRect.Top + center, textRect.Width > stringSize.Width ? stringSize.Width : textRect.Width, stringSize.Height);

                StringFormat format = new StringFormat();
                format.FormatFlags = StringFormatFlags.NoWrap;
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Near;

                SolidBrush brush = new SolidBrush(listItem.ForeColor);
                g.DrawString(text, font, brush, textRect, format);
                brush.Dispose();

                if (needDispose)
                {
                    font.Dispose();
                    font = null;
                }
            }
        }

        /// <summary>
        /// Pushes the config's channel setup to the electrical module. When channels are attached,
        /// CH B is built from Ch1Info as well, so both groups get the same item. Without
        /// electricity, both items are set to None instead.
        /// </summary>
        private void SetSystemChs(AutoStepConfig config)
        {
            if (Electricity.Enabled)
            {
                ElectricChannelInfo chInfoA = config.Ch1Info;
                ElectricalChannel chA = ElectricalChannel.GetChannel(chInfoA.Item, ChannelGroup.CHA);

                ElectricChannelInfo chInfoB;
                if (currentConfig.ElectricChannelsAttached)
                    chInfoB = config.Ch1Info;
                else
                    chInfoB = config.Ch2Info;
                ElectricalChannel chB = ElectricalChannel.GetChannel(chInfoB.Item, ChannelGroup.CHB);

                ElectricChannelParams chParamsA = new ElectricChannelParams(ChannelGroup.CHA);
                GetChParams(chInfoA, ref chParamsA, ChannelGroup.CHA);
                ElectricChannelParams chParamsB = new ElectricChannelParams(ChannelGroup.CHB);
                GetChParams(chInfoB, ref chParamsB, ChannelGroup.CHB);

                // The global attached flag is set before the channels are loaded, so that both
                // follow the config.
                ElectricitySettings.ElectricChannelsAttached = currentConfig.ElectricChannelsAttached;
                Electricity.Entity.LoadChannels(chA, chParamsA, chB, chParamsB);
            }
            else
            {
                config.Ch1Info.Item = ElectricalChannelItem.None;
                config.Ch2Info.Item = ElectricalChannelItem.None;
            }
        }

        void btnOpen_Tapped(object sender, EventArgs e)
        {
            // Opens the config picker in open mode. On OK it reloads the config from
            // AutoStepConfig.GetStepConfig rather than from currentConfig, and refreshes the form
            // from it.
            using (SetpointsConfigForm frm = new SetpointsConfigForm(true, currentConfig))
            {
                if (DialogResult.OK == frm.ShowDialog())
                {
                    currentConfig = AutoStepConfig.GetStepConfig();
                    // Switching the controller unit to the config's unit first makes the limit
                    // conversion in SetFieldAndItem a same-unit one.
                    if (Controller.Entity.Unit != currentConfig.RangeUnit)
                        Controller.Entity.Unit = currentConfig.RangeUnit;
                    SetSystemChs(currentConfig);
                    SetFieldAndItem();
                }
            }
        }

        void btnSave_Tapped(object sender, EventArgs e)
        {
            // Opens the same picker in save mode with the working config; its result is not used
            // here.
            using (SetpointsConfigForm frm = new SetpointsConfigForm(false, currentConfig))
            {
                frm.ShowDialog();
            }
        }

        void btnResultView_Tapped(object sender, EventArgs e)
        {
            using (ResultsForm frm = new ResultsForm())
            {
                frm.ShowDialog();
            }
        }

        private void liControlSetting_Tapped(object sender, EventArgs e)
        {
            // The dwell setting is recorded before the dialog, so the controller's residual time
            // is recalculated only when the dialog changed it.
            int stabilizationDwellSecond = Controller.Entity.CtrlOptions.StabilizationDwellSecond;
            using (ControllerSettingForm frm = new ControllerSettingForm())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (stabilizationDwellSecond != Controller.Entity.CtrlOptions.StabilizationDwellSecond)
                    {
                        Controller.Entity.ReCalculateResidualTime();
                    }
                }
            }
        }

        #endregion
        #region "Component Designer generated code"
        /// <summary>
        /// Disposes the designer component container when there is one, then lets the base form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the title bar sits on top, the tool bar at x = 540 on the right, and
        /// the list items are stacked by Y position in the scrolling ucPanel1. SetFieldAndItem
        /// moves lblControllerSetting and liControlSetting up when liCHsSetting is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnOpen = new DRADETO.Windows.Forms.ucToolButton();
            this.btnSave = new DRADETO.Windows.Forms.ucToolButton();
            this.btnResultView = new DRADETO.Windows.Forms.ucToolButton();
            this.SetPointsItem = new DRADETO.Windows.Forms.ucListItem();
            this.CycleItem = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.StepTimeItem = new DRADETO.Windows.Forms.ucListItem();
            this.StrokeItem = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.RangeItem = new DRADETO.Windows.Forms.ucListItem();
            this.liCHsSetting = new DRADETO.Windows.Forms.ucListItem();
            this.ucPanel1 = new DRADETO.Windows.Forms.ucPanel();
            this.liControlSetting = new DRADETO.Windows.Forms.ucListItem();
            this.lblControllerSetting = new DRADETO.Windows.Forms.ucLabel();
            this.toolBar.SuspendLayout();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_StepTest";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Step Test";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnOpen);
            this.toolBar.Controls.Add(this.btnSave);
            this.toolBar.Controls.Add(this.btnResultView);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnOpen
            // 
            this.btnOpen.IsDownBorder = true;
            this.btnOpen.Location = new System.Drawing.Point(5, 80);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(90, 80);
            this.btnOpen.TabIndex = 2;
            this.btnOpen.TransParent = false;
            this.btnOpen.Tapped += new System.EventHandler(this.btnOpen_Tapped);
            // 
            // btnSave
            // 
            this.btnSave.IsDownBorder = true;
            this.btnSave.Location = new System.Drawing.Point(5, 160);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 80);
            this.btnSave.TabIndex = 3;
            this.btnSave.TransParent = false;
            this.btnSave.Tapped += new System.EventHandler(this.btnSave_Tapped);
            // 
            // btnResultView
            // 
            this.btnResultView.IsUpBorder = true;
            this.btnResultView.Location = new System.Drawing.Point(5, 320);
            this.btnResultView.Name = "btnResultView";
            this.btnResultView.Size = new System.Drawing.Size(90, 80);
            this.btnResultView.TabIndex = 4;
            this.btnResultView.TransParent = false;
            this.btnResultView.Tapped += new System.EventHandler(this.btnResultView_Tapped);
            // 
            // SetPointsItem
            // 
            this.SetPointsItem.HeadText = "Set Points";
            this.SetPointsItem.LocalizableHeadTextKeyword = "DRADETO_Step_Setpoints";
            this.SetPointsItem.Location = new System.Drawing.Point(5, 220);
            this.SetPointsItem.Name = "SetPointsItem";
            this.SetPointsItem.Size = new System.Drawing.Size(530, 130);
            this.SetPointsItem.TabIndex = 12;
            this.SetPointsItem.Tapped += new System.EventHandler(this.SetPointsItem_Tapped);
            // 
            // CycleItem
            // 
            this.CycleItem.Border = true;
            this.CycleItem.HeadText = "Repeat";
            this.CycleItem.LocalizableHeadTextKeyword = "DRADETO_Step_Repeats";
            this.CycleItem.LocalizeableOptionsTextKeywords = null;
            this.CycleItem.Location = new System.Drawing.Point(5, 165);
            this.CycleItem.Name = "CycleItem";
            this.CycleItem.OptionCount = 3;
            this.CycleItem.OptionsTexts = new string[] {
        "1",
        "2",
        "3"};
            this.CycleItem.Size = new System.Drawing.Size(530, 55);
            this.CycleItem.TabIndex = 8;
            this.CycleItem.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.CycleItem_SelectedChanged);
            // 
            // StepTimeItem
            // 
            this.StepTimeItem.HeadText = "Dwell Time";
            this.StepTimeItem.LocalizableHeadTextKeyword = "DRADETO_Step_DwellTime";
            this.StepTimeItem.Location = new System.Drawing.Point(5, 110);
            this.StepTimeItem.Name = "StepTimeItem";
            this.StepTimeItem.Size = new System.Drawing.Size(530, 55);
            this.StepTimeItem.TabIndex = 9;
            this.StepTimeItem.Tapped += new System.EventHandler(this.StepTimeItem_Tapped);
            // 
            // StrokeItem
            // 
            this.StrokeItem.Border = true;
            this.StrokeItem.HeadText = "Stroke";
            this.StrokeItem.ItemStyle = DRADETO.Windows.Forms.ListOptionsItemStyle.ImageOptions;
            this.StrokeItem.LocalizableHeadTextKeyword = "DRADETO_Step_Stroke";
            this.StrokeItem.LocalizeableOptionsTextKeywords = null;
            this.StrokeItem.Location = new System.Drawing.Point(5, 55);
            this.StrokeItem.Name = "StrokeItem";
            this.StrokeItem.OptionCount = 3;
            this.StrokeItem.OptionsTexts = new string[0];
            this.StrokeItem.Size = new System.Drawing.Size(530, 55);
            this.StrokeItem.TabIndex = 10;
            this.StrokeItem.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.StrokeItem_OnOptionsSelectedChanged);
            // 
            // RangeItem
            // 
            this.RangeItem.HeadText = "Range";
            this.RangeItem.LocalizableHeadTextKeyword = "DRADETO_Settings_Range";
            this.RangeItem.Location = new System.Drawing.Point(5, 0);
            this.RangeItem.Name = "RangeItem";
            this.RangeItem.Size = new System.Drawing.Size(530, 55);
            this.RangeItem.TabIndex = 11;
            this.RangeItem.Tapped += new System.EventHandler(this.RangeItem_Tapped);
            // 
            // liCHsSetting
            // 
            this.liCHsSetting.HeadText = "CH1&CH2";
            this.liCHsSetting.LocalizableHeadTextKeyword = "";
            this.liCHsSetting.Location = new System.Drawing.Point(5, 350);
            this.liCHsSetting.Name = "liCHsSetting";
            this.liCHsSetting.Size = new System.Drawing.Size(530, 55);
            this.liCHsSetting.TabIndex = 13;
            this.liCHsSetting.Tapped += new System.EventHandler(this.liCHsSetting_Tapped);
            // 
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Controls.Add(this.liControlSetting);
            this.ucPanel1.Controls.Add(this.lblControllerSetting);
            this.ucPanel1.Controls.Add(this.liCHsSetting);
            this.ucPanel1.Controls.Add(this.SetPointsItem);
            this.ucPanel1.Controls.Add(this.StepTimeItem);
            this.ucPanel1.Controls.Add(this.RangeItem);
            this.ucPanel1.Controls.Add(this.CycleItem);
            this.ucPanel1.Controls.Add(this.StrokeItem);
            this.ucPanel1.Location = new System.Drawing.Point(0, 55);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(540, 420);
            // 
            // liControlSetting
            // 
            this.liControlSetting.HeadText = "Control Setting";
            this.liControlSetting.LocalizableHeadTextKeyword = "DRADETO_Apps_StepTest_ControlSetting";
            this.liControlSetting.Location = new System.Drawing.Point(5, 435);
            this.liControlSetting.Name = "liControlSetting";
            this.liControlSetting.Size = new System.Drawing.Size(530, 55);
            this.liControlSetting.TabIndex = 15;
            this.liControlSetting.Tapped += new System.EventHandler(this.liControlSetting_Tapped);
            // 
            // lblControllerSetting
            // 
            this.lblControllerSetting.Location = new System.Drawing.Point(5, 405);
            this.lblControllerSetting.Name = "lblControllerSetting";
            this.lblControllerSetting.Size = new System.Drawing.Size(530, 30);
            this.lblControllerSetting.TabIndex = 14;
            this.lblControllerSetting.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextCenterImageCenter;
            this.lblControllerSetting.Transparent = false;
            // 
            // EntryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.ucPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "EntryForm";
            this.Text = "EntryForm";
            this.toolBar.ResumeLayout(false);
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
