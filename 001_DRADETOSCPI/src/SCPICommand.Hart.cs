/*
 * Answers SCPI queries for a variable of channel A and for the version of the program or of one of
 * its parts. MeasureCHValue picks its source from the channel's current item. A channel that is
 * not in HART mode is answered from its own reading and temperatures. In HART mode the handler
 * checks that HART is enabled and connected, then sends the device parameter's read command and
 * reports its value and unit. Every handler writes its answer to Entity's out buffer and returns
 * true, or queues an error for commandInfo and returns false. GetVersion takes each version from
 * the controller, the electricity module, the program or the registry through ReadIdent.
 */
using System;
using System.Globalization;

using Microsoft.Win32;

using SelreFen.Protocols.SCPI;

using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// The HART channel of CH A.
        /// </summary>
        private static ElectricalHartChannel hartChannel
        {
            // The cast throws InvalidCastException unless the object held in CHA_HART is an
            // ElectricalHartChannel.
            get { return (ElectricalHartChannel)ElectricalChannel.CHA_HART; }
        }

        /// <summary>
        /// The HART channel of CH A as a channel to load.
        /// </summary>
        private static ElectricalChannel GetHartChannel()
        {
            return ElectricalChannel.CHA_HART;
        }

        /// <summary>
        /// MEASure[:SCALar]:CH? PV|SV|TV|FV : "value,unit" of a variable of CH A; with HART the
        /// transmitter's variable, otherwise the channel's reading (PV), its temperature (SV, TV).
        /// </summary>
        private static bool MeasureCHValue(CommandInfo commandInfo)
        {
            string item = GetParam(commandInfo, 0);
            ElectricalChannel ch = Electricity.Entity.CHA;
            // Outside HART mode only PV, SV and TV are accepted. Any other item, including a
            // missing one (null), falls through the switch to Function_Not_Support.
            if (ch.Item != ElectricalChannelItem.HART)
            {
                switch (item)
                {
                    case "PV": Entity.WriteToOutBuffer(string.Format("{0},{1}", ch.PVText, ch.UnitName)); return true;
                    // A channel without an SV unit still answers, with an empty unit after the
                    // comma ("text,").
                    case "SV": Entity.WriteToOutBuffer(string.Format("{0},{1}", ch.SVText, ch.SVUnit == null ? string.Empty : ch.SVUnit.Name)); return true;
                    case "TV": Entity.WriteToOutBuffer(string.Format("{0},{1}", ch.TVText, ch.TVUnit == null ? string.Empty : ch.TVUnit.Name)); return true;
                }
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The feature flag is checked before the connection, so an instrument without HART
            // reports Function_Not_Support rather than HART_NoInitialize.
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (!hartChannel.IsHartConnected)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }
            try
            {
                var param = hartChannel.HART.OnlineHartDDDevice.FindParam(item);
                var error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand, null);
                // The value is formatted only after its read command reported no error. Otherwise
                // the reply's message goes into the queued error.
                if (!error.IsNoError)
                {
                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, error.Message);
                    return false;
                }
                // The unit is a parameter named after the item, e.g. "PV" looks up "PVUnit". When
                // none is found the answer ends in an empty unit.
                var unit = hartChannel.HART.OnlineHartDDDevice.FindParam(item + "Unit");
                Entity.WriteToOutBuffer(string.Format("{0},{1}", param, unit == null ? string.Empty : unit.ToString()));
                return true;
            }
            catch (FieldBus.HART.HartException ex)
            {
                // Only HartException is turned into a communication error here; any other
                // exception leaves the handler.
                AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, ex.Error.Message);
                return false;
            }
        }

        /// <summary>
        /// A value of the registry key HKEY_LOCAL_MACHINE\Ident (the system's identity), or empty.
        /// </summary>
        private static string ReadIdent(string name)
        {
            // OpenSubKey yields null when Ident is missing, and the using block accepts null, so a
            // missing key or value gives an empty string.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Ident"))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// SYSTem:VERSion? [part] : the version of the program (no part) or of a part; the device
        /// description libraries carry no version the program can read (Function_Not_Support).
        /// </summary>
        private static bool GetVersion(CommandInfo commandInfo)
        {
            string part = GetParam(commandInfo, 0);
            string version;
            switch (part)
            {
                // No parameter and "APPLication" both give the program's version. Matching is
                // exact and case-sensitive, so a part must be sent in the spelling of these
                // labels.
                case null:
                case "APPLication": version = DRADETOHost.AppVersion.ToString(); break;
                // When the registry holds no kernel version, the operating system's version string
                // from Environment.OSVersion is used instead.
                case "OS:FIRMware": version = ReadIdent("KernelVersion"); if (version.Length == 0) version = Environment.OSVersion.VersionString; break;
                // The board version has no fallback and can be written as an empty line.
                case "OS:HARDware": version = ReadIdent("BoardVersion"); break;
                case "CONTroller:FIRMware": version = Controller.Entity.SWVersion; break;
                case "CONTroller:HARDware": version = Controller.Entity.HWVersion; break;
                case "ElECtricity:FIRMware": version = Electricity.Entity.SWVersion; break;
                case "ElECtricity:HARDware": version = Electricity.Entity.HWVersion; break;
                default:
                    AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                    return false;
            }
            Entity.WriteToOutBuffer(version);
            return true;
        }
    }
}
