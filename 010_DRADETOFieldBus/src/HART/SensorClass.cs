namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// Kind of sensor a transmitter input measures; each driver classifies its sensor type codes
    /// with the names of its maker's documents.
    /// </summary>
    public enum SensorClass
    {
        Unknown,
        Unknow,
        UnknownSensor,
        UnknownType,
        TypeUnknown,
        Undefine,
        Undefined,
        None,
        NoSensor,
        NoClass,
        NO,
        ConfigNotSupported,
        RESERVED,
        other,
        /// <summary>Resistance thermometers.</summary>
        RTD,
        Pt_Ni,
        ResistanceTemperatureDevice,
        Temperature_RTD,
        Type_RTD,
        TypeRTD,
        TEMPERATURE_RESISTANCE,
        TEMPERATURE_RESISTANCE_2,
        /// <summary>Thermocouples.</summary>
        TC,
        Thermocouple,
        THERMOCOUPLE,
        TemperatureCouple,
        Temperature_TC,
        Type_Thermocouples,
        TypeTC,
        /// <summary>Plain resistance (potentiometer, ohm ranges).</summary>
        CP,
        Ohm,
        Resistance,
        Resistor,
        ResitanceType,
        Type_Resistance,
        /// <summary>Millivolt and voltage inputs.</summary>
        mV,
        MV,
        UMV,
        Temperature_MV,
        Type_mV,
        TypemV,
        LINEAR_VOLTAGE,
        Voltage,
        Volts,
        /// <summary>Two inputs combined (voltage or current).</summary>
        TwoUi,
        TwoUv,
        Direct,
        Temperature
    }
}
