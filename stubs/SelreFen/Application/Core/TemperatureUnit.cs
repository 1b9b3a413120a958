// Replacement of the maker's framework SelreFen.Application.Core: TemperatureUnit (°C, °F, K)
// with the conversions of values and of differences from and to Celsius.
using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A temperature unit: Celsius, Fahrenheit or Kelvin.
    /// </summary>
    public class TemperatureUnit : Unit
    {
        public static readonly TemperatureUnit C = new TemperatureUnit(1001, "°C", 1.0, 0.0);
        public static readonly TemperatureUnit F = new TemperatureUnit(1002, "°F", 1.8, 32.0);
        public static readonly TemperatureUnit K = new TemperatureUnit(1003, "K", 1.0, 273.15);

        private readonly double factor;
        private readonly double offset;

        private TemperatureUnit(int id, string name, double factor, double offset)
            : base(id, name)
        {
            this.factor = factor;
            this.offset = offset;
        }

        /// <summary>
        /// Converts a Celsius temperature into this unit.
        /// </summary>
        public float ConvertFromCelsius(float celsius)
        {
            return (float)ConvertFromCelsius((double)celsius);
        }

        /// <summary>
        /// Converts a Celsius temperature into this unit.
        /// </summary>
        public double ConvertFromCelsius(double celsius)
        {
            return celsius * factor + offset;
        }

        /// <summary>
        /// Converts a temperature of this unit into Celsius.
        /// </summary>
        public float ConvertToCelsius(float value)
        {
            return (float)ConvertToCelsius((double)value);
        }

        /// <summary>
        /// Converts a temperature of this unit into Celsius.
        /// </summary>
        public double ConvertToCelsius(double value)
        {
            return (value - offset) / factor;
        }

        /// <summary>
        /// Converts a Celsius temperature into the given unit.
        /// </summary>
        public static float ConvertFromCelsius(float celsius, TemperatureUnit unit)
        {
            return unit.ConvertFromCelsius(celsius);
        }

        /// <summary>
        /// Converts a Celsius temperature into the given unit.
        /// </summary>
        public static double ConvertFromCelsius(double celsius, TemperatureUnit unit)
        {
            return unit.ConvertFromCelsius(celsius);
        }

        /// <summary>
        /// Converts a temperature of the given unit into Celsius.
        /// </summary>
        public static float ConvertToCelsius(float value, TemperatureUnit unit)
        {
            return unit.ConvertToCelsius(value);
        }

        /// <summary>
        /// Converts a temperature of the given unit into Celsius.
        /// </summary>
        public static double ConvertToCelsius(double value, TemperatureUnit unit)
        {
            return unit.ConvertToCelsius(value);
        }

        /// <summary>
        /// Converts a temperature difference in Celsius into the given unit (scale only, no offset).
        /// </summary>
        public static float ConvertDiffFromCelsius(float diff, TemperatureUnit unit)
        {
            return (float)(diff * unit.factor);
        }

        /// <summary>
        /// Converts a temperature difference in Celsius into the given unit (scale only, no offset).
        /// </summary>
        public static double ConvertDiffFromCelsius(double diff, TemperatureUnit unit)
        {
            return diff * unit.factor;
        }

        /// <summary>
        /// Converts a temperature difference of the given unit into Celsius (scale only, no offset).
        /// </summary>
        public static float ConvertDiffToCelsius(float diff, TemperatureUnit unit)
        {
            return (float)(diff / unit.factor);
        }

        /// <summary>
        /// Converts a temperature difference of the given unit into Celsius (scale only, no offset).
        /// </summary>
        public static double ConvertDiffToCelsius(double diff, TemperatureUnit unit)
        {
            return diff / unit.factor;
        }

        /// <summary>
        /// The temperature unit with the id; Celsius when the id is unknown.
        /// </summary>
        public static TemperatureUnit Parse(int id)
        {
            if (id == F.Id) return F;
            if (id == K.Id) return K;
            return C;
        }

        public override double Convert(double source, Unit destUnit)
        {
            TemperatureUnit dest = destUnit as TemperatureUnit;
            if (dest == null)
                return source;
            return dest.ConvertFromCelsius(this.ConvertToCelsius(source));
        }
    }
}
