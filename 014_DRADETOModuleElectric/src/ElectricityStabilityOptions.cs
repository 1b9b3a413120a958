/*
 * Holds a stability tolerance and a stabilization time, with three shared preset instances built
 * when the type is initialized. The tolerance is stored in Celsius. The public StabilityTolerance
 * reads and writes it in the current system temperature unit, so the constructor, Clone and Equals
 * all work in that unit. Equality compares both values exactly, and the operators add null and
 * runtime-type checks.
 */
using System;
using SelreFen.IO.Profile;
using DRADETO.Core.Settings;
using SelreFen.Application.Core;

namespace DRADETO.Module.Electric
{
	public class ElectricityStabilityOptions
	{
        public static ElectricityStabilityOptions EmtryOptions = new ElectricityStabilityOptions(-1, -1);

		public const double ELECTRICAL_STABILITY_TOLERANCE = 0.005;
		public const float ELECTRICAL_STABILIZATION_TIME = 0.05f;
        /// <summary>
        /// The preset tolerances pass through the unit-converting setter, so the Celsius value they
        /// store depends on the system unit in effect when the type is initialized.
        /// </summary>
        public static ElectricityStabilityOptions ElectricalOptions = new ElectricityStabilityOptions(ELECTRICAL_STABILITY_TOLERANCE, ELECTRICAL_STABILIZATION_TIME); 

		public const double TEMP_MIN_STABILITY_TOLERANCE = 0.01;
		public const int TEMP_MIN_STABILIZATION_TIME = 1;
		public const int TEMP_MAX_STABILIZATION_TIME = 120;
        public static ElectricityStabilityOptions TemperatureOptions = new ElectricityStabilityOptions(TEMP_MIN_STABILITY_TOLERANCE, TEMP_MIN_STABILIZATION_TIME); 


		private double _stabilityTolerance = TEMP_MIN_STABILITY_TOLERANCE;

		public double StabilityToleranceCelsius
		{
			get { return _stabilityTolerance; }
			set { _stabilityTolerance = value; }
		}

		public double StabilityTolerance
		{
			// Returns the stored Celsius value converted to the system unit by
			// ConvertDiffFromCelsius; the setter applies the reverse conversion, so a tolerance
			// written here round-trips through both.
			get { return  TemperatureUnit.ConvertDiffFromCelsius(StabilityToleranceCelsius, SystemSettings.SystemTemperatureUnit); }
            set { StabilityToleranceCelsius = TemperatureUnit.ConvertDiffToCelsius(value, SystemSettings.SystemTemperatureUnit); }
		}

		private float _stabilizationTime = TEMP_MIN_STABILIZATION_TIME;

		public float StabilizationTime
		{
			get { return _stabilizationTime; }
			set { _stabilizationTime = value; }
		}

		public ElectricityStabilityOptions(double tolerance, float timeMin)
		{
			StabilityTolerance = tolerance;
			StabilizationTime = timeMin;
		}

		private ElectricityStabilityOptions()
		{ }

		public ElectricityStabilityOptions Clone()
		{
			// Passes the converted tolerance back through the setter, so the copy holds the same
			// Celsius value as long as the system unit has not changed in between.
			return new ElectricityStabilityOptions(StabilityTolerance,StabilizationTime);
		}


		public override bool Equals(object obj)
		{
			ElectricityStabilityOptions target = obj as ElectricityStabilityOptions;
			if (target != null)
				if (StabilizationTime == target.StabilizationTime && StabilityTolerance == target.StabilityTolerance) return true;
			return false;
		}

		public static bool operator ==(ElectricityStabilityOptions config1, ElectricityStabilityOptions config2)
		{
			// Two nulls are equal and exactly one null is unequal; objects of different runtime
			// types are never equal.
			if ((object)config1 == null || (object)config2 == null)
				return (object)config1 == (object)config2;
			if (config1.GetType() == config2.GetType())
				return config1.Equals(config2);
			return false;
		}

		public static bool operator !=(ElectricityStabilityOptions config1, ElectricityStabilityOptions config2)
		{
			if ((object)config1 == null || (object)config2 == null)
				return (object)config1 != (object)config2;
			if (config1.GetType() == config2.GetType())
				return !config1.Equals(config2);
			return true;
		}
	}
}
