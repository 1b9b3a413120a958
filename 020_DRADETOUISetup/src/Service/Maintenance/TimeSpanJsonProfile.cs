using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace DRADETO.UI.Setup.Service.Maintenance
{
    /// <summary>
    /// Records kept as JSON in one file per period: the file of a record is
    /// "folder\fileName_period.json", the period being the year (2026), month (202612) or day
    /// (20261213) of the record's date.
    /// </summary>
    public class TimeSpanJsonProfile<T>
    {
        /// <summary>
        /// The records of the file.
        /// </summary>
        public List<T> Data { get; set; } = new List<T>();

        /// <summary>
        /// Reads a file; false when it can't be read as records.
        /// </summary>
        public static bool LoadProfile(string path, out TimeSpanJsonProfile<T> profile)
        {
            profile = null;
            try
            {
                profile = JsonConvert.DeserializeObject<TimeSpanJsonProfile<T>>(File.ReadAllText(path));
            }
            catch
            {
                profile = null;
            }
            if (profile != null && profile.Data == null) profile.Data = new List<T>();
            return profile != null;
        }

        /// <summary>
        /// Adds the record to the file of its period, making the folder and file as needed.
        /// </summary>
        public static void Add(T item, string folder, string fileName, PeriodType period, DateTime date)
        {
            string path = GetPath(folder, fileName, period, date);
            TimeSpanJsonProfile<T> profile;
            if (!File.Exists(path) || !LoadProfile(path, out profile)) profile = new TimeSpanJsonProfile<T>();
            profile.Data.Add(item);
            Save(profile, folder, path);
        }

        /// <summary>
        /// Removes the records equal in content to the given one from the file of its period.
        /// </summary>
        public static void Delete(T item, string folder, string fileName, PeriodType period, DateTime date)
        {
            string path = GetPath(folder, fileName, period, date);
            TimeSpanJsonProfile<T> profile;
            if (!File.Exists(path) || !LoadProfile(path, out profile)) return;
            string json = JsonConvert.SerializeObject(item);
            profile.Data.RemoveAll(x => JsonConvert.SerializeObject(x) == json);
            Save(profile, folder, path);
        }

        private static void Save(TimeSpanJsonProfile<T> profile, string folder, string path)
        {
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            File.WriteAllText(path, JsonConvert.SerializeObject(profile, Formatting.Indented));
        }

        private static string GetPath(string folder, string fileName, PeriodType period, DateTime date)
        {
            string format = period == PeriodType.Year ? "yyyy" : period == PeriodType.Month ? "yyyyMM" : "yyyyMMdd";
            return string.Format(@"{0}\{1}_{2}.json", folder, fileName, date.ToString(format, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
