using System;
using SelreFen.IO.Profile;
using SelreFen.Formulae.Temperature;
using DRADETO.Module.Electric.Enums;
using System.Windows.Forms;

namespace DRADETO.Module.Electric. Parameters
{
    /// <summary>
    /// class for temperature sensor electric channels
    /// </summary>
    [iProfileContract]
    public class TemperatureParams : ElectricChannelParams
    {
        private TemperatureSensor sensor = null;

        /// <summary>
        /// Gets the sensor.
        /// </summary>
        /// <value>The sensor.</value>
        public virtual TemperatureSensor Sensor
        {
            get
            {
                return sensor;
            }
            set
            {
                // Null assignments are ignored, so a sensor once set cannot be cleared through
                // this property.
                if (sensor != value && value != null)
                {
                    sensor = value;
                }
            }
        }
        

        protected string tSensorName
        {
            get
            {
                return Sensor != null ? Sensor.Name : string.Empty;
            }
        }
        public virtual string SensorName
        {
            get
            {
                return tSensorName;
            }
        }

        private string sensorNameInProfile = string.Empty;

        /// <summary>
        /// The sensor name is persisted under the key "SensorName"; only the name is stored, not
        /// the sensor itself.
        /// </summary>
        [iProfileKey(Key = "SensorName")]
        protected string SensorNameInProfile
        {
            get { return sensorNameInProfile; }
            private set { sensorNameInProfile = value; }
        }

        public TemperatureParams(ChannelGroup isChAGroup, Wires wire) : base(isChAGroup, wire) { }

        public TemperatureParams(ChannelGroup isChAGroup, Wires wire, TemperatureSensor sensor)
            : base(isChAGroup, wire)
        {
            Sensor = sensor;
        }

        protected TemperatureParams(ChannelGroup isChAGroup) : base(isChAGroup) { }

        /// <summary>
        /// Save the configuration to file.
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            // The current sensor name is copied into the persisted field just before saving.
            SensorNameInProfile = tSensorName;
            return base.Save();
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            if (Sensor != null)
                return string.Format("{0}", SensorName);
            return string.Empty;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            TemperatureParams target = obj as TemperatureParams;
            // Sensors are compared by reference before the group and wire are checked.
            if (target != null && Sensor == target.Sensor)
                return base.Equals(obj);
            return false;
        }

        /// <summary>
        /// Gets the ElectricChannel implement object which relative to this parameters.
        /// </summary>
        public virtual ElectricalChannel ElecChannel
        {
            get
            {
                // This returns null here, so the over-limit check in the channel passes values
                // through unless a subclass supplies a channel.
                return null;
            }
        }
    }
}
