/*
 * Holds a task's process test settings in protobuf form: mode, repeat count, dwell time, reading
 * count and interval, and two lists of test points. TProcessTestSettings.ConvertToDIPoints fills
 * the point lists when saving. The static ConvertToPoints goes the other way, from stored DIPoint
 * lists back to TPoint lists.
 */
using System.Collections.Generic;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DITasks
{
    /// <summary>
    /// Serialized process test settings.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIProcessTestSettings
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public ProcessMode ProcessMode { get; set; }

        /// <summary>
        /// The counts and times are ushort, so each lies between 0 and 65535.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public ushort Repeats { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public ushort DwellTimeSeconds { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public ushort ReadingTimes { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public ushort ReadingIntervalSeconds { get; set; }

        private List<DIPoint> _firstTestPoints = new List<DIPoint>();

        [ProtoBuf.ProtoMember(6)]
        public List<DIPoint> FirstTestPoints
        {
            get { return _firstTestPoints; }
            set { _firstTestPoints = value; }
        }

        private List<DIPoint> _secondTestPoints = new List<DIPoint>();

        [ProtoBuf.ProtoMember(7)]
        public List<DIPoint> SecondTestPoints
        {
            get { return _secondTestPoints; }
            set { _secondTestPoints = value; }
        }

        public DIProcessTestSettings() { }

        public DIProcessTestSettings(TProcessTestSettings settings)
        {
            ProcessMode = settings.ProcessMode;
            Repeats = settings.Repeats;
            DwellTimeSeconds = settings.DwellTimeSeconds;
            ReadingTimes = settings.ReadingTimes;
            ReadingIntervalSeconds = settings.ReadingIntervalSeconds;
            // Both point lists go through the same conversion, so the first and second sets are
            // stored the same way and in the same order.
            FirstTestPoints = TProcessTestSettings.ConvertToDIPoints(settings.FirstTestPoints);
            SecondTestPoints = TProcessTestSettings.ConvertToDIPoints(settings.SecondTestPoints);
        }

        /// <summary>
        /// The points of a serialized list; null gives an empty list.
        /// </summary>
        public static List<TPoint> ConvertToPoints(List<DIPoint> points)
        {
            // The result is always a new list, so a null or empty input gives an empty list, never
            // null.
            List<TPoint> result = new List<TPoint>();
            if (points != null)
            {
                // Each stored point becomes a TPoint through the explicit conversion, and the
                // order is kept.
                foreach (DIPoint current in points)
                    result.Add((TPoint)current);
            }
            return result;
        }
    }
}
