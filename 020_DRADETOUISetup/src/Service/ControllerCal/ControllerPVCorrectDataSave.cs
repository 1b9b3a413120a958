/*
 * Stores controller PV-correction calibration as three float lists (set points, external and
 * internal reference values) in a single JSON file. Save rebuilds the file from the current
 * object. Load reads it back and returns null when the file is missing, unreadable or empty.
 * FactoryRestore deletes the file, but only for the Engineer and Manufactor roles.
 */
using System.Collections.Generic;
using System.IO;
using DRADETO.Core;
using Newtonsoft.Json;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class ControllerPVCorrectDataSave
    {
        private List<float> setPoints = new List<float>();

        public List<float> SetPoints
        {
            get { return setPoints; }
            set { setPoints = value; }
        }

        private List<float> extRefValues = new List<float>();

        public List<float> ExtRefValues
        {
            get { return extRefValues; }
            set { extRefValues = value; }
        }

        private List<float> intRefValues = new List<float>();

        public List<float> IntRefValues
        {
            get { return intRefValues; }
            set { intRefValues = value; }
        }

        /// <summary>
        /// This one path is shared by Save, Load and FactoryRestore.
        /// </summary>
        internal static readonly string FileName = string.Format(@"{0}\ControllerCalibration\PVCorrect.JSon", FilePath.Profiles);

        public bool Save()
        {
            // Save makes sure the directory named by TemperatureFieldDataSave.dirName exists
            // before it writes FileName.
            if (!Directory.Exists(TemperatureFieldDataSave.dirName))
            {
                Directory.CreateDirectory(TemperatureFieldDataSave.dirName);
            }

            // This delete sits outside the try, so an IO error here reaches the caller instead of
            // producing false.
            if (File.Exists(FileName)) File.Delete(FileName);

            // TypeNameHandling.All embeds type names in the JSON; Load uses the same setting so
            // that it can read them back.
            JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
            string serializeResult = JsonConvert.SerializeObject(this, Formatting.Indented, settings);
            try
            {
                FileStream fs = new FileStream(FileName, FileMode.Create);
                StreamWriter wr = new StreamWriter(fs);
                wr.Write(serializeResult);
                wr.Flush();
                wr.Close();
                fs.Close();
                return true;
            }
            catch
            {
                // Any write failure returns false, and by then the previous file has already been
                // deleted.
                return false;
            }
        }
        ///<summary>
        ///Loads the data from the file
        ///</summary>
        ///<returns> The loaded data, or null. </returns>
        public static ControllerPVCorrectDataSave Load()
        {
            ControllerPVCorrectDataSave fd = new ControllerPVCorrectDataSave();
            if (!File.Exists(FileName)) return null;
            string strRead = string.Empty;
            try
            {
                FileStream fs = new FileStream(FileName, FileMode.Open);
                StreamReader sr = new StreamReader(fs);
                strRead = sr.ReadToEnd();
                sr.Close();
                fs.Close();
            }
            catch
            {
                return null;
            }
            if (string.IsNullOrEmpty(strRead)) return null;
            JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
            // Deserialization runs outside the try, so an exception from malformed JSON reaches
            // the caller rather than yielding null.
            fd = (ControllerPVCorrectDataSave)JsonConvert.DeserializeObject(strRead, typeof(ControllerPVCorrectDataSave), settings);
            return fd;
        }

        /// <summary>
        /// For roles other than Engineer and Manufactor nothing happens, and errors from deleting
        /// the file are ignored.
        /// </summary>
        public static void FactoryRestore(Roles role)
        {
            switch (role)
            {
                case Roles.Engineer:
                case Roles.Manufactor:
                    try
                    {
                        if (File.Exists(FileName)) File.Delete(FileName);
                    }
                    catch
                    {
                    }
                    break;
                default: break;
            }
        }
    }
}
