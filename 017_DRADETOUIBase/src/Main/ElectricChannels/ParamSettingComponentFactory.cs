/*
 * Picks the settings panel that matches the runtime type of the channel parameters: RTDParams,
 * TCParams, SwitchParams or VoltageParams. Each panel gets the position and the narrowed
 * parameters. Only the RTD panel receives the parent cast to ElectricChannelSettingForm.
 */
using DRADETO.Module.Electric.Parameters;
using System.Windows.Forms;

namespace DRADETO.UI.Base.Main.ElectricChannels
{
    static class ParamSettingComponentFactory
    {
        public static ParamSettingComponent Create(Form parent, int left, int top, ElectricChannelParams chParams)
        {
            if (chParams is RTDParams)
            {
                return new RTDParamSettingComponent(parent as ElectricChannelSettingForm, left, top, chParams as RTDParams);
            }
            else if (chParams is TCParams)
            {
                return new TCParamSettingComponent(parent, left, top, chParams as TCParams);
            }
            else if (chParams is SwitchParams)
            {
                return new SwitchParamSettingComponent(parent, left, top, chParams as SwitchParams);
            }
            else if (chParams is VoltageParams)
            {
                return new VoltageParamSettingComponent(parent, left, top, chParams as VoltageParams);
            }
            // Any other parameter type, and a null chParams, falls through every type test to
            // here, so callers must check for a null panel.
            return null;
        }
    }
}
