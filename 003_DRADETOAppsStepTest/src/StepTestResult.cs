/*
 * Data model for one saved step test. StepTestResult bundles an id, operator, note and date with a
 * ConfigurationInfo and a TestData. ConfigurationInfo holds the units and which optional columns
 * were shown; TestData holds the point arrays for repeats 1 to 3. ResultDataView reads the
 * ConfigInfo flags to choose its columns and TestData.Points to fill the rows.
 */
using System.Collections.Generic;

namespace DRADETO.Apps.StepTest
{
    public class StepTestResult
    {
        string _guid;
        string _recordOperator;
        string _recordNote;
        System.DateTime _recordDate;
        ConfigurationInfo _configInfo;
        TestData _testData;

        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public string RecordOperator
        {
            get { return _recordOperator; }
            set { _recordOperator = value; }
        }

        public string RecordNote
        {
            get { return _recordNote; }
            set { _recordNote = value; }
        }

        public System.DateTime RecordDate
        {
            get { return _recordDate; }
            set { _recordDate = value; }
        }

        public ConfigurationInfo ConfigInfo
        {
            get { return _configInfo; }
            set { _configInfo = value; }
        }

        public TestData TestData
        {
            get { return _testData; }
            set { _testData = value; }
        }

        public StepTestResult() { }
        /// <summary>
        /// testDate is stored as RecordDate.
        /// </summary>
        public StepTestResult(string guid, string recordOperator, string recordNote, System.DateTime testDate, ConfigurationInfo configInfo, TestData testData)
        {
            Guid = guid;
            RecordOperator = recordOperator;
            RecordNote = recordNote;
            RecordDate = testDate;
            ConfigInfo = configInfo;
            TestData = testData;
        }

    }

    [ProtoBuf.ProtoContract]
    public class ConfigurationInfo
    {
        /// <summary>
        /// The ProtoMember numbers identify each field in serialized data, so changing them makes
        /// previously stored data read into the wrong fields.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public string CtrllerUnitName { get; set; }
        [ProtoBuf.ProtoMember(2)]
        public bool IsExternalOnline { get; set; }
        [ProtoBuf.ProtoMember(3)]
        public string ExternalName { get; set; }
        [ProtoBuf.ProtoMember(4)]
        public bool CHAVisible { get; set; }
        [ProtoBuf.ProtoMember(5)]
        public string CHAUnitName { get; set; }
        [ProtoBuf.ProtoMember(6)]
        public bool CHBVisible { get; set; }
        [ProtoBuf.ProtoMember(7)]
        public string CHBUnitName { get; set; }

        public ConfigurationInfo(string ctrllerUnitName, bool isExternalOnline, string externalName, bool chaVisible, string chaUnitName, bool chbVisible, string chbUnitName)
        {
            CtrllerUnitName = ctrllerUnitName;
            IsExternalOnline = isExternalOnline;
            ExternalName = externalName;
            CHAVisible = chaVisible;
            CHAUnitName = chaUnitName;
            CHBVisible = chbVisible;
            CHBUnitName = chbUnitName;
        }

        public ConfigurationInfo()
        { }
    }

    // test data structure, keyed by repeat
    // 1 repeat 1,
    // 2 repeat 2,
    // 3 repeat 3,
    [ProtoBuf.ProtoContract()]
    public class TestData
    {
        /// <summary>
        /// Capacity 3 matches the three repeats.
        /// </summary>
        protected Dictionary<int, List<double[]>> _innerList = new Dictionary<int, List<double[]>>(3);

        /// <summary>
        /// The parameterless constructor leaves the dictionary empty, so Add, Clear and
        /// GetItemCount throw KeyNotFoundException until keys exist. The constructor with a bool
        /// creates keys 1 to 3.
        /// </summary>
        public TestData() { }
        public TestData(bool defauLtEnable)
        {
            _innerList.Add(1, new List<double[]>());
            _innerList.Add(2, new List<double[]>());
            _innerList.Add(3, new List<double[]>());
        }

        /// <summary>
        /// A repeat outside 1 to 3 is ignored. An existing non-null entry at currentIndex is
        /// replaced; otherwise the point is appended. With two points, index 1 replaces the second
        /// point and index 5 appends a third at position 2.
        /// </summary>
        public void Add(int repeatIndex, int currentIndex, double[] setpoint)
        {
            if (repeatIndex <= 0 || repeatIndex > 3)
                return;

            if (_innerList[repeatIndex].Count > currentIndex
                && _innerList[repeatIndex][currentIndex] != null)
            {
                _innerList[repeatIndex][currentIndex] = setpoint;
            }
            else
            {
                // new
                _innerList[repeatIndex].Add(setpoint);
            }// end if
        }

        /// <summary>
        /// On an empty list, RemoveAt(-1) throws ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveLastOne(int repeatIndex)
        {
            if (repeatIndex <= 0 || repeatIndex > 3)
                return;

            _innerList[repeatIndex].RemoveAt(_innerList[repeatIndex].Count - 1);
        }

        /// <summary>
        /// Only the lists are emptied; the three keys remain, so ShowDataView still loops over
        /// three repeats.
        /// </summary>
        public void Clear()
        {
            _innerList[1].Clear();
            _innerList[2].Clear();
            _innerList[3].Clear();
        }

        /// <summary>
        /// Counts repeats (dictionary keys), not points.
        /// </summary>
        int Count
        {
            get
            {
                return _innerList.Count;
            }
        }

        /// <summary>
        /// No range check is made, so an unknown repeat throws KeyNotFoundException.
        /// </summary>
        public int GetItemCount(int repeatIndex)
        {
            return _innerList[repeatIndex].Count;
        }

        /// <summary>
        /// Returns the live dictionary, so changes made through it change this object.
        /// </summary>
        public Dictionary<int, List<double[]>> Points
        {
            get
            {
                return _innerList;
            }
        }

        /// <summary>
        /// Unlike GetItemCount, the indexer returns null for an unknown repeat instead of throwing.
        /// </summary>
        public virtual List<double[]> this[int repeatIndex]
        {
            get
            {
                if (_innerList.ContainsKey(repeatIndex))
                    return (List<double[]>)_innerList[repeatIndex];
                else
                    return null;
            }
        }
    }
}
