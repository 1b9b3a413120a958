/*
 * Parameters for a switch input channel, built on ElectricChannelParams. The stored SwitchType,
 * together with the inherited group, decides which ElectricalChannelCode the channel reports. The
 * same type picks the localized name fetched from StringsManager. Clone and Copy rebuild the
 * object through the three-argument constructor, and Copy substitutes another group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SelreFen.IO.Profile;

using DRADETO.Resources;
using DRADETO.Module.Electric.Enums;

namespace DRADETO.Module.Electric.Parameters
{
    [iProfileContract]
    public class SwitchParams : ElectricChannelParams
    {
        /// <summary>
        /// Only the CHA group yields the _1 codes, while CHB and CHRef both yield _2. Example:
        /// Switch_NPN on CHB gives Switch_NPN_2, value 28. The default branch covers Switch and any
        /// value outside the enum.
        /// </summary>
        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                switch (SwitchType)
                {
                    case SwitchCategory.Switch_NPN: return IsCHAGroup == ChannelGroup.CHA ?
                        ElectricalChannelCode.Switch_NPN_1 : ElectricalChannelCode.Switch_NPN_2;
                    case SwitchCategory.Switch_PNP: return IsCHAGroup == ChannelGroup.CHA ?
                         ElectricalChannelCode.Switch_PNP_1 : ElectricalChannelCode.Switch_PNP_2;
                    case SwitchCategory.Switch_V: return IsCHAGroup == ChannelGroup.CHA ?
                          ElectricalChannelCode.Switch_V_1 : ElectricalChannelCode.Switch_V_2;
                    default: return IsCHAGroup == ChannelGroup.CHA ?
                                ElectricalChannelCode.Switch_1 : ElectricalChannelCode.Switch_2;
                }
            }
        }

        private SwitchCategory _switchType = SwitchCategory.Switch;
        [iProfileKey]
        public SwitchCategory SwitchType
        {
            get { return _switchType; }
            set { _switchType = value; }
        }

        /// <summary>
        /// 干接点、有源开关、无源开关
        /// </summary>
        public string SwitchTypeName { get { return GetSwitchTypeName(SwitchType); } }


        /// <summary>
        /// SwitchType stays at its default, Switch.
        /// </summary>
        public SwitchParams(ChannelGroup ischaGroup, Wires wire) : base(ischaGroup, wire)
        { }

        public SwitchParams(ChannelGroup isCHAGroup, Wires wire, SwitchCategory type)
            : base(isCHAGroup, wire)
        {
            this.SwitchType = type;
        }

        public override ElectricChannelParams Clone()
        {
            return new SwitchParams(IsCHAGroup, Wire, SwitchType);
        }

        /// <summary>
        /// Keeps the wire and switch type but takes the given group, which moves ChannelCode
        /// between the _1 and _2 codes.
        /// </summary>
        public override ElectricChannelParams Copy(ChannelGroup isCHAGroup)
        {
            return new SwitchParams(isCHAGroup, Wire, SwitchType);
        }


        public override string ToString()
        {
            return GetSwitchTypeName(SwitchType);
        }

        /// <summary>
        /// Returns false for null or for an object that is not a SwitchParams. When ChannelCode and
        /// SwitchType both match, the result comes from the base comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            SwitchParams p = obj as SwitchParams;
            if (p != null
                && p.ChannelCode == this.ChannelCode
                && p.SwitchType == this.SwitchType)
                return base.Equals(obj);

            return false;
        }

        /// <summary>
        /// Each case looks up the same key that the matching SwitchCategory member carries in
        /// EnumDescription. A value outside the four cases returns an empty string.
        /// </summary>
        public static string GetSwitchTypeName(SwitchCategory type)
        {
            string s = string.Empty;
            switch (type)
            {
                case SwitchCategory.Switch: s = StringsManager.GetString("DRADETO_SwitchChannel_DryContanct"); break; //"干接点"
                case SwitchCategory.Switch_NPN: s = StringsManager.GetString("DRADETO_SwitchChannel_NPN"); break;// "NPN型集电极开路"
                case SwitchCategory.Switch_PNP: s = StringsManager.GetString("DRADETO_SwitchChannel_PNP"); break;// "PNP型集电极开路"
                case SwitchCategory.Switch_V: s = StringsManager.GetString("DRADETO_SwitchChannel_WetContanct"); break;// "有源(带电压输出)"
            }
            return s;
        }

        /// <summary>
        /// Builds a new array on each call, in declaration order, so callers may change it without
        /// affecting others.
        /// </summary>
        public static SwitchCategory[] GetSwitchTypes()
        {
            List<SwitchCategory> ls = new List<SwitchCategory>();
            ls.Add(SwitchCategory.Switch);
            ls.Add(SwitchCategory.Switch_NPN);
            ls.Add(SwitchCategory.Switch_PNP);
            ls.Add(SwitchCategory.Switch_V);

            return ls.ToArray();
        }
    }
}
