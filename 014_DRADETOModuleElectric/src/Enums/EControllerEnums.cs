using SelreFen.Application.Core;


namespace DRADETO.Module.Electric.Enums
{
    /// <summary>
    /// Numbered from 1; the switch channel code treats only CHA as the first group.
    /// </summary>
    public enum ChannelGroup
    {
        CHRef = 0x1,
        CHA = 0x2,
        CHB = 0x3,

        // The names other screens use for the same groups.
        A = CHA,
        NA = CHA,
        PowerModule_Group_CHA = CHA,
        TC_CHA = CHA,
        Main = CHA,
        B = CHB,
        Ch2 = CHB,
        Dual = CHB,
        CHAWithCHB = CHB,
        TC_CHB = CHB,
        Sub = CHB,
    }

    public enum ElectricCategory
    {
        Normal = 0,
        MeteringFurnace,

        /// <summary>
        /// The name the calibration screens use for Normal (mV for thermocouples).
        /// </summary>
        TC = Normal,
    }

    /// <summary>
    /// Description keys match those used in SwitchParams.GetSwitchTypeName.
    /// </summary>
    public enum SwitchCategory
    {
        [EnumDescription("DRADETO_SwitchChannel_DryContanct")]/*干接点*/
        Switch = 0,
        [EnumDescription("DRADETO_SwitchChannel_NPN")]/*NPN型集电极开路*/
        Switch_NPN,
        [EnumDescription("DRADETO_SwitchChannel_PNP")]/*PNP型集电极开路*/
        Switch_PNP,
        [EnumDescription("DRADETO_SwitchChannel_WetContanct")]/*有源(带电压输出)*/
        Switch_V,
    }
}
