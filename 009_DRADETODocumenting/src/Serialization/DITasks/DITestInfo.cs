using System;
using System.Collections.Generic;
using System.Text;
using DRADETO.Documenting.Tasks;
using SelreFen.Application.Core;

namespace DRADETO.Documenting.Serialization.DITasks
{
    /// <summary>
    /// General information about the test of an instrument
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    public class DITestInfo
    {
        /// <summary>
        /// Test process settings
        /// </summary>
        private DIProcessTestSettings _ProcessTestSetting;

        /// <summary>
        /// Members are identified by these tag numbers, not by declaration order. Changing a number
        /// makes stored data land in the wrong member or go unread. Tags 7 to 10 are not assigned
        /// in this class.
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(1)]
        public DIProcessTestSettings ProcessTestSetting
        {
            get { return _ProcessTestSetting; }
            set { _ProcessTestSetting = value; }
        }

        /// <summary>
        /// Contact testing settings
        /// </summary>
        private List<DIContactTestSettings> _ContactTestSettingList = new List<DIContactTestSettings>();

        /// <summary>
        /// The backing list starts empty, so a new instance never exposes null here unless null is
        /// assigned.
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(2)]
        public List<DIContactTestSettings> ContactTestSettingList
        {
            get { return _ContactTestSettingList; }
            set { _ContactTestSettingList = value; }
        }

        /// <summary>
        /// Program setting standards
        /// </summary>
        private DIStandardSettings _StandardSettings;

        [ProtoBuf.ProtoMemberAttribute(3)]
        public DIStandardSettings StandardSettings
        {
            get { return _StandardSettings; }
            set { _StandardSettings = value; }
        }

        /// <summary>
        /// Determine if the program should test by indication
        /// </summary>
        private bool _indicationEnable;

        [ProtoBuf.ProtoMemberAttribute(4)]
        public bool IndicationEnable
        {
            get { return _indicationEnable; }
            set { _indicationEnable = value; }
        }

        /// <summary>
        /// Determine if the program should test by contacts
        /// </summary>
        private bool _contactEnable;

        [ProtoBuf.ProtoMemberAttribute(5)]
        public bool ContactEnable
        {
            get { return _contactEnable; }
            set { _contactEnable = value; }
        }

        /// <summary>
        /// Determine if the analog program must test
        /// </summary>
        private bool _analogEnable;

        [ProtoBuf.ProtoMemberAttribute(6)]
        public bool AnalogEnable
        {
            get { return _analogEnable; }
            set { _analogEnable = value; }
        }


        /// <summary>
        /// Temperature test
        /// </summary>
        private float _Temperature = 25;

        /// <summary>
        /// A new instance starts at temperature 25, unit id 1001 and humidity 60. The constructor
        /// from TTestInfo overwrites all three.
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(13)]
        public float Temperature
        {
            get { return _Temperature; }
            set { _Temperature = value; }
        }

        /// <summary>
        /// Temperature unit test
        /// </summary>
        private int _TemperatureUnitId = 1001;

        [ProtoBuf.ProtoMemberAttribute(14)]
        public int TemperatureUnitId
        {
            get { return _TemperatureUnitId; }
            set { _TemperatureUnitId = value; }
        }

        /// <summary>
        /// Humidity test
        /// </summary>
        private int _Humidity = 60;

        [ProtoBuf.ProtoMemberAttribute(15)]
        public int Humidity
        {
            get { return _Humidity; }
            set { _Humidity = value; }
        }

        /// <summary>
        /// Operator name
        /// </summary>
        private string _Operator;

        /// <summary>
        /// Tags 11 and 12 are declared after 13 to 15; only the numbers matter in the serialized
        /// data.
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(11)]
        public string Operator
        {
            get { return _Operator; }
            set { _Operator = value; }
        }

        /// <summary>
        /// Date and time that the execution test
        /// </summary>
        private DateTime _ExecuteDateTime;

        [ProtoBuf.ProtoMemberAttribute(12)]
        public DateTime ExecuteDateTime
        {
            get { return _ExecuteDateTime; }
            set { _ExecuteDateTime = value; }
        }


        /// <summary>
        /// Class constructor
        /// </summary>
        public DITestInfo() { }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="testInfo">Test Info Class</param>
        public DITestInfo(TTestInfo testInfo)
        {
            // Each member is turned into its serializable type through a cast. testInfo must be
            // non-null.
            this.ProcessTestSetting = (DIProcessTestSettings)testInfo.ProcessSetting;
            // Assigns the backing field directly, replacing the initial empty list with the
            // converted one.
            this._ContactTestSettingList = TContactTestSettings.Convert(testInfo.ContactTestSettingList);
            this.Operator = testInfo.Operator;
            this.Temperature = testInfo.Temperature;
            // Only the unit's Id is stored, not the unit itself.
            this.TemperatureUnitId = ((Unit)testInfo.TemperatureUnit).Id;
            this.ExecuteDateTime = (DateTime)testInfo.ExecuteDateTime;
            this.Humidity = testInfo.Humidity;
            this.StandardSettings = (DIStandardSettings)testInfo.StandardSettings;
            this.IndicationEnable = testInfo.IndicationEnable;
            this.ContactEnable = testInfo.ContactEnable;
            this.AnalogEnable = testInfo.AnalogEnable;
        }
    }
}
