/*
 * Persists one as-found calibration record per role as indented UTF-8 JSON on the storage card.
 * The role picks the file: CalibrationRole.User uses the user file and every other role uses the
 * factory file, in Save, Load and Restore alike. Save writes a whole record, Load reads it back or
 * yields null, and Restore deletes the file so that a later Load returns null. An instance holds
 * paired arrays of reference and indication values, the test date, and the external sensor's name
 * and serial number.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.IO;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class ControllerPVAsFoundData
    {
        /// <summary>
        /// Directory shared by both role files; Save creates it when it is missing.
        /// </summary>
        private static string asFoundDataFileDic = @"\Storage_Card\TempCalBackcup";
        private static string asFoundDataFileFacName = string.Format(@"{0}\AsFoundFacData.JSon", asFoundDataFileDic);
        private static string asFoundDataFileUserName = string.Format(@"{0}\AsFoundUserData.JSon", asFoundDataFileDic);
        /// <summary>
        /// These start as empty rather than null, so a record built with the parameterless
        /// constructor, or read from JSON that lacks these arrays, still reports lengths of zero.
        /// </summary>
        private float[] _referenceValue = new float[] { };
        private float[] _indicationValue = new float[] { };
        private DateTime _testDate;

        private string _extSensorName = string.Empty;
        private string _extSensorSN = string.Empty;

        public float[] ReferenceValue
        {
            get { return _referenceValue; }
            set { _referenceValue = value; }
        }

        public float[] IndicationValue
        {
            get { return _indicationValue; }
            set { _indicationValue = value; }
        }

        public DateTime TestDate
        {
            get { return _testDate; }
            set { _testDate = value; }
        }

        public string ExtSensorName
        {
            get { return _extSensorName; }
            set { _extSensorName = value; }
        }

        public string ExtSensorSN
        {
            get { return _extSensorSN; }
            set { _extSensorSN = value; }
        }
        #region constructor
        /// <summary>
        /// Used by JsonConvert when deserializing a record in Load.
        /// </summary>
        public ControllerPVAsFoundData()
        {
        }

        /// <summary>
        /// Sensor name and serial stay empty here; assign them through their properties.
        /// </summary>
        public ControllerPVAsFoundData(float[] refData, float[] indiData, DateTime calDate)
        {
            ReferenceValue = refData;
            IndicationValue = indiData;
            TestDate = calDate;
        }
        #endregion

        #region Data Save/Load/Restore
        /// <summary>
        /// Deletes any existing file before writing, so the new JSON fully replaces it. Returns
        /// true once the content is flushed, and false on any exception, including a failure to
        /// create the directory.
        /// </summary>
        public static bool Save(ControllerPVAsFoundData data, CalibrationRole role)
        {
            try
            {
                if (!Directory.Exists(asFoundDataFileDic))
                {
                    Directory.CreateDirectory(asFoundDataFileDic);
                }
                string _asFoundDataFileName = role == CalibrationRole.User ? asFoundDataFileUserName : asFoundDataFileFacName;
                if (File.Exists(_asFoundDataFileName))
                {
                    File.Delete(_asFoundDataFileName);
                }

                using (StreamWriter sw = new StreamWriter(_asFoundDataFileName, false, Encoding.UTF8))
                {
                    sw.Write(JsonConvert.SerializeObject(data, Formatting.Indented));
                    sw.Flush();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null both when the file is absent and when reading or parsing throws, so callers
        /// cannot tell the two cases apart.
        /// </summary>
        public static ControllerPVAsFoundData Load(CalibrationRole role)
        {
            string _asFoundDataFileName = role == CalibrationRole.User ? asFoundDataFileUserName : asFoundDataFileFacName;
            if (!File.Exists(_asFoundDataFileName))
            {
                return null;
            }
            else
            {
                try
                {
                    using (StreamReader sr = new StreamReader(_asFoundDataFileName, Encoding.UTF8))
                    {
                        ControllerPVAsFoundData result = JsonConvert.DeserializeObject<ControllerPVAsFoundData>(sr.ReadToEnd());
                        return result;
                    }
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Errors while deleting are ignored, so the file may still exist after this returns.
        /// </summary>
        public static void Restore(CalibrationRole role)
        {
            string _asFoundDataFileName = role == CalibrationRole.User ? asFoundDataFileUserName : asFoundDataFileFacName;
            if (File.Exists(_asFoundDataFileName))
            {
                try
                {
                    File.Delete(_asFoundDataFileName);
                }
                catch { }
            }
        }
        #endregion
    }
}
