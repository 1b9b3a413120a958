using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SelreFen.Application.Core;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Tools
{
    /// <summary>
    /// Helpers of the task and instrument screens: names of copies and new records, and test
    /// points to and from the setpoint arrays of the profiles.
    /// </summary>
    public static class TaskHelper
    {
        /// <summary>
        /// The name of a copy: "name_Copy".
        /// </summary>
        public static string GetCopyTaskName(string name)
        {
            return (name ?? string.Empty) + "_Copy";
        }

        /// <summary>
        /// The name with its trailing number increased by one ("TT7" gives "TT8"), or "1" added
        /// when it has none.
        /// </summary>
        public static string GenerateNameIncreasedByNumber(string name)
        {
            name = name ?? string.Empty;
            Match m = Regex.Match(name, @"^(.*?)(\d+)$");
            if (!m.Success) return name + "1";
            string digits = m.Groups[2].Value;
            string next = (decimal.Parse(digits) + 1).ToString().PadLeft(digits.Length, '0');
            return m.Groups[1].Value + next;
        }

        /// <summary>
        /// Valid test points of the setpoints, with the decimals given; null gives none.
        /// </summary>
        public static List<TPoint> GetCalPoints(double[] setpoints, int decimals)
        {
            List<TPoint> points = new List<TPoint>();
            if (setpoints != null)
            {
                foreach (double value in setpoints)
                    points.Add(new TPoint(Guid.NewGuid(), true, new TValue(value, decimals)));
            }
            return points;
        }

        /// <summary>
        /// The setpoints of the valid test points.
        /// </summary>
        public static double[] GetSetpointsArray(List<TPoint> points)
        {
            List<double> values = new List<double>();
            if (points != null)
            {
                foreach (TPoint point in points)
                    if (point != null && point.IsValid) values.Add(point.SetValue.Value);
            }
            return values.ToArray();
        }

        /// <summary>
        /// The setpoints of the valid test points as text, with their decimals, joined by the
        /// separator.
        /// </summary>
        public static string ConvertToText(List<TPoint> points, string separator)
        {
            List<string> texts = new List<string>();
            if (points != null)
            {
                foreach (TPoint point in points)
                    if (point != null && point.IsValid) texts.Add(point.SetValue.ToString());
            }
            return string.Join(separator, texts.ToArray());
        }
    }
}
