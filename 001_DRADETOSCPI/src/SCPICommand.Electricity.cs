/*
 * Implements the electrical-board part of the SCPI command set. Each handler takes a parsed
 * CommandInfo and reads its numeric suffix and parameters. It then either writes a reply to the
 * output buffer, or queues an error and returns false. Channel handlers map the suffix to CH A or
 * CH B, and translate SCPI item names to ElectricalChannelItem values and back. Every channel
 * change goes through LoadChannel, which calls LoadChannels through OnUI with both groups'
 * channels, so the group not named keeps its current channel. Queries read the live channels on
 * Electricity.Entity, while calibration, CJC and diagnostic handlers forward to
 * Electricity.Commands and report its outcome through Done or an error code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.Protocols.SCPI;

using DRADETO.Core.Settings;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        #region Channel helpers

        /// <summary>
        /// The group the numeric suffix names: 1 CH A, 2 CH B.
        /// </summary>
        private static ChannelGroup GetGroup(CommandInfo commandInfo)
        {
            // Any suffix other than 2, including 1 and 3, selects CH A. So the channel-setting
            // commands treat suffix 3 like suffix 1.
            return GetSuffix(commandInfo) == 2 ? ChannelGroup.CHB : ChannelGroup.CHA;
        }

        /// <summary>
        /// The channel in use in a group.
        /// </summary>
        private static ElectricalChannel GetChannel(ChannelGroup group)
        {
            // Reads whichever channel is loaded into the group at the moment of the call. The
            // result therefore changes after each LoadChannel or LoadChannels call.
            return group == ChannelGroup.CHB ? Electricity.Entity.CHB : Electricity.Entity.CHA;
        }

        /// <summary>
        /// The channel item of a SCPI item name (Current|Switch|RTD|TC|Volt|HART|None).
        /// </summary>
        private static ElectricalChannelItem ParseItem(string name)
        {
            // A switch on a string matches exactly and is case-sensitive. An unknown or
            // differently cased name such as "current" becomes None rather than raising an error.
            switch (name)
            {
                case "Current": return ElectricalChannelItem.mA;
                case "Switch": return ElectricalChannelItem.Switch;
                case "RTD": return ElectricalChannelItem.RTD;
                case "TC": return ElectricalChannelItem.TC;
                case "Volt": return ElectricalChannelItem.V;
                case "HART": return ElectricalChannelItem.HART;
                default: return ElectricalChannelItem.None;
            }
        }

        /// <summary>
        /// The SCPI item name of a channel item.
        /// </summary>
        private static string GetItemName(ElectricalChannelItem item)
        {
            // Several items collapse onto one SCPI name: R400 and R4k report as RTD, and mV
            // reports as TC. So ParseItem(GetItemName(x)) does not always return x; R400 comes
            // back as RTD.
            switch (item)
            {
                case ElectricalChannelItem.mA: return "Current";
                case ElectricalChannelItem.Switch: return "Switch";
                case ElectricalChannelItem.RTD:
                case ElectricalChannelItem.R400:
                case ElectricalChannelItem.R4k: return "RTD";
                case ElectricalChannelItem.TC:
                case ElectricalChannelItem.mV: return "TC";
                case ElectricalChannelItem.V: return "Volt";
                case ElectricalChannelItem.HART: return "HART";
                default: return "None";
            }
        }

        /// <summary>
        /// Loads a channel with its parameters into a group, keeping the other group's channel,
        /// and saves the configuration.
        /// </summary>
        private static bool LoadChannel(ChannelGroup group, ElectricalChannel channel, ElectricChannelParams channelParams, CommandInfo commandInfo)
        {
            // LoadChannels takes the CH A channel and parameters first and the CH B pair second.
            // The group not being changed gets its current channel with null parameters, and only
            // the named group receives the new parameters.
            Electricity e = Electricity.Entity;
            bool ok = OnUI(() => group == ChannelGroup.CHB
                ? e.LoadChannels(e.CHA, null, channel, channelParams, true)
                : e.LoadChannels(channel, channelParams, e.CHB, null, true));
            // Done turns the load result into the handler's return value, the same way every
            // loading handler in this file reports.
            return Done(ok, commandInfo);
        }

        /// <summary>
        /// The channel of an item in a group; HART only exists on CH A and needs the HART feature.
        /// </summary>
        private static ElectricalChannel GetItemChannel(ElectricalChannelItem item, ChannelGroup group, CommandInfo commandInfo)
        {
            // HART is the only item with extra checks. Every other item goes straight to
            // ElectricalChannel.GetChannel.
            if (item == ElectricalChannelItem.HART)
            {
                // The feature is checked before the group. So on a unit without HART, even a CH A
                // request reports Function_Not_Support rather than a parameter error.
                if (!DRADETOHost.HARTEnable)
                {
                    AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                    return null;
                }
                // HART requested on CH B, with the feature present, counts as a bad parameter, not
                // as an unsupported function.
                if (group != ChannelGroup.CHA)
                {
                    AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                    return null;
                }
                // On success the HART channel comes from GetHartChannel rather than from the item
                // and group lookup.
                return GetHartChannel();
            }
            // Every other item, None included, is looked up by item and group. Callers treat a
            // null channel as failure and return false without queueing a further error.
            return ElectricalChannel.GetChannel(item, group);
        }

        /// <summary>
        /// "value,unit" of a channel's reading.
        /// </summary>
        private static string GetReadingText(ElectricalChannel ch)
        {
            // Builds the two-field pair used by the MEASure queries. Suffix 3 and AELectricity
            // join two of these into four fields.
            return string.Format("{0},{1}", ch.PVText, ch.UnitName);
        }

        /// <summary>
        /// "item,wires,name,range,unit" of a channel.
        /// </summary>
        private static string GetChannelInfoText(ElectricalChannel ch)
        {
            ElectricChannelParams p = ch.ChannelParams;
            // A channel without parameters still yields five fields, with 0 for the wire count and
            // an empty configuration text, so the field count stays the same.
            return string.Format("{0},{1},{2},{3},{4}", GetItemName(ch.Item), p == null ? 0 : (int)p.Wire,
                p == null ? string.Empty : p.ToString(), ch.RangeText, ch.UnitName);
        }

        #endregion

        #region Measure

        /// <summary>
        /// MEASure[:SCALar]:ELECtricity1|2|3? : "value,unit" of CH A, CH B or the attached pair (3).
        /// </summary>
        private static bool MeasureElectricity(CommandInfo commandInfo)
        {
            // Checked first, so no channel is read and nothing is written when the electricity
            // feature is off.
            if (!Electricity.Enabled)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            int suffix = GetSuffix(commandInfo);
            // Suffix 3 returns both channels in the same four-field form as AELectricity, CH A
            // first.
            if (suffix == 3)
            {
                Entity.WriteToOutBuffer(string.Format("{0},{1}", GetReadingText(Electricity.Entity.CHA), GetReadingText(Electricity.Entity.CHB)));
                return true;
            }
            // Every suffix other than 2 and 3 reads CH A, matching GetGroup.
            Entity.WriteToOutBuffer(GetReadingText(GetChannel(suffix == 2 ? ChannelGroup.CHB : ChannelGroup.CHA)));
            return true;
        }

        /// <summary>
        /// MEASure[:SCALar]:AELectricity? : "value A,unit A,value B,unit B".
        /// </summary>
        private static bool MeasureAllElectricity(CommandInfo commandInfo)
        {
            if (!Electricity.Enabled)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The same text as MEASure:ELECtricity3?. The two readings are taken one after the
            // other from the live channels.
            Entity.WriteToOutBuffer(string.Format("{0},{1}", GetReadingText(Electricity.Entity.CHA), GetReadingText(Electricity.Entity.CHB)));
            return true;
        }

        /// <summary>
        /// MEASure[:SCALar]:AEINfo? : the information of both channels, separated by ';'.
        /// </summary>
        private static bool GetAllElecInfo(CommandInfo commandInfo)
        {
            if (!Electricity.Enabled)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The two channel infos are split by ';' because each one already uses ',' between its
            // five fields.
            Entity.WriteToOutBuffer(string.Format("{0};{1}", GetChannelInfoText(Electricity.Entity.CHA), GetChannelInfoText(Electricity.Entity.CHB)));
            return true;
        }

        #endregion

        #region Channel configuration

        /// <summary>
        /// SENSe:ELECtricity:CHITem1|2 item : loads the item into the channel.
        /// </summary>
        private static bool SetElectricityItem(CommandInfo commandInfo)
        {
            ChannelGroup group = GetGroup(commandInfo);
            ElectricalChannelItem item = ParseItem(GetParam(commandInfo, 0));
            // The group is resolved first because the channel lookup and the HART checks depend on
            // it. A null channel means the error was already queued.
            ElectricalChannel ch = GetItemChannel(item, group, commandInfo);
            if (ch == null) return false;
            // A channel that already carries parameters keeps them. Only a channel without any
            // gets the item's defaults from ElectricChannelParams.Parse.
            ElectricChannelParams p = ch.ChannelParams ?? ElectricChannelParams.Parse(item, group);
            return LoadChannel(group, ch, p, commandInfo);
        }

        /// <summary>
        /// SENSe:ELECtricity:CHANsItem item : loads the item into both channels (HART only on CH A).
        /// </summary>
        private static bool SetElectricityItems(CommandInfo commandInfo)
        {
            ElectricalChannelItem item = ParseItem(GetParam(commandInfo, 0));
            // Only the CH A lookup can refuse, for example when HART is disabled. The CH B channel
            // is taken without going through GetItemChannel.
            ElectricalChannel a = GetItemChannel(item, ChannelGroup.CHA, commandInfo);
            if (a == null) return false;
            // For HART, CH B gets the empty CHB_None channel because HART exists only on CH A.
            // Every other item loads the same item into both groups.
            ElectricalChannel b = item == ElectricalChannelItem.HART ? ElectricalChannel.CHB_None : ElectricalChannel.GetChannel(item, ChannelGroup.CHB);
            // Both groups are loaded in one LoadChannels call instead of two LoadChannel calls.
            // Each channel keeps its existing parameters or takes the item's defaults for its own
            // group.
            bool ok = OnUI(() => Electricity.Entity.LoadChannels(a, a.ChannelParams ?? ElectricChannelParams.Parse(item, ChannelGroup.CHA),
                b, b.ChannelParams ?? ElectricChannelParams.Parse(item, ChannelGroup.CHB), true));
            return Done(ok, commandInfo);
        }

        /// <summary>
        /// SENSe:ELECtricity:CHITem? : "item A,item B".
        /// </summary>
        private static bool GetElectricityItem(CommandInfo commandInfo)
        {
            // Replies with SCPI names, so a CH A channel holding R400 reads as RTD.
            Entity.WriteToOutBuffer(string.Format("{0},{1}", GetItemName(Electricity.Entity.CHA.Item), GetItemName(Electricity.Entity.CHB.Item)));
            return true;
        }

        /// <summary>
        /// SENSe:ElECtricity:CHINfo1|2? : "item,wires,configuration,range,unit".
        /// </summary>
        private static bool GetCurrentChannelInfo(CommandInfo commandInfo)
        {
            // Uses the same five-field text as AEINfo, but for the single group named by the
            // suffix.
            Entity.WriteToOutBuffer(GetChannelInfoText(GetChannel(GetGroup(commandInfo))));
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:TCCHannel1|2 "type",Auto|Fixed,fixed CJC °C : a thermocouple channel.
        /// </summary>
        private static bool SetTCConfiguration(CommandInfo commandInfo)
        {
            // The thermocouple type is looked up by its name text. A null result means the name is
            // unknown.
            TC tc = TC.GetTCByName(GetParam(commandInfo, 0));
            double fixedCelsius;
            // The fixed CJC temperature is required and parsed even when Auto is chosen. It is
            // parsed before the type is checked, so a bad number fails here first.
            if (!TryGetDouble(commandInfo, 2, out fixedCelsius)) return false;
            if (tc == null)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            ChannelGroup group = GetGroup(commandInfo);
            // Only the exact text "Fixed" selects a fixed CJC. Any other text, including a
            // misspelling, means Auto.
            CJCType cjc = GetParam(commandInfo, 1) == "Fixed" ? CJCType.Fixed : CJCType.Auto;
            // New TCParams are always built, replacing whatever parameters the TC channel held
            // before.
            return LoadChannel(group, ElectricalChannel.GetChannel(ElectricalChannelItem.TC, group), new TCParams(group, cjc, fixedCelsius, tc), commandInfo);
        }

        /// <summary>
        /// SENSe:ELECtricity:TCCHannel1|2? : "type,Auto|Fixed,fixed CJC °C".
        /// </summary>
        private static bool GetTCConfiguration(CommandInfo commandInfo)
        {
            // The as cast yields null when the group does not hold a TC channel. The query then
            // reports ExecutionFailed.
            TCParams p = GetChannel(GetGroup(commandInfo)).ChannelParams as TCParams;
            if (p == null)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            // Fixed CJC temperature goes through ToText, like every number this file writes.
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", p.SensorName, p.CJCType == CJCType.Fixed ? "Fixed" : "Auto", ToText(p.FixedCelsius)));
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:RTDChannel1|2 "sensor name","serial number",2|3|4 : an RTD channel with a
        /// sensor of the library (or a built-in curve).
        /// </summary>
        private static bool SetRTDConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetGroup(commandInfo);
            TemperatureSensor sensor;
            // The sensor is taken from the out parameter, looked up by both the sensor name and
            // the serial number.
            RTDParams.GetSensorBySensorName(GetParam(commandInfo, 0), GetParam(commandInfo, 1), out sensor);
            // The wire count text is cast straight to Wires. So "4" gives the value the query
            // later reports back as (int)Wire, that is 4.
            Wires wire = (Wires)int.Parse(GetParam(commandInfo, 2), CultureInfo.InvariantCulture);
            // The serial number text is handed to RTDParams as well as to the lookup, and
            // GetRTDConfiguration reports it back as SensorSN.
            return LoadChannel(group, ElectricalChannel.GetChannel(ElectricalChannelItem.RTD, group),
                new RTDParams(group, wire, sensor, GetParam(commandInfo, 1)), commandInfo);
        }

        /// <summary>
        /// SENSe:ELECtricity:RTDChannel:LRTD1|2 "curve name",R0,2|3|4 : an RTD channel with a built-in
        /// curve of the given R0, not stored in the library.
        /// </summary>
        private static bool SetTemporaryRTDConfig(CommandInfo commandInfo)
        {
            double r0;
            // R0 is parsed before the curve is looked up, so a non-numeric R0 fails in
            // TryGetDouble before the name is checked.
            if (!TryGetDouble(commandInfo, 1, out r0)) return false;
            RTD curve = RTD.GetRTDByName(GetParam(commandInfo, 0), true);
            // An unknown curve and a zero or negative R0 are both reported as ParameterError.
            if (curve == null || r0 <= 0)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            ChannelGroup group = GetGroup(commandInfo);
            // The sensor is built from the curve and R0, named after the curve, with its remaining
            // texts empty.
            TemperatureSensor sensor = new RTD(curve, r0, curve.Name, string.Empty, string.Empty);
            Wires wire = (Wires)int.Parse(GetParam(commandInfo, 2), CultureInfo.InvariantCulture);
            // Unlike SetRTDConfiguration, no serial number is passed to RTDParams.
            return LoadChannel(group, ElectricalChannel.GetChannel(ElectricalChannelItem.RTD, group), new RTDParams(group, wire, sensor), commandInfo);
        }

        /// <summary>
        /// SENSe:ELECtricity:RTDChannel1|2? : "sensor name,serial number,wires".
        /// </summary>
        private static bool GetRTDConfiguration(CommandInfo commandInfo)
        {
            // The as cast yields null unless the group currently holds RTD parameters.
            RTDParams p = GetChannel(GetGroup(commandInfo)).ChannelParams as RTDParams;
            if (p == null)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            // The wire count is written as its integer value, for example 3 for a three-wire
            // channel.
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", p.SensorName, p.SensorSN, (int)p.Wire));
            return true;
        }

        /// <summary>
        /// SENSe:ElECtricity:RANGe1|2? item : "lower,upper,unit" of an item's channel.
        /// </summary>
        private static bool GetItemRange(CommandInfo commandInfo)
        {
            ElectricalChannelItem item = ParseItem(GetParam(commandInfo, 0));
            // Reports the limits of the channel the item would use in this group, not the channel
            // currently loaded. For example, RANGe2? TC gives the CH B TC channel's limits even
            // while CH B holds an RTD.
            ElectricalChannel ch = GetItemChannel(item, GetGroup(commandInfo), commandInfo);
            if (ch == null) return false;
            // Lower and upper limits go through ToText, followed by the channel's unit name.
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", ToText(ch.LowerLimit), ToText(ch.UpperLimit), ch.UnitName));
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:VOLTchannel1|2 Volt12|Volt30 : a voltage channel of the range.
        /// </summary>
        private static bool SetVoltConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetGroup(commandInfo);
            // Only the exact text "Volt12" selects the 12 V range. Any other text, including a
            // typo, selects 30 V.
            VoltageType type = GetParam(commandInfo, 0) == "Volt12" ? VoltageType.Voltage12 : VoltageType.Voltage30;
            return LoadChannel(group, ElectricalChannel.GetChannel(ElectricalChannelItem.V, group), new VoltageParams(group, type), commandInfo);
        }

        /// <summary>
        /// SENSe:ELECtricity:VOLTchannel1|2? : Volt12|Volt30.
        /// </summary>
        private static bool GetVoltConfiguration(CommandInfo commandInfo)
        {
            VoltageParams p = GetChannel(GetGroup(commandInfo)).ChannelParams as VoltageParams;
            if (p == null)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(p.Type == VoltageType.Voltage12 ? "Volt12" : "Volt30");
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:SWITchchannel1|2 DryContact|WetContact|PNP|NPN : a switch channel.
        /// </summary>
        private static bool SetSwitchConfiguration(CommandInfo commandInfo)
        {
            // The group is resolved before the type text because both feed the new SwitchParams.
            ChannelGroup group = GetGroup(commandInfo);
            SwitchCategory type;
            switch (GetParam(commandInfo, 0))
            {
                case "WetContact": type = SwitchCategory.Switch_V; break;
                case "PNP": type = SwitchCategory.Switch_PNP; break;
                case "NPN": type = SwitchCategory.Switch_NPN; break;
                // DryContact is reached only through default, so any unknown text also gives a dry
                // contact.
                default: type = SwitchCategory.Switch; break;
            }
            // Switch channels are always loaded as two-wire, whatever the contact type.
            return LoadChannel(group, ElectricalChannel.GetChannel(ElectricalChannelItem.Switch, group), new SwitchParams(group, Wires.Two, type), commandInfo);
        }

        /// <summary>
        /// SENSe:ELECtricity:SWITchchannel1|2? : DryContact|WetContact|PNP|NPN.
        /// </summary>
        private static bool GetSwitchConfiguration(CommandInfo commandInfo)
        {
            SwitchParams p = GetChannel(GetGroup(commandInfo)).ChannelParams as SwitchParams;
            if (p == null)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            // Mirrors the mapping in SetSwitchConfiguration. Switch and any other category report
            // as DryContact.
            switch (p.SwitchType)
            {
                case SwitchCategory.Switch_V: Entity.WriteToOutBuffer("WetContact"); break;
                case SwitchCategory.Switch_PNP: Entity.WriteToOutBuffer("PNP"); break;
                case SwitchCategory.Switch_NPN: Entity.WriteToOutBuffer("NPN"); break;
                default: Entity.WriteToOutBuffer("DryContact"); break;
            }
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:ZERo1|2 bool : zeroes the channel or cancels its zero.
        /// </summary>
        private static bool SetElectricalChannelZero(CommandInfo commandInfo)
        {
            ElectricalChannel ch = GetChannel(GetGroup(commandInfo));
            // Zeroing is refused on channels whose ZeroEnabled is false, before the parameter is
            // read.
            if (!ch.ZeroEnabled)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // True zeroes and false cancels the zero. Both act on the channel's code rather than
            // on the group.
            bool ok = ParseBool(GetParam(commandInfo, 0)) ? Electricity.Entity.Zero(ch.ChannelCode) : Electricity.Entity.CancelZero(ch.ChannelCode);
            return Done(ok, commandInfo);
        }

        /// <summary>
        /// SENSe:ELECtricity:CHATtached? : whether CH A and CH B measure one sensor.
        /// </summary>
        private static bool GetElectricityAttached(CommandInfo commandInfo)
        {
            // Reports the stored setting as ToText formats a bool.
            Entity.WriteToOutBuffer(ToText(ElectricitySettings.ElectricChannelsAttached));
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:CHATtached bool.
        /// </summary>
        private static bool SetElectricityAttached(CommandInfo commandInfo)
        {
            // Only the stored setting changes here; no channel is reloaded.
            ElectricitySettings.ElectricChannelsAttached = ParseBool(GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:CJC:R0_? : "CJC A R0,CJC B R0,Rref,CJC A mt R0,CJC B mt R0,initial R0".
        /// </summary>
        private static bool GetCJCR0(CommandInfo commandInfo)
        {
            float a, b, rref, amt, bmt, initial;
            // All six values come from one call. If it fails, ExecutionFailed is queued and
            // nothing is written.
            if (!Electricity.Commands.GetCJCRTDR0(out a, out b, out rref, out amt, out bmt, out initial))
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            // Fields are written in the order the out parameters are declared: CJC A, CJC B, Rref,
            // the two mt values, then the initial R0.
            Entity.WriteToOutBuffer(string.Join(",", new[] { ToText(a), ToText(b), ToText(rref), ToText(amt), ToText(bmt), ToText(initial) }));
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:CJC:R0_0|1|2 role,password,R0 : writes a CJC sensor's R0.
        /// </summary>
        private static bool SetCJCR0(CommandInfo commandInfo)
        {
            CalibrationRole role;
            // Role and password occupy parameters 0 and 1, so the R0 value is parameter 2.
            if (!CheckRole(commandInfo, out role)) return false;
            double r0;
            if (!TryGetDouble(commandInfo, 2, out r0)) return false;
            // The suffix 0, 1 or 2 is cast to a byte to choose which R0 is written, and R0 is
            // narrowed from double to float.
            return Done(Electricity.Commands.SetCJCRTDR0((byte)GetSuffix(commandInfo), (float)r0), commandInfo);
        }

        /// <summary>
        /// OUTPut:24V[:STATe] 0|1|OFF|ON : the 24 V loop supply.
        /// </summary>
        private static bool Set24VState(CommandInfo commandInfo)
        {
            string value = GetParam(commandInfo, 0);
            // Only the exact texts "1" and "ON" switch the supply on. Everything else, including
            // "0", "OFF" and a lowercase "on", switches it off.
            return Done(Electricity.Entity.SetSupply24VState(value == "1" || value == "ON"), commandInfo);
        }

        /// <summary>
        /// OUTPut:24V[:STATe]? [bool] : whether the 24 V loop supply is on (with 1: also its voltage).
        /// </summary>
        private static bool Get24VState(CommandInfo commandInfo)
        {
            // The optional flag is read with ParseBool. When it is true, the total 24 V value
            // follows the on or off state.
            if (ParseBool(GetParam(commandInfo, 0)))
            {
                Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(Electricity.Entity.Supply24VEnabled), ToText(Electricity.Entity.Total24VValue)));
                return true;
            }
            Entity.WriteToOutBuffer(ToText(Electricity.Entity.Supply24VEnabled));
            return true;
        }

        #endregion

        #region Electrical calibration

        /// <summary>
        /// CALibration:ELECtricity:DATA role,password,item id,unit id,count,"points","actuals",y,m,d.
        /// </summary>
        private static bool SetCalibrateData(CommandInfo commandInfo)
        {
            CalibrationRole role;
            // Role and password are checked before any calibration field is parsed. The role later
            // picks the element type.
            if (!CheckRole(commandInfo, out role)) return false;
            ElectricCalibrationData data;
            try
            {
                // Every parse sits in one try block, so a malformed field, an overflow or an
                // invalid date all end in one ParameterError. For example, a count of 300
                // overflows byte and is refused.
                ushort id = ushort.Parse(GetParam(commandInfo, 2), CultureInfo.InvariantCulture);
                ushort unit = ushort.Parse(GetParam(commandInfo, 3), CultureInfo.InvariantCulture);
                byte count = byte.Parse(GetParam(commandInfo, 4), CultureInfo.InvariantCulture);
                // A zero count is thrown as a FormatException so that it takes the same
                // ParameterError path as a malformed field.
                if (count == 0) throw new FormatException();
                // Both lists are parsed against the same count, so points and actuals are expected
                // to have equal length.
                float[] points = ParseFloatList(GetParam(commandInfo, 5), count);
                float[] actuals = ParseFloatList(GetParam(commandInfo, 6), count);
                // Year, month and day are parsed as doubles and passed through DecimalRound before
                // building the date. A date that cannot exist, such as day 31 in a 30-day month,
                // throws inside the try.
                DateTime date = new DateTime(ScpiListener.DecimalRound(double.Parse(GetParam(commandInfo, 7), CultureInfo.InvariantCulture)),
                    ScpiListener.DecimalRound(double.Parse(GetParam(commandInfo, 8), CultureInfo.InvariantCulture)),
                    ScpiListener.DecimalRound(double.Parse(GetParam(commandInfo, 9), CultureInfo.InvariantCulture)));
                data = new ElectricCalibrationData(id, unit, points, actuals, date);
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            // The element type follows the role: Manufactor writes the manufacturer element, and
            // every other role writes the user element.
            data.Type = role == CalibrationRole.Manufactor ? SDCConstant.ManufacturerCalibrationElement : SDCConstant.UserCalibrationElement;
            // Only a rejected write reaches this error; parse failures were already handled above.
            if (!Electricity.Commands.SetCalibrationData(role, data))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// CALibration:ELECtricity:DATA? role,password,item id : "id,type,unit,count,points...,actuals...,y,m,d".
        /// </summary>
        private static bool GetCalibrationData(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role)) return false;
            double id;
            // The item id is read as a double and truncated by the int cast before it becomes an
            // ElectricalChannelCode. For example, 3.7 becomes 3.
            if (!TryGetDouble(commandInfo, 2, out id)) return false;
            bool isCalibrated;
            ElectricCalibrationData data;
            // A null data object counts as failure even when the call returns true. The
            // isCalibrated flag is not used in the reply.
            if (!Electricity.Commands.GetCalibrationData(role, (ElectricalChannelCode)(int)id, out isCalibrated, out data) || data == null)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            StringBuilder sb = new StringBuilder();
            // The type is written as a character, not a number, between the id and the unit.
            sb.AppendFormat("{0},{1},{2},{3},", data.CalItemID, (char)data.Type, data.UnitID, data.CalPointCount);
            // Points and then actuals are each followed by a comma, so the year comes straight
            // after the last actual.
            foreach (float p in data.CalPoints) sb.Append(ToText(p)).Append(',');
            foreach (float a in data.Actuals) sb.Append(ToText(a)).Append(',');
            DateTime date = data.Date;
            sb.AppendFormat("{0},{1},{2}", date.Year, date.Month, date.Day);
            Entity.WriteToOutBuffer(sb.ToString());
            return true;
        }

        /// <summary>
        /// CALibration:ELECtricity:PRESet item id : restores the factory calibration of an item.
        /// </summary>
        private static bool RestoreToFactorCalibration(CommandInfo commandInfo)
        {
            double id;
            if (!TryGetDouble(commandInfo, 0, out id)) return false;
            // The id is truncated by the ushort cast, so 5.9 becomes 5.
            return Done(Electricity.Commands.RestoreCalibration((ushort)id), commandInfo);
        }

        #endregion

        #region Electrical board diagnostics

        /// <summary>
        /// SENSe:ELECtricity:TEST item : the board's diagnosis of one item.
        /// </summary>
        private static bool SetTestMode(CommandInfo commandInfo)
        {
            // TEST is an alias that runs the same diagnosis as IDIagnosis.
            return SetElectricItemDiagnosis(commandInfo);
        }

        /// <summary>
        /// DIAGnostic:ELECtricity:IDIagnosis item : the board's diagnosis of one item.
        /// </summary>
        private static bool SetElectricItemDiagnosis(CommandInfo commandInfo)
        {
            double item;
            if (!TryGetDouble(commandInfo, 0, out item)) return false;
            // The item number is truncated by the byte cast before it is sent.
            return Done(Electricity.Commands.SetItemDiagnosis((byte)item), commandInfo);
        }

        /// <summary>
        /// DIAGnostic:ELECtricity:POWer bool : wakes the electrical board or lets it sleep.
        /// </summary>
        private static bool SetElectricityPowerEnable(CommandInfo commandInfo)
        {
            // No result is checked, so this command always returns true.
            if (ParseBool(GetParam(commandInfo, 0))) Electricity.WakeUp();
            else Electricity.Sleep();
            return true;
        }

        /// <summary>
        /// DIAGnostic:ELECtricity:DEVicetype? : the board's category.
        /// </summary>
        private static bool GetElectricityDeviceType(CommandInfo commandInfo)
        {
            // The reply is the category value's ToString text.
            Entity.WriteToOutBuffer(Electricity.Entity.Category.ToString());
            return true;
        }

        /// <summary>
        /// The electrical board's identity fields (serial number, tag, copyright text, dates): the
        /// board's command set has no telegram for them, so they answer Function_Not_Support.
        /// </summary>
        private static bool ElectricityIdentityNotSupported(CommandInfo commandInfo)
        {
            // Every identity getter and setter below funnels into this method, so they all queue
            // the same error and return false.
            AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
            return false;
        }

        /// <summary>DIAGnostic:ELECtricity:IDN? : the board's serial number.</summary>
        private static bool GetElectricitySN(CommandInfo commandInfo) { return ElectricityIdentityNotSupported(commandInfo); }

        /// <summary>DIAGnostic:ELECtricity:IDN "sn".</summary>
        private static bool SetElectricitySN(CommandInfo commandInfo) { return ElectricityIdentityNotSupported(commandInfo); }

        /// <summary>DIAGnostic:ELECtricity:TAG? : the board's tag.</summary>
        private static bool GetElectricityTag(CommandInfo commandInfo) { return ElectricityIdentityNotSupported(commandInfo); }

        /// <summary>DIAGnostic:ELECtricity:TAG "tag".</summary>
        private static bool SetElectricityTag(CommandInfo commandInfo) { return ElectricityIdentityNotSupported(commandInfo); }

        /// <summary>DIAGnostic:ELECtricity:CRINfo? : the board's copyright text.</summary>
        private static bool GetElectricityCopyRightInfo(CommandInfo commandInfo) { return ElectricityIdentityNotSupported(commandInfo); }

        /// <summary>DIAGnostic:ELECtricity:CRINfo "text".</summary>
        private static bool SetElectricityCopyRightInfo(CommandInfo commandInfo) { return ElectricityIdentityNotSupported(commandInfo); }

        /// <summary>DIAGnostic:ELECtricity:MFRDate? : the board's manufacture date.</summary>
        private static bool GetManufactureDate(CommandInfo commandInfo) { return ElectricityIdentityNotSupported(commandInfo); }

        /// <summary>DIAGnostic:ELECtricity:MFRDate date.</summary>
        private static bool SetManufactureDate(CommandInfo commandInfo) { return ElectricityIdentityNotSupported(commandInfo); }

        /// <summary>DIAGnostic:ELECtricity:LFRDate? : the board's production date.</summary>
        private static bool GetProductionDate(CommandInfo commandInfo) { return ElectricityIdentityNotSupported(commandInfo); }

        /// <summary>DIAGnostic:ELECtricity:LFRDate date.</summary>
        private static bool SetProductionDate(CommandInfo commandInfo) { return ElectricityIdentityNotSupported(commandInfo); }

        /// <summary>
        /// DIAGnostic:ELECtricity:POWerstatus? : the board's supply readings.
        /// </summary>
        private static bool GetElectricPowerStatus(CommandInfo commandInfo)
        {
            float[] status;
            // A null array counts as failure as well as a false return.
            if (!Electricity.Commands.GetPowerStatus(out status) || status == null)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            List<string> values = new List<string>();
            foreach (float v in status) values.Add(ToText(v));
            // Values are joined with commas in the order the call returned them. An empty array
            // gives an empty reply.
            Entity.WriteToOutBuffer(string.Join(",", values.ToArray()));
            return true;
        }

        /// <summary>
        /// DIAGnostic:ElECtricity:CLS:STACtions1|2 : clears the switch actions of a channel.
        /// </summary>
        private static bool ClearElectricitySTActions(CommandInfo commandInfo)
        {
            // The as cast gives null, and therefore ExecutionFailed, unless the group currently
            // holds a switch channel.
            SwitchChannel ch = GetChannel(GetGroup(commandInfo)) as SwitchChannel;
            if (ch == null)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            ch.ClearSwitchAction();
            return true;
        }

        /// <summary>
        /// DIAGnostic:ELECtricity:LOADer? : the electrical board has no boot loader query; "0".
        /// </summary>
        private static bool CheckElectricityLoader(CommandInfo commandInfo)
        {
            // Always answers with false as ToText formats it.
            Entity.WriteToOutBuffer(ToText(false));
            return true;
        }

        /// <summary>
        /// DIAGnostic:ElECtricity:COMMand "hex telegram" : sends a raw telegram to the electrical
        /// board and replies with the answer in hex.
        /// </summary>
        private static bool SendElectricityCommand(CommandInfo commandInfo)
        {
            // Passing the electricity CommClient routes the telegram to the electrical board's
            // connection.
            return SendRawCommand(Electricity.CommClient, commandInfo);
        }

        /// <summary>
        /// DIAGnostic:Electricity:RARB? : the readings of CH A and CH B "value A,value B".
        /// </summary>
        private static bool GetElectricityRARB(CommandInfo commandInfo)
        {
            // The PV values are written through ToText without units, unlike the MEASure queries,
            // which use PVText and UnitName.
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(Electricity.Entity.CHA.PV), ToText(Electricity.Entity.CHB.PV)));
            return true;
        }

        #endregion
    }
}
