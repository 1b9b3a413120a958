/*
 * Loads and stores a SetpointsJson object in a fixed StepTests.config file under the profiles
 * folder, as indented UTF-8 JSON. ReadJson creates the folder and file with a default object the
 * first time it runs; SaveJson overwrites the file. Both use the same type-name setting so that
 * saved data reads back as the same types.
 */
using System.IO;
using System.Text;
using DRADETO.Core;
using DRADETO.UI.Base.Application.StepTest;
using Newtonsoft.Json;

namespace DRADETO.Apps.StepTest
{
    public class SetpointsJsonHelper
    {
        static string path = string.Format("{0}\\Applications\\StepTest\\StepTests.config", FilePath.Profiles);

        public static void ReadJson(out SetpointsJson json)
        {
            JsonSerializerSettings jsetting = new JsonSerializerSettings();
            // TypeNameHandling.All writes a $type entry for every object. Reading and saving must
            // use the same setting for derived types to round-trip.
            jsetting.TypeNameHandling = TypeNameHandling.All;

            json = new SetpointsJson();

            // On first use, a new default object is both written to disk and returned to the
            // caller.
            if (!File.Exists(path))
            {
                string dir = Path.GetDirectoryName(path);

                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                using (StreamWriter file = new StreamWriter(path, false, Encoding.UTF8))
                {
                    string json_str = JsonConvert.SerializeObject(json, Newtonsoft.Json.Formatting.Indented, jsetting);
                    file.Write(json_str);
                }
            }
            else
            {
                using (StreamReader file = new StreamReader(path, Encoding.UTF8))
                {
                    string json_str = file.ReadToEnd();
                    // The stored $type names decide which concrete types are built from the file.
                    json = (SetpointsJson)JsonConvert.DeserializeObject(json_str, typeof(SetpointsJson), jsetting);
                }
            }
        }

        /// <summary>
        /// SaveJson does not create the folder. If ReadJson has never run and the folder is
        /// missing, the StreamWriter throws DirectoryNotFoundException.
        /// </summary>
        public static void SaveJson(SetpointsJson json)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            JsonSerializerSettings jsetting = new JsonSerializerSettings();
            jsetting.TypeNameHandling = TypeNameHandling.All;

            using (StreamWriter file = new StreamWriter(path, false, Encoding.UTF8))
            {
                string json_str = JsonConvert.SerializeObject(json, Newtonsoft.Json.Formatting.Indented, jsetting);
                file.Write(json_str);
            }
        }

    }
}
