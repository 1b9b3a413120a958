using System.Collections.Generic;
using SelreFen.Application.Core;

namespace DRADETO.Module.Controller.Blocks
{
    /// <summary>
    /// 插块: an insert block of the library with its calibration: the set points (°C) and the
    /// temperatures measured in the block at them (°C), with its name, note and date.
    /// </summary>
    public class BlockStyle
    {
        public string Name { get; set; } = string.Empty;

        public string Note { get; set; } = string.Empty;

        /// <summary>
        /// Date of the calibration.
        /// </summary>
        public DateTimeEx Date { get; set; } = DateTimeEx.Now;

        /// <summary>
        /// The calibration set points (°C).
        /// </summary>
        public float[] CalPoints { get; set; } = new float[0];

        /// <summary>
        /// The temperatures measured at the set points (°C; NaN where not measured yet).
        /// </summary>
        public float[] Actuals { get; set; } = new float[0];

        /// <summary>
        /// Number of calibration points.
        /// </summary>
        public int CalPointCount
        {
            get { return CalPoints == null ? 0 : CalPoints.Length; }
        }

        /// <summary>
        /// The set points as a list of doubles (for editing them).
        /// </summary>
        public List<double> DoubleListCalPoints
        {
            get
            {
                List<double> points = new List<double>();
                foreach (float p in CalPoints)
                {
                    points.Add(p);
                }
                return points;
            }
        }

        /// <summary>
        /// A copy with its own arrays, to be edited without changing this block.
        /// </summary>
        public BlockStyle Clone()
        {
            BlockStyle copy = (BlockStyle)MemberwiseClone();
            copy.CalPoints = (float[])CalPoints.Clone();
            copy.Actuals = (float[])Actuals.Clone();
            return copy;
        }
    }
}
