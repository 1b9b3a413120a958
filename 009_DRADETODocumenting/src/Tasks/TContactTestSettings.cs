using System.Collections.Generic;
using DRADETO.Documenting.Serialization.DITasks;

namespace DRADETO.Documenting.Tasks
{
    /// <summary>
    /// Settings of one contact (switch) test: the slew rate the block ramps with and the limits,
    /// in Celsius, between which the contact is expected to act.
    /// </summary>
    public class TContactTestSettings
    {
        public float SlewRate { get; set; }

        public float LowLimit { get; set; }

        public float HighLimit { get; set; }

        public TContactTestSettings(float slewRate, float lowLimit, float highLimit)
        {
            SlewRate = slewRate;
            LowLimit = lowLimit;
            HighLimit = highLimit;
        }

        /// <summary>
        /// The serialized form of each settings; null gives an empty list.
        /// </summary>
        public static List<DIContactTestSettings> Convert(List<TContactTestSettings> settings)
        {
            List<DIContactTestSettings> result = new List<DIContactTestSettings>();
            if (settings != null)
            {
                foreach (TContactTestSettings current in settings)
                    result.Add(new DIContactTestSettings(current));
            }
            return result;
        }

        /// <summary>
        /// The settings of each serialized one; null gives an empty list.
        /// </summary>
        public static List<TContactTestSettings> Convert(List<DIContactTestSettings> settings)
        {
            List<TContactTestSettings> result = new List<TContactTestSettings>();
            if (settings != null)
            {
                foreach (DIContactTestSettings current in settings)
                    result.Add(new TContactTestSettings(current.SlewRate, current.LowLimit, current.HighLimit));
            }
            return result;
        }
    }
}
