/*
 * Enumerations that name the board's channels, measurement items, HART process values,
 * cold-junction modes, transfer functions and wire counts. Most of them add alias members that
 * share a value with a primary member, so several names compare equal. A switch statement cannot
 * list two such names as separate cases.
 */
using ProtoBuf;

using SelreFen.Application.Core;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// The primary members count up from 0 in declaration order: mA_1 is 0, REF_R400_4W is 18 and
    /// mV_2_Meterage is 34. Inserting a member shifts every later value. None stands apart at
    /// 0xFFFF.
    /// </summary>
    public enum ElectricalChannelCode
    {
        mA_1,
        mA_2,
        mV_1,
        mV_2,
        RCold_1,
        RCold_2,
        R400_2W_1,
        R400_2W_2,
        R400_3W_1,
        R400_3W_2,
        R400_4W_1,
        R400_4W_2,
        R4k_2W_1,
        R4k_2W_2,
        R4k_3W_1,
        R4k_3W_2,
        R4k_4W_1,
        R4k_4W_2,
        REF_R400_4W,

        Switch_1,
        Switch_2,

        HART_1,
        HART_2,

        V12_1,
        V12_2,
        V30_1,
        V30_2,

        Switch_NPN_1,
        Switch_NPN_2,
        Switch_PNP_1,
        Switch_PNP_2,
        Switch_V_1,
        Switch_V_2,

        mV_1_Meterage,
        mV_2_Meterage,

        /// <summary>
        /// Because the aliases below reuse these values, Enum.ToString or Enum.GetName on such a
        /// value may return any name that shares it.
        /// </summary>
        None = 0xFFFF,

        // The names the channel and calibration classes use for the same board codes.
        CHA_mA = mA_1,
        CHB_mA = mA_2,
        CHA_mV = mV_1,
        CHB_mV = mV_2,
        CHA_mV_2 = mV_1_Meterage,
        CHB_mV_2 = mV_2_Meterage,
        /// <summary>
        /// CHA_TC and MilliVoltageCHA resolve to mV_1, the same code as CHA_mV.
        /// </summary>
        CHA_TC = mV_1,
        CHB_TC = mV_2,
        MilliVoltageCHA = mV_1,
        MilliVoltageCHB = mV_2,
        MilliVoltageForStrainGageCHA = mV_1_Meterage,
        MilliVoltageForStrainGageCHB = mV_2_Meterage,
        CHA_CJC = RCold_1,
        CHB_CJC = RCold_2,
        CHA_V_12 = V12_1,
        CHB_V_12 = V12_2,
        CHA_V_30 = V30_1,
        CHB_V_30 = V30_2,
        CHA_Switch = Switch_1,
        CHB_Switch = Switch_2,
        /// <summary>
        /// CHA_PRT maps to REF_R400_4W, while CHA_RTD maps to the ordinary R400_4W_1.
        /// </summary>
        CHA_PRT = REF_R400_4W,
        CHA_RTD = R400_4W_1,
        CHB_RTD = R400_4W_2,
        CHA_R400_2W = R400_2W_1,
        CHA_R400_3W = R400_3W_1,
        CHA_R400_4W = R400_4W_1,
        CHB_R400_2W = R400_2W_2,
        CHB_R400_3W = R400_3W_2,
        CHB_R400_4W = R400_4W_2,
        CHA_R4k_2W = R4k_2W_1,
        CHA_R4k_3W = R4k_3W_1,
        CHA_R4k_4W = R4k_4W_1,
        CHB_R4k_2W = R4k_2W_2,
        CHB_R4k_3W = R4k_3W_2,
        CHB_R4k_4W = R4k_4W_2,
        CHA_R400_R_2W = R400_2W_1,
        CHA_R400_R_3W = R400_3W_1,
        CHA_R400_R_4W = R400_4W_1,
        CHB_R400_R_2W = R400_2W_2,
        CHB_R400_R_3W = R400_3W_2,
        CHB_R400_R_4W = R400_4W_2,
        CHA_R4K_R_2W = R4k_2W_1,
        CHA_R4K_R_3W = R4k_3W_1,
        CHA_R4k_R_4W = R4k_4W_1,
        CHB_R4K_R_2W = R4k_2W_2,
        CHB_R4K_R_3W = R4k_3W_2,
        CHB_R4k_R_4W = R4k_4W_2,
        Ch_R400In_A_2 = R400_2W_1,
        Ch_R400In_A_3 = R400_3W_1,
        Ch_R400In_A_4 = R400_4W_1,
        Ch_R400In_B_2 = R400_2W_2,
        Ch_R400In_B_3 = R400_3W_2,
        Ch_R400In_B_4 = R400_4W_2,
        Ch_R4kIn_A_2 = R4k_2W_1,
        Ch_R4kIn_A_3 = R4k_3W_1,
        Ch_R4kIn_A_4 = R4k_4W_1,
        Ch_R4kIn_B_2 = R4k_2W_2,
        Ch_R4kIn_B_3 = R4k_3W_2,
        Ch_R4kIn_B_4 = R4k_4W_2,
        // The HART channel (CH1) under the names the HART screens compare with.
        HART = HART_1,
        CHA = HART_1,
        HART4 = HART_1,
        PressureInternalInput = HART_1,
    }
    /// <summary>
    /// The values are explicit and not contiguous. V is 0 and nothing uses 1. mA is 2, mV through
    /// HART run from 3 to 7, RTD to Ref run from 11 to 13, TC is 20, and CH1_24V through SourceV
    /// run from 30 to 38.
    /// </summary>
    public enum ElectricalChannelItem
    {
        None = -1,
        V = 0,
        mA = 2,
        mV = 3,
        R400,
        R4k,
        Switch,
        HART,

        RTD = 11,
        CJC,
        Ref,
        TC = 20,

        // Items of other board models (24 V loop on CH1, sourcing, simulation, thermistor, 2/3-wire
        // voltage and RTD calibration); this board has none of them.
        CH1_24V = 30,
        VOT2,
        VOT3,
        RTD2,
        RThm,
        SimRTD,
        SimTC,
        SourceMA,
        SourceV,

        // The names other parts use for the same items.
        NONE = None,
        Volt = V,
        Vlot = V,
        CHA_V = V,
        MA = mA,
        I = mA,
        CUR = mA,
        CHA_mA = mA,
        MV = mV,
        mv = mV,
        Ohm = R400,
        Resistance_400 = R400,
        Resistance_4k = R4k,
        CHA_SWITCH = Switch,
        CHA_Switch = Switch,
        Hart = HART,
        CHA_HART = HART,
        CHA_RTD = RTD,
        CHA_4WIRE_RTDR = RTD,
        PRT = Ref,
        CHA_TC = TC,
    }
    /// <summary>
    /// PV through LoopCurrent run from 0 to 6 in declaration order, and None is -1, outside that
    /// range.
    /// </summary>
    public enum HartProcessItem
    {
        /// <summary>
        /// No item: the channel reads nothing from the device.
        /// </summary>
        None = -1,
        [EnumDescription("DRADETO_HART_PV")]
        PV,
        [EnumDescription("DRADETO_HART_PVAO")]
        PVAO,
        [EnumDescription("DRADETO_HART_Percent_Of_Range")]
        PercentOfRange,
        [EnumDescription("DRADETO_HART_SV")]
        SV,
        [EnumDescription("DRADETO_HART_TV")]
        TV,
        [EnumDescription("DRADETO_HART_FV")]
        FV,
        [EnumDescription("DRADETO_HART_Loop_Current")]
        LoopCurrent,
    }

    /// <summary>
    /// Protobuf stores an enum by its number, so Auto must stay 0 and Fixed 1 for stored data to
    /// read back the same.
    /// </summary>
    [ProtoContract]
    public enum CJCType
    {
        [EnumDescription("Int CJC")]
        Auto,
        [EnumDescription("Ext CJC")]
        Fixed,
    }
    public enum TransferFunctionType
    {
        Linear,
        Square_Root,
    }

    /// <summary>
    /// Each value equals its wire count, so casting to int gives 2, 3 or 4 directly.
    /// </summary>
    public enum Wires
    {
        Two = 2,
        Three = 3,
        Four = 4,

        // The names other screens use for the same wirings.
        TwoWire = Two,
        ThreeWire = Three,
        FourWire = Four,
        _2 = Two,
    }
}
