/*
 * Names instrument categories numbered 0 through 12 without gaps, with a description string on
 * every member except the zero one.
 */
namespace DRADETO.Documenting.Types
{
    public enum InstrumentCategory
    {
        /// <summary>
        /// Zero is also the value of default(InstrumentCategory) and of any unassigned field, so
        /// unset data reads as Unkown; it is the only member without a description attribute.
        /// </summary>
        Unkown = 0,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_RTD")]
        RTD = 1,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_TC")]
        TC = 2,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_Thermistor")]
        Thermistor = 3,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_Transmitter")]
        Transmitter = 4,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_Switch")]
        Switch = 5,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_LiquidInGlassThermometer")]
        LiquidInGlassThermometer = 6,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_TemperatureController")]
        TemperatureController = 7,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_BimetallicThermometer")]
        BimetallicThermometer = 8,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_FilledSystemThermometer")]
        FilledSystemThermometer = 9,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_ThermometersForTransformerWindings")]
        ThermometersForTransformerWindings = 10,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_SurfaceThermometer")]
        SurfaceThermometer = 11,
        /// <summary>
        /// Every value is written out, so inserting a new category between existing ones would not
        /// shift these numbers; 12 is the highest in use.
        /// </summary>
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Instrument_DigitalThermometer")]
        DigitalThermometer = 12
    }
}
