using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using SelreFen.Application.Core;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Resources;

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

        /// <summary>
        /// count points evenly spaced from lower plus the lower margin to upper minus the upper
        /// margin, rounded to the decimals (e.g. 0, 100, 0, 3, 0, 0 gives 0, 50, 100); one point
        /// gives the lower end, none gives none.
        /// </summary>
        public static double[] GetTestPoints(double lower, double upper, int decimals, int count, double lowerMargin, double upperMargin)
        {
            if (count <= 0) return new double[0];
            double from = lower + lowerMargin;
            double to = upper - upperMargin;
            double[] points = new double[count];
            for (int i = 0; i < count; i++)
            {
                double value = count == 1 ? from : from + (to - from) * i / (count - 1);
                points[i] = Math.Round(value, Math.Min(Math.Max(decimals, 0), 15));
            }
            return points;
        }

        /// <summary>
        /// The standards of a run for its result: the temperature source (its type, serial number
        /// and the reference it controlled on). None without a source.
        /// </summary>
        public static List<TStandard> GetTaskStandardInfo(Controller controller)
        {
            List<TStandard> standards = new List<TStandard>();
            if (controller != null)
                standards.Add(new TStandard(controller.ControllerType.ToString(), controller.SN, controller.TempReference.ToString()));
            return standards;
        }

        /// <summary>
        /// The picture of the instrument category; null for an unknown one.
        /// </summary>
        public static Image GetTaskInstrumentImage(InstrumentCategory category)
        {
            switch (category)
            {
                case InstrumentCategory.RTD: return ImagesManager.RTD;
                case InstrumentCategory.TC: return ImagesManager.TC;
                case InstrumentCategory.Thermistor: return ImagesManager.Thermistor;
                case InstrumentCategory.Transmitter: return ImagesManager.Transmitter;
                case InstrumentCategory.Switch: return ImagesManager.Switch;
                case InstrumentCategory.LiquidInGlassThermometer: return ImagesManager.LiquidInGlassThermometer;
                case InstrumentCategory.TemperatureController: return ImagesManager.TemperatureController;
                case InstrumentCategory.BimetallicThermometer: return ImagesManager.BimetallicThermometer;
                case InstrumentCategory.FilledSystemThermometer: return ImagesManager.FilledSystemThermometer;
                case InstrumentCategory.ThermometersForTransformerWindings: return ImagesManager.ThermometersForTransformerWindings;
                case InstrumentCategory.SurfaceThermometer: return ImagesManager.SurfaceThermometer;
                case InstrumentCategory.DigitalThermometer: return ImagesManager.DigitalThermometer;
                default: return null;
            }
        }
    }
}
