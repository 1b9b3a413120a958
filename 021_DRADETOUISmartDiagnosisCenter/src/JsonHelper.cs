/*
 * Loads, creates and saves the system state record (StatesOfSystem) as indented UTF-8 JSON. Type
 * names are written into the JSON (TypeNameHandling.All), so the HT or LT controller-board
 * subclass comes back as the same concrete type. ReadJson always returns a record that matches the
 * present hardware. If no file exists, it builds a default record and writes it out. If a file
 * exists, it loads it and adds any board the hardware now has but the file lacks.
 */
using System.IO;
using DRADETO.UI.SmartDiagnosisCenter;
using Newtonsoft.Json;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;

namespace DRADETO.UI.SmartDiagnosisCenter
{
    class JsonHelper
    {
        /// <summary>
        /// The default record gets an HT or LT controller board by controller type, or null for any
        /// other type. It gets an electric board only when electricity is enabled and the electric
        /// entity is online.
        /// </summary>
        public static void ReadJson(string path,out StatesOfSystem json)
        {            
            StatesOfControllerBoard jsonBoardController = null;

            var jsettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
            if (ControllerType.HT == Controller.Entity.ControllerType)
                jsonBoardController = new StatesOfControllerBoardHT();
            else if (ControllerType.LT == Controller.Entity.ControllerType)
                jsonBoardController = new StatesOfControllerBoardLT();

            json = new StatesOfSystem(jsonBoardController, !Electricity.Enabled || !Electricity.Entity.IsOnline ? null : new StatesOfElectricBoard());

            // On first use, the folder is created if needed and the default record is saved, so
            // later reads find a file.
            if (!File.Exists(path))
            {
                string directory = Path.GetDirectoryName(path);
                if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
                using (var write = new StreamWriter(path, false, System.Text.Encoding.UTF8))
                {
                    string tmp = JsonConvert.SerializeObject(json, Formatting.Indented, jsettings);
                    write.Write(tmp);
                }
            }
            else
            {
                using (var read = new StreamReader(path, System.Text.Encoding.UTF8))
	            {
		            string tmp = read.ReadToEnd();               
                    json = (StatesOfSystem)JsonConvert.DeserializeObject(tmp, typeof(StatesOfSystem), jsettings);
                    // Boards are only added, never removed. A board saved earlier stays even if
                    // the hardware now lacks it.
                    if (json.ElectricBoard == null && Electricity.Enabled && Electricity.Entity.IsOnline)
                    {
                        json.ElectricBoard = new StatesOfElectricBoard();
                    }
                    // A controller type of 0 leaves the board null. A nonzero type other than HT
                    // or LT also leaves it null, because neither branch matches.
                    if (json.ControllerBoard == null && Controller.Entity.ControllerType != 0)
                    {
                        if (ControllerType.HT == Controller.Entity.ControllerType)
                            json.ControllerBoard = new StatesOfControllerBoardHT();
                        else if (ControllerType.LT == Controller.Entity.ControllerType)
                            json.ControllerBoard = new StatesOfControllerBoardLT();
                    }
	            }
            }
        }

        /// <summary>
        /// Returns an empty string when the file is missing. Otherwise the file is loaded with type
        /// names and written back out with default settings, so the text is compact and carries no
        /// type-name metadata.
        /// </summary>
        public static void ReadJsonString(string path, out string jsonStr)
        {
            jsonStr = string.Empty;
            if (!File.Exists(path))
            {
                return;
            }

            using (var read = new StreamReader(path, System.Text.Encoding.UTF8))
            {
                string tmp = read.ReadToEnd();
                var jsettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
                var json = (StatesOfSystem)JsonConvert.DeserializeObject(tmp, typeof(StatesOfSystem), jsettings);
                jsonStr = JsonConvert.SerializeObject(json);
            }
        }

        /// <summary>
        /// Replaces the file in full. It deletes the old file and writes with append off, using the
        /// same type-name settings that ReadJson reads with.
        /// </summary>
        public static void SaveJson(string path, StatesOfSystem json)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            var jsettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
            using (var write = new StreamWriter(path, false, System.Text.Encoding.UTF8))
            {
                string tmp = JsonConvert.SerializeObject(json, Formatting.Indented, jsettings);
                write.Write(tmp);
            }
        }
    }
}
