using System;
using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;
using SelreFen.SensorLib;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 外部参考通道: the reference sensor on the electrical board's four-wire reference input, an
    /// RTD channel whose resistance is converted with the sensor chosen; the controller hands the
    /// temperature to the controller board. When a sensor comes online with none chosen, the user
    /// is asked which one it is.
    /// </summary>
    public class ExternalReferenceChannel : RTDChannel
    {
        private static readonly ExternalReferenceChannel _entity = new ExternalReferenceChannel();

        private ExternalRefTemperatureParams _params;
        private int _decimals = 3;

        public event OnlineStatusChangedHandler OnlineStatusChanged;
        public event OnExtChannelParamsChangedHandler OnExtChannelParamsChanged;
        public event OnSensorSelectionUINotifyHandler OnSensorSelectionUINotify;
        public event OnSmartSensorInfoAbnormalUINotifyHandler OnSmartSensorInfoAbnormalUINotify;

        private ExternalReferenceChannel()
            : base(ElectricalChannelItem.Ref, ChannelGroup.CHRef, "Ext", -200, 660, -200, 660, 7, 5, 7, 3, string.Empty)
        {
        }

        /// <summary>
        /// The one external reference.
        /// </summary>
        public static ExternalReferenceChannel Entity
        {
            get { return _entity; }
        }

        /// <summary>
        /// The sensor on the input (null until one is chosen); a library sensor chosen is kept in
        /// the controller's profile.
        /// </summary>
        public new ExternalRefTemperatureParams TemperatureParams
        {
            get { return _params; }
            set
            {
                _params = value;
                if (value != null) ChannelParams = value;
                if (value != null && value.Sensor != null)
                    new iProfile(Controller.ProfileName).SetValue(Controller.Section, "ExtRefSensorId", value.Sensor.Id);
                OnExtChannelParamsChangedHandler handler = OnExtChannelParamsChanged;
                if (handler != null) handler(this, value);
            }
        }

        /// <summary>
        /// True while a sensor is plugged in.
        /// </summary>
        public bool IsOnline { get; private set; }

        /// <summary>
        /// True when the sensor came online again without being unplugged (board restart).
        /// </summary>
        public bool IsSoftReOnline { get; private set; }

        /// <summary>
        /// The kind of sensor expected on the input.
        /// </summary>
        public ReferenceSensorType RefSensorType { get; set; } = ReferenceSensorType.SPRT;

        /// <summary>
        /// Where the reference reading comes from.
        /// </summary>
        public ReferenceSensorCategory ReferenceCategory
        {
            get { return IsOnline ? ReferenceSensorCategory.ExtReference : ReferenceSensorCategory.Unknown; }
        }

        /// <summary>
        /// End of the sensor's calibration validity.
        /// </summary>
        public DateTime ValidityTimeEnd { get; set; } = DateTime.MaxValue;

        /// <summary>
        /// The reading in °C.
        /// </summary>
        public double PVRawCelsuis
        {
            get { return PVRaw; }
        }

        /// <summary>
        /// True when the library sensor with this id is the one in use.
        /// </summary>
        public bool IsSensorUnderUse(Guid sensorId)
        {
            return _params != null && _params.Sensor != null && _params.Sensor.Id == sensorId.ToString();
        }

        /// <summary>
        /// Decimals of the reading: the ones set (the external resolution), whatever the sensor.
        /// </summary>
        public override int Decimals
        {
            get { return _decimals; }
            set { _decimals = value; }
        }

        /// <summary>
        /// Decimals of the reading.
        /// </summary>
        public void SetExChannelDecimal(int decimals)
        {
            Decimals = decimals;
        }

        /// <summary>
        /// Takes the electrical board's reading of the input (Ω) and whether a sensor is on it.
        /// </summary>
        internal void Update(bool online, double ohm)
        {
            if (online != IsOnline)
            {
                IsSoftReOnline = false;
                IsOnline = online;
                OnlineStatusChangedHandler handler = OnlineStatusChanged;
                if (handler != null) handler(this, online);
                if (online && _params == null) AskSensor();
            }
            if (!online) return;
            SetProcessValues(ohm, ohm, 0);
        }

        /// <summary>
        /// Asks the user for the sensor just plugged in and takes it.
        /// </summary>
        private void AskSensor()
        {
            OnSensorSelectionUINotifyHandler ask = OnSensorSelectionUINotify;
            Take(ask != null ? ask(this) : null);
        }

        /// <summary>
        /// Takes the library sensor as the one on the input (nothing when it is null).
        /// </summary>
        internal void Take(TemperatureSensorInfo info)
        {
            if (info == null) return;
            ValidityTimeEnd = info.NextCalDate;
            TemperatureParams = new ExternalRefTemperatureParams(SensorInfosMgr.GetSensor(info));
        }
    }
}
