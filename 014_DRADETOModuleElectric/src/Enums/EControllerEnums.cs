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
    }

    public enum ElectricCategory
    {
        Normal = 0,
        MeteringFurnace,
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
