/*
 * Holds one calibration record (identity, name, date, operator, note, three byte payloads, a data
 * type and an external sensor name and serial) as a protobuf-net contract serialized by member
 * tag. Each byte-array setter stores its own copy of the input and turns null into an empty array.
 * The full constructor routes most values through these setters, so its arrays get the same
 * copying and null handling.
 */
using System;
using ProtoBuf;

namespace DRADETO.Core.ControllerCalibration
{
    [ProtoContract]
    public class CalibrationDataInfo
    {
        /// <summary>
        /// Shared read-only identifiers; as static fields without ProtoMember they are never
        /// written to or read from the serialized data.
        /// </summary>
        public static readonly Guid UserGuid = new Guid(0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 1);
        public static readonly Guid FactoryGuid = new Guid(0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1);
        public static readonly Guid OriginalGuid = new Guid(0, 2, 0, 0, 0, 0, 0, 0, 1, 0, 1);

        private Guid _id = new Guid();
        private string _name = string.Empty;
        private DateTime _calibrateDate;
        private string _operator = string.Empty;
        private string _note = string.Empty;
        private byte[] _indicationData = new byte[0];
        private byte[] _indicationShowData = new byte[0];
        private byte[] _tempFieldData = new byte[0];
        /// <summary>
        /// A record built with either constructor starts as SelfCalibration unless a type is
        /// assigned.
        /// </summary>
        private DataType dataType = DataType.SelfCalibration;
        private string _indicationExtSensorName = string.Empty;
        private string _indicationExtSensorSN = string.Empty;

        /// <summary>
        /// Tag numbers identify fields on the wire; changing or reusing one stops previously
        /// serialized records from reading back into the same property.
        /// </summary>
        [ProtoMember(1)]
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [ProtoMember(3)]
        public DateTime CalibrateDate
        {
            get { return _calibrateDate; }
            set { _calibrateDate = value; }
        }

        [ProtoMember(4)]
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        [ProtoMember(5)]
        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }

        [ProtoMember(6)]
        public byte[] IndicationData
        {
            // Returns the stored array itself, so changing its elements changes this record
            // without passing through the setter.
            get { return _indicationData; }
            set
            {
                // Copying keeps later changes to the caller's array out of this record, and a null
                // input is stored as an empty array.
                if (value != null)
                {
                    _indicationData = new byte[value.Length];
                    Array.Copy(value, _indicationData, value.Length);
                }
                else
                    _indicationData = new byte[0];
            }
        }

        [ProtoMember(7)]
        public byte[] IndicationShowData
        {
            get { return _indicationShowData; }
            set
            {
                if (value != null)
                {
                    _indicationShowData = new byte[value.Length];
                    Array.Copy(value, _indicationShowData, value.Length);
                }
                else
                    _indicationShowData = new byte[0];
            }
        }

        /// <summary>
        /// IsRequired makes protobuf-net treat this member as always present rather than skipping
        /// it as a default value.
        /// </summary>
        [ProtoMember(8, IsRequired = true)]
        public byte[] TempFieldData
        {
            get { return _tempFieldData; }
            set
            {
                if (value != null)
                {
                    _tempFieldData = new byte[value.Length];
                    Array.Copy(value, _tempFieldData, value.Length);
                }
                else
                    _tempFieldData = new byte[0];
            }
        }

        /// <summary>
        /// 校准数据类型
        /// </summary>
        [ProtoMember(9)]
        public DataType DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// 上位外接传感器程式名称
        /// </summary>
        [ProtoMember(10)]
        public string IndicationExtSensorName
        {
            get { return _indicationExtSensorName; }
            set { _indicationExtSensorName = value; }
        }

        /// <summary>
        /// 上位外接传感器SN
        /// </summary>
        [ProtoMember(11)]
        public string IndicationExtSensorSN
        {
            get { return _indicationExtSensorSN; }
            set { _indicationExtSensorSN = value; }
        }

        /// <summary>
        /// protobuf-net needs this parameterless constructor to create instances while
        /// deserializing.
        /// </summary>
        public CalibrationDataInfo()
        { }

        /// <summary>
        /// IndicationExtSensorName and IndicationExtSensorSN are not set here and stay empty
        /// strings; a null name, operator or note is stored as null.
        /// </summary>
        public CalibrationDataInfo(Guid id, DataType type, string name, string ioperator, string note, byte[] indicationData, byte[] indicationShowData, byte[] tempFieldData, DateTime date)
        {
            Id = id;
            // Writes the field directly, which has the same effect as the plain DataType setter.
            this.dataType = type;
            Name = name;
            Operator = ioperator;
            Note = note;
            IndicationData = indicationData;
            IndicationShowData = indicationShowData;
            TempFieldData = tempFieldData;
            CalibrateDate = date;
        }
    }
}
