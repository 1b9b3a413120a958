using System;
using System.Globalization;
using DRADETO.Core;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// 通道缩放: the scaling of a channel's reading (its measuring range ChannelLrv..ChannelUrv
    /// mapped linearly or by square root onto ScaleLrv..ScaleUrv in ScaleUnit) and the sample
    /// count of its min/max/average display, kept per channel name in the profile Scale.config.
    /// </summary>
    public class ScaleProfile
    {
        private static readonly iProfile _profile = new iProfile(string.Format(@"{0}\Scale.config", FilePath.Profiles_Config));

        private readonly string _section;

        /// <summary>
        /// The scaling of the channel with this id and name, as last saved.
        /// </summary>
        public ScaleProfile(Guid id, string name)
        {
            Id = id;
            _section = name;
            ChannelLrv = Read("ChannelLrv", 4);
            ChannelUrv = Read("ChannelUrv", 20);
            ScaleLrv = Read("ScaleLrv", 0);
            ScaleUrv = Read("ScaleUrv", 100);
            ScaleUnit = _profile.GetValue(_section, "ScaleUnit", "%");
            ScaleDecimals = (int)Read("ScaleDecimals", 2);
            TransferFunc = (int)Read("TransferFunc", 0);
            SampleCount = (int)Read("SampleCount", 10);
        }

        public Guid Id { get; private set; }

        /// <summary>
        /// Start of the measuring range (in the channel's unit).
        /// </summary>
        public double ChannelLrv { get; set; }

        /// <summary>
        /// End of the measuring range (in the channel's unit).
        /// </summary>
        public double ChannelUrv { get; set; }

        /// <summary>
        /// Scaled value at the start of the measuring range.
        /// </summary>
        public double ScaleLrv { get; set; }

        /// <summary>
        /// Scaled value at the end of the measuring range.
        /// </summary>
        public double ScaleUrv { get; set; }

        public string ScaleUnit { get; set; }

        public int ScaleDecimals { get; set; }

        /// <summary>
        /// 0 linear, 1 square root.
        /// </summary>
        public int TransferFunc { get; set; }

        /// <summary>
        /// Readings the min/max/average display is taken over.
        /// </summary>
        public int SampleCount { get; set; }

        /// <summary>
        /// The scaled value of a reading: its fraction of the measuring range (its square root for
        /// the square root function, 0 below the range) mapped onto the scale range.
        /// </summary>
        public double GetXferFunctionValue(double value)
        {
            double ratio = (value - ChannelLrv) / (ChannelUrv - ChannelLrv);
            if (TransferFunc == 1) ratio = ratio > 0 ? Math.Sqrt(ratio) : 0;
            return ScaleLrv + ratio * (ScaleUrv - ScaleLrv);
        }

        /// <summary>
        /// Puts the measuring range from one temperature unit into another (its channel's unit
        /// changed while scaled), so the scaled value stays, and saves it.
        /// </summary>
        public void ConvertChannelRange(Unit from, Unit to)
        {
            TemperatureUnit f = from as TemperatureUnit, t = to as TemperatureUnit;
            if (f == null || t == null || f == t) return;
            ChannelLrv = TemperatureUnit.ConvertFromCelsius(TemperatureUnit.ConvertToCelsius(ChannelLrv, f), t);
            ChannelUrv = TemperatureUnit.ConvertFromCelsius(TemperatureUnit.ConvertToCelsius(ChannelUrv, f), t);
            SaveScale();
        }

        /// <summary>
        /// Saves the scaling and the sample count.
        /// </summary>
        public void Save()
        {
            SaveScale();
            SaveMinMax();
        }

        /// <summary>
        /// Saves the scaling.
        /// </summary>
        public void SaveScale()
        {
            _profile.SetValue(_section, "ChannelLrv", ChannelLrv);
            _profile.SetValue(_section, "ChannelUrv", ChannelUrv);
            _profile.SetValue(_section, "ScaleLrv", ScaleLrv);
            _profile.SetValue(_section, "ScaleUrv", ScaleUrv);
            _profile.SetValue(_section, "ScaleUnit", ScaleUnit);
            _profile.SetValue(_section, "ScaleDecimals", ScaleDecimals);
            _profile.SetValue(_section, "TransferFunc", TransferFunc);
        }

        /// <summary>
        /// Saves the sample count of the min/max/average display.
        /// </summary>
        public void SaveMinMax()
        {
            _profile.SetValue(_section, "SampleCount", SampleCount);
        }

        private double Read(string key, double defaultValue)
        {
            double value;
            return double.TryParse(_profile.GetValue(_section, key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }
}
