/*
 * Shows six channel-type rows (RTD, TC, mA, Switch, Volt, Hart), each with a setup button, for
 * either channel group A or group B. InitializeChannels must run before anything else. It picks
 * that group's channel objects from static ElectricalChannel members and copies their existing
 * parameter objects into fields. It then fills the row texts through the Set* methods, creates new
 * mA and Hart parameters, and checks the row that matches the current channel's Item. A setup
 * button opens a modal dialog seeded with the stored parameters; on OK the field is replaced, the
 * row is redrawn and OnChannelSetupFinished subscribers receive the channel and its new
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Core;


namespace DRADETO.UI.Base.Main.ChannelChange
{
    public partial class ucChannelSelect : ucUserControl
    {
        #region ChannelVar
        /// <summary>
        /// Stays null until InitializeChannels runs, so reading CurrentChannelConfig before then
        /// throws a NullReferenceException.
        /// </summary>
        private ElectricalChannel _channel = null;
        /// <summary>
        /// Taken once at construction; InitializeChannels reads its CHA or CHB channel as the
        /// current channel.
        /// </summary>
        private Electricity _electricity = Electricity.Entity;
        private RTDChannel rtd = null;
        private TCChannel tc = null;
        private ElectricalChannel elecmA = null;
        private SwitchChannel elecSwitch = null;
        private CJCChannel cjc = null;
        private ElectricalHartChannel hart = null;
        private VoltageChannel volt = null;
        /// <summary>
        /// Reads the params held by the current channel object at call time, not any of the
        /// per-type config fields below, which the setup dialogs replace.
        /// </summary>
        public ElectricChannelParams CurrentChannelConfig
        {
            get
            {
                return _channel.ChannelParams;
            }
        }
        public ElectricalChannel CurrentChannel
        {
            get
            {
                return _channel;
            }

        }
        public RTDChannel RtdChannel
        {
            get
            {
                return rtd;
            }
        }
        public TCChannel TcChannel
        {
            get
            {
                return tc;
            }
        }
        public ElectricalChannel mAChannel
        {
            get
            {
                return elecmA;
            }
        }
        public SwitchChannel SwitchChannel
        {
            get
            {
                return elecSwitch;
            }
        }
        public CJCChannel CjcChannel
        {
            get
            {
                return cjc;
            }
        }
        public ElectricalHartChannel HartChannel
        {
            get
            {
                return hart;
            }
        }
        public VoltageChannel VoltChannel
        {
            get
            {
                return volt;
            }
        }
        #endregion

        #region ChannelParams
        private RTDParams rtdC = null;
        private RTDParams cjcC = null;
        private TCParams tcC = null;
        private mAParams mAC = null;
        private VoltageParams voltC = null;
        private SwitchParams swC = null;
        private HartParams hartC = null;
        /// <summary>
        /// Set by InitializeChannels and passed only to the TC dialog; the RTD dialog always gets
        /// false.
        /// </summary>
        private bool _isAttach = false;
        public RTDParams RtdConfig
        {
            get
            {
                return rtdC;
            }
        }
        public RTDParams CjcConfig
        {
            get
            {
                return cjcC;
            }
        }
        public TCParams TcConfig
        {
            get
            {
                return tcC;
            }
        }
        public mAParams mAConfig
        {
            get
            {
                return mAC;
            }
        }
        public VoltageParams VoltConfig
        {
            get
            {
                return voltC;
            }
        }
        public SwitchParams SwitchConfig
        {
            get
            {
                return swC;
            }
        }
        public HartParams HartConfig
        {
            get
            {
                return hartC;
            }
        }
        #endregion

        #region Finish Event
        /// <summary>
        /// Subscribers receive the channel object that was configured and the parameter object
        /// accepted in its dialog.
        /// </summary>
        public delegate void ChannelSetupFinishEventHandler(ElectricalChannel channel, ElectricChannelParams channelConfig);

        /// <summary>
        /// Holds the combined subscribers; it is null when there are none, which is why every
        /// invocation below is guarded.
        /// </summary>
        ChannelSetupFinishEventHandler dw = null;

        /// <summary>
        /// Custom accessors route add and remove straight into dw, so the handlers check dw rather
        /// than the event.
        /// </summary>
        public event ChannelSetupFinishEventHandler OnChannelSetupFinished
        {
            add
            {
                dw += value;
            }
            remove
            {
                dw -= value;
            }
        }

        #endregion
        public ucChannelSelect()
        {
            InitializeComponent();

            // Images are assigned between SuspendLayout and ResumeLayout(false) so the rows do not
            // lay out again after each assignment.
            this.SuspendLayout();

            lstRTD.HeadImage = ImagesManager.Ch_RTDIn;
            lstTC.HeadImage = ImagesManager.Ch_TCIn;
            lstmA.HeadImage = ImagesManager.Ch_mAIn;
            lstSwitch.HeadImage = ImagesManager.Ch_Switch;
            lstHart.HeadImage = ImagesManager.Ch_Hart;
            lstVolt.HeadImage = ImagesManager.Ch_VIn;
            btnRTDSetup.Image = ImagesManager.MainScreen_Tools;
            btnTCSetup.Image = ImagesManager.MainScreen_Tools;
            btnmASetup.Image = ImagesManager.MainScreen_Tools;
            btnSwitchSetup.Image = ImagesManager.MainScreen_Tools;
            btnHartSetup.Image = ImagesManager.MainScreen_Tools;
            btnVoltSetup.Image = ImagesManager.MainScreen_Tools;
            lstRTD.SetTailImageNull();
            lstTC.SetTailImageNull();
            lstmA.SetTailImageNull();
            lstSwitch.SetTailImageNull();
            lstHart.SetTailImageNull();
            lstVolt.SetTailImageNull();
            this.Border = false;
            this.ResumeLayout(false);

        }
        #region EventInitialize

        /// <summary>
        /// Any isGroupCHA value other than PowerModule_Group_CHA selects group B. The "as" casts
        /// yield null if a static member has another type, and the ChannelParams reads below would
        /// then throw.
        /// </summary>
        public void InitializeChannels(bool isAttach,ChannelGroup isGroupCHA)
        {
            this._isAttach = isAttach;

            if (isGroupCHA == ChannelGroup.PowerModule_Group_CHA)
            {
                rtd = ElectricalChannel.CHA_RTD as RTDChannel;
                tc = ElectricalChannel.CHA_TC as TCChannel;
                elecSwitch = ElectricalChannel.CHA_Switch as SwitchChannel;
                elecmA = ElectricalChannel.CHA_mA;
                hart = ElectricalChannel.CHA_HART;
                volt = ElectricalChannel.CHA_V as VoltageChannel;
                _channel = _electricity.CHA;
            }
            else
            {
                rtd = ElectricalChannel.CHB_RTD as RTDChannel;
                tc = ElectricalChannel.CHB_TC as TCChannel;
                elecSwitch = ElectricalChannel.CHB_Switch as SwitchChannel;
                elecmA = ElectricalChannel.CHB_mA;
                hart = ElectricalChannel.CHB_HART as ElectricalHartChannel;
                volt = ElectricalChannel.CHB_V as VoltageChannel;
                _channel = _electricity.CHB;
            }
            // Only non-null params are copied; otherwise the field keeps whatever an earlier call
            // stored and the row keeps its current text.
            if (rtd.ChannelParams != null)
            {
                rtdC = rtd.ChannelParams as RTDParams;
                SetRTDInfo(rtdC);
            }
            if (tc.ChannelParams != null)
            {
                tcC = tc.ChannelParams as TCParams;
                SetTCInfo(tcC);
            }
            if (volt.VoltageParams != null)
            {
                voltC = volt.VoltageParams;
                SetVoltParams(voltC);
            }
            if (elecSwitch.SwitchParams != null)
            {
                swC = elecSwitch.SwitchParams;
                SetSwitchParams(swC);
            }
            // mA and Hart parameters are never read from the channels: each call builds new
            // two-wire ones for the selected group.
            mAC = new mAParams(isGroupCHA, Wires.TwoWire);
            hartC = new HartParams(isGroupCHA, Wires.TwoWire);
            // Runs after the rows are filled. For example, if _channel.Item is CHA_TC, only lstTC
            // ends up checked.
            SetItemCheck(_channel.Item);
        }

        /// <summary>
        /// Builds a new list on every access, in a fixed order; SetItemCheck only uses it to visit
        /// every row once.
        /// </summary>
        List<ucCheckListItem> lstItems
        {
            get
            {
                List<ucCheckListItem> lstItem = new List<ucCheckListItem>();
                lstItem.Add(this.lstRTD);
                lstItem.Add(this.lstTC);
                lstItem.Add(this.lstmA);
                lstItem.Add(this.lstSwitch);
                lstItem.Add(this.lstVolt);
                lstItem.Add(this.lstHart);
                return lstItem;
            }
        }
        /// <summary>
        /// Maps only the six CHA_* values to rows. Any other value leaves targetItem null, and
        /// every row keeps its current check state.
        /// </summary>
        public void SetItemCheck(ElectricalChannelItem item)
        {
            ucCheckListItem targetItem = null;
            switch (item)
            {
                case ElectricalChannelItem.CHA_mA:
                    targetItem = lstmA;
                    break;
                case ElectricalChannelItem.CHA_HART:
                    targetItem = lstHart;
                    break;
                case ElectricalChannelItem.CHA_RTD:
                    targetItem = lstRTD;
                    break;
                case ElectricalChannelItem.CHA_Switch:
                    targetItem = lstSwitch;
                    break;
                case ElectricalChannelItem.CHA_TC:
                    targetItem = lstTC;
                    break;
                case ElectricalChannelItem.CHA_V:
                    targetItem = lstVolt;
                    break;
                default:
                    break;
            }
            if (targetItem != null)
            {
                foreach (ucCheckListItem item1 in lstItems)
                {
                    // Makes the check exclusive. For CHA_V, lstVolt becomes true and the other
                    // five rows become false.
                    item1.ItemChecked = item1 == targetItem;
                }
            }

        }

        #endregion

        #region ucCheckList Event

        private void btnRTDSetup_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog whichever way it closes. On Cancel, rtdC, the
            // row and subscribers are left untouched.
            using (RTDSetupForm setupForm = new RTDSetupForm(rtdC, false))
            {
                setupForm.Title = StringsManager.GetString("DRADETO_Sensor_RTD");
                if (setupForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The field is replaced by the dialog's result object. Later RtdConfig reads
                    // and the next dialog see the new value.
                    rtdC = setupForm.RTDConfiguration;
                    SetRTDInfo(rtdC);
                    if (dw != null)
                    {
                        // Passes the group's RTD channel object selected in InitializeChannels,
                        // together with the accepted parameters.
                        dw(rtd, rtdC);
                    }
                }
            }

        }

        private void btnTCSetup_Click(object sender, EventArgs e)
        {

            // Unlike the RTD dialog, this one receives the stored attach flag.
            using (TCSetupForm setupForm = new TCSetupForm(tcC, this._isAttach))
            {

                setupForm.Title = StringsManager.GetString("DRADETO_Sensor_TC");
                if (setupForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Same order as the RTD path: store the result, refresh the row, then notify
                    // subscribers with the TC channel.
                    tcC = setupForm.TCConfiguration;
                    SetTCInfo(tcC);
                    if (dw != null)
                    {
                        dw(tc, tcC);
                    }
                }
            }
        }

        private void btnmASetup_Click(object sender, EventArgs e)
        {


        }

        private void btnVoltSetup_Click(object sender, EventArgs e)
        {
            // Seeded with voltC, which is still null if the channel had no voltage params at
            // initialization.
            using (VoltSetupForm setupForm = new VoltSetupForm(voltC))
            {

                setupForm.Title = StringsManager.GetString("DRADETO_Setup_VoltRangeSelect");
                if (setupForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // On OK the new config is stored before SetVoltParams and the notification, so
                    // subscribers and the row agree.
                    voltC = setupForm.CurrentVoltConfig;
                    SetVoltParams(voltC);
                    if (dw != null)
                    {
                        dw(volt, this.voltC);
                    }
                }
            }
        }

        private void btnSwitchSetup_Click(object sender, EventArgs e)
        {
            // Seeded with swC; the title uses the reference-temperature string key.
            using (SwitchSetupForm setupForm = new SwitchSetupForm(swC))
            {

                setupForm.Title = StringsManager.GetString("DRADETO_SwitchTypes_RefTemperature");
                if (setupForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Stored, shown on the row, then sent with the group's switch channel.
                    swC = setupForm.SWParam;
                    SetSwitchParams(swC);
                    if (dw != null)
                    {
                        dw(elecSwitch, swC);
                    }
                }
            }
        }

        private void btnHartSetup_Click(object sender, EventArgs e)
        {
        }
        #endregion
        #region SetInfo
        /// <summary>
        /// With params, the head text falls back to "RTD" when ToString gives null or empty, the
        /// tail shows the Wire value and the row is enabled. Null resets the texts and disables the
        /// row.
        /// </summary>
        private void SetRTDInfo(DRADETO.Module.Electric.Parameters.RTDParams rc)
        {
            if (rc != null)
            {
                lstRTD.HeadText = string.IsNullOrEmpty(rc.ToString()) ? "RTD" : rc.ToString();
                lstRTD.TailText = string.Format("{0}", rc.Wire);
                lstRTD.Enabled = true;
            }
            else
            {
                lstRTD.HeadText = "RTD";
                lstRTD.TailText = string.Empty;
                lstRTD.Enabled = false;
            }
        }

        private void SetTCInfo(TCParams tcc)
        {
            if (tcc != null)
            {
    
                lstTC.HeadText = tcc.Sensor.Name;
                // Only CJCType.Fixed gets the fixed caption; every other CJC type shows the auto
                // caption.
                switch (tcc.CJCType)
                {
                    case Module.Electric.CJCType.Fixed:
                        lstTC.TailAdditionalText = StringsManager.GetString("DRADETO_Sensor_TCFixed");
                        break;
                    default:
                        lstTC.TailAdditionalText = StringsManager.GetString("DRADETO_Sensor_TCAuto");
                        break;
                }
                lstTC.Enabled = true;
            }
            else
            {
                // The null path also clears TailText, which the non-null path never writes.
                lstTC.HeadText = "TC";
                lstTC.TailText = string.Empty;
                lstTC.TailAdditionalText = string.Empty;
                lstTC.Enabled = false;
            }
        }

        /// <summary>
        /// Null leaves lstVolt untouched: unlike the RTD and TC setters, this one neither resets
        /// the text nor changes Enabled.
        /// </summary>
        private void SetVoltParams(VoltageParams voltageC)
        {
            if(voltageC!=null)
            {
                lstVolt.TailText = voltageC.Name;
            }
        }

        /// <summary>
        /// The tail text is always the same localized string; only the additional text reflects the
        /// switch type. Null changes nothing.
        /// </summary>
        private void SetSwitchParams(SwitchParams switchParams)
        {
            if (switchParams != null)
            {
                lstSwitch.TailAdditionalText = switchParams.SwitchTypeName;
                lstSwitch.TailText = StringsManager.GetString("DRADETO_Sensor_Inside");
            }
        }
        #endregion
    }
}
