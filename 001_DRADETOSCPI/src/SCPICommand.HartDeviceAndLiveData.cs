/*
 * Implements the SCPI command handlers that talk to an attached HART field device, plus three
 * handlers that export live data and device info as Base64 protobuf. Each HART handler first
 * checks DRADETOHost.HARTEnable. It then checks either that channel A's item is Hart (writes and
 * process-variable commands) or that hartChannel.IsHartConnected is true (info queries). After
 * that it reads or writes parameters through hartChannel.HART.OnlineHartDDDevice using FindParam
 * and SendCommand. Results go to Entity.WriteToOutBuffer. Failures are queued with
 * AddMessageToErrorQueue and the handler returns false. The info queries use switch statements
 * chained with goto case, so "all" or an empty token walks every field and joins them with "|".
 */
using System;
using System.Text;
using SelreFen.Protocols.SCPI;
using DRADETO.Core.Settings;
namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        #region hart script commands
        /// <summary>
        /// HART Set Device Parameters
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool SetHartDeviceParameters(CommandInfo commandInfo)
        {
            // HARTEnable is a host-wide switch. When it is off, the handler reports
            // Function_Not_Support before it looks at any channel or device state. That means the
            // HART_NoInitialize check below is never reached.
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // Writing and process variable commands require the HART item on CH A. Any other
            // channel reports HART_NoInitialize, whatever the link state. The info queries below
            // check IsHartConnected instead.
            if (DRADETO.Module.Electric.Electricity.Entity.CHA.Item !=
                DRADETO.Module.Electric.ElectricalChannelItem.Hart)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

            // Drops the first and last characters of the name parameter, which are the delimiters
            // of a quoted string, so "\"Tag\"" becomes Tag. The code assumes the value has at
            // least two characters, because Substring throws on anything shorter and nothing here
            // catches it.
            string name = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            // Looks the parameter up by name in the online device description. A name that is not
            // found and a parameter that is not writable both map to the same HART_NotFoundParam
            // error.
            var param = hartChannel.HART.OnlineHartDDDevice.FindParam(name);
            if (param == null || !param.IsCanWrite)
            {
                AddMessageToErrorQueue(CustomError.HART_NotFoundParam, commandInfo);
                return false;
            }

            // The new value is set on the object returned by Clone, not on the parameter found
            // above. The write command and its request data are then taken from that object.
            var newParam = param.Clone();
            string cmdData = string.Empty;
            // Only string program data arrives quoted, so only that type has its delimiters
            // stripped. Numeric or other data, such as 12.5, is passed to SetValue exactly as
            // received.
            if (commandInfo.ParamInfo[1].Type == ParameterType.STRING_PROGRAM_DATA)
            {
                cmdData = commandInfo.ParamInfo[1].Value.Substring(1, commandInfo.ParamInfo[1].Value.Length - 2);
            }
            else
            {
                cmdData = commandInfo.ParamInfo[1].Value;
            }

            // A SetValue result of 0 is treated as a rejected value and reported as DataOutOfRange
            // before anything is sent to the device.
            if (newParam.SetValue(cmdData) == 0)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }

            FieldBus.HART.HartError rError = null;
            try
            {
                // Sends the write command with the request bytes built from the new value. Only a
                // HartException thrown from this call is caught. Other exceptions leave the
                // method.
                rError = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                        newParam.WriteCommand,
                        newParam.WriteCommand.GetRequestData()
                        );
            }
            catch (FieldBus.HART.HartException e)
            {
                // The exception's error message is passed along with the code, so the queued error
                // carries the HART-level detail.
                AddMessageToErrorQueue(CustomError.HART_Communication_error,
                    commandInfo, e.Error.Message);
                return false;
            }

            // A HartError that comes back without IsNoError is reported as DataOutOfRange, not as
            // a communication error. This keeps "link failed" apart from "device refused the
            // value".
            if (!rError.IsNoError)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }

            return true;
        }

        /// <summary>
        /// HART Query Device process variable
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryHartDeviceProcessVariable(CommandInfo commandInfo)
        {
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // Same channel A check as the write handler. The process-variable commands depend on
            // the HART item being selected there.
            if (DRADETO.Module.Electric.Electricity.Entity.CHA.Item !=
                DRADETO.Module.Electric.ElectricalChannelItem.Hart)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

            // Maps the channel's current process item to the token that
            // QueryHartDeviceProcessValue and SetHartDeviceProcessVariable accept. For example,
            // PVAO is reported as "AO" and PercentOfRange as "%".
            string name = string.Empty;
            // An item that is not listed in this switch leaves name empty, so an empty string is
            // written as the reply and the method still returns true.
            switch (hartChannel.ProccessItem)
            {
                case DRADETO.Module.Electric.HartProcessItem.PV:
                    name = "PV";
                    break;
                case DRADETO.Module.Electric.HartProcessItem.PVAO:
                    name = "AO";
                    break;
                case DRADETO.Module.Electric.HartProcessItem.PercentOfRange:
                    name = "%";
                    break;
                case DRADETO.Module.Electric.HartProcessItem.SV:
                    name = "SV";
                    break;
                case DRADETO.Module.Electric.HartProcessItem.TV:
                    name = "TV";
                    break;
                case DRADETO.Module.Electric.HartProcessItem.FV:
                    name = "FV";
                    break;
                case DRADETO.Module.Electric.HartProcessItem.LoopCurrent:
                    name = "LoopCurrent";
                    break;
            }
            Entity.WriteToOutBuffer(name);
            return true;
        }

        /// <summary>
        /// HART Query Device process value
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryHartDeviceProcessValue(CommandInfo commandInfo)
        {
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            if (DRADETO.Module.Electric.Electricity.Entity.CHA.Item !=
                DRADETO.Module.Electric.ElectricalChannelItem.Hart)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

            // PV is only the starting value. Every matching case overwrites it, and the default
            // case returns before it is used.
            DRADETO.Module.Electric.HartProcessItem item = DRADETO.Module.Electric.HartProcessItem.PV;
            // The match is case-sensitive, unlike SetHartDeviceProcessVariable, which upper-cases
            // its token. So "pv" or "loopcurrent" falls to the default case.
            switch (commandInfo.ParamInfo[0].Value)
            {
                case "PV":
                    item = DRADETO.Module.Electric.HartProcessItem.PV;
                    break;
                case "AO":
                    item = DRADETO.Module.Electric.HartProcessItem.PVAO;
                    break;
                case "%":
                    item = DRADETO.Module.Electric.HartProcessItem.PercentOfRange;
                    break;
                case "SV":
                    item = DRADETO.Module.Electric.HartProcessItem.SV;
                    break;
                case "TV":
                    item = DRADETO.Module.Electric.HartProcessItem.TV;
                    break;
                case "FV":
                    item = DRADETO.Module.Electric.HartProcessItem.FV;
                    break;
                case "LoopCurrent":
                    item = DRADETO.Module.Electric.HartProcessItem.LoopCurrent;
                    break;
                default:
                    // An unrecognised token, including an empty one, does not switch anything. It
                    // replies with the currently displayed PVText and unit, for example
                    // "12.3,kPa".
                    Entity.WriteToOutBuffer(string.Format("{0},{1}", hartChannel.PVText, hartChannel.UnitName));
                    return true;
            }

            // A fresh read happens only when the requested item differs from the selected one. If
            // it is already selected, control drops to the final write of the cached PVText and
            // unit.
            if (hartChannel.ProccessItem != item)
            {
                // The channel's selection is changed before the device is read. If the read below
                // fails, the new item stays selected anyway.
                if (!hartChannel.SetProccessItem(item, false))
                {
                    AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                    return false;
                }

                // Loop current is not a device parameter read. It is answered from
                // hartChannel.LoopCurrent with a fixed "mA" unit.
                if (item != DRADETO.Module.Electric.HartProcessItem.LoopCurrent)
                {
                    try
                    {
                    // The parameter name is the enum member's name, such as "PV", "PVAO" or
                    // "PercentOfRange". If FindParam returns null, reading ReadCommand throws
                    // NullReferenceException, and the general catch below turns that into
                    // DataOutOfRange.
                    var param = hartChannel.HART.OnlineHartDDDevice.FindParam(item.ToString());
                    var rError = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                param.ReadCommand,
                                null);

                    // If the read returns an error, there is no early return. Control leaves the
                    // try and falls through to the reply with PVText and the unit.
                    if (rError.IsNoError)
                    {
                        // The parameter's text is parsed as a float under the current culture and
                        // written back out with the channel's unit. Text that is not a number
                        // throws and is reported as DataOutOfRange by the second catch.
                        float pv = float.Parse(param.ToString());
                        Entity.WriteToOutBuffer(string.Format("{0},{1}", pv, hartChannel.UnitName));
                        return true;
                    }
                    }
                    catch (FieldBus.HART.HartException e)
                    {
                        // Communication failures keep the HART error message. Every other
                        // exception in the read path, including parse errors, becomes
                        // DataOutOfRange.
                        AddMessageToErrorQueue(CustomError.HART_Communication_error,
                            commandInfo, e.Error.Message);
                        return false;
                    }
                    catch (Exception)
                    {
                        AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                        return false;
                    }

                }
                else
                {
                    Entity.WriteToOutBuffer(string.Format("{0},{1}", hartChannel.LoopCurrent, "mA"));
                    return true;
                }
            }
            // Reached when the requested item was already selected, or when a fresh read returned
            // an error. In both cases the reply is the cached display text, not a new reading.
            Entity.WriteToOutBuffer(string.Format("{0},{1}", hartChannel.PVText, hartChannel.UnitName));
            return true;
        }

        /// <summary>
        /// HART Set Device process variable
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool SetHartDeviceProcessVariable(CommandInfo commandInfo)
        {
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            if (DRADETO.Module.Electric.Electricity.Entity.CHA.Item !=
                DRADETO.Module.Electric.ElectricalChannelItem.Hart)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

            string item = string.Empty;
            // Upper-casing makes the shorthand tokens case-insensitive. For example, "loopcurrent"
            // and "LoopCurrent" both map to the enum name LoopCurrent, and "%" maps to
            // PercentOfRange.
            switch (commandInfo.ParamInfo[0].Value.ToUpper())
            {
                case "PV":
                    item = "PV";
                    break;
                case "AO":
                    item = "PVAO";
                    break;
                case "%":
                    item = "PercentOfRange";
                    break;
                case "SV":
                    item = "SV";
                    break;
                case "TV":
                    item = "TV";
                    break;
                case "FV":
                    item = "FV";
                    break;
                case "LOOPCURRENT":
                    item = "LoopCurrent";
                    break;
                default:
                    // A token that is not a shorthand is passed to Enum.Parse as given. Because
                    // ignoreCase is true, full enum names such as "pvao" or "percentofrange" also
                    // work.
                    item = commandInfo.ParamInfo[0].Value;
                    break;
            }

            // A name that matches no member makes Enum.Parse throw ArgumentException, and this
            // method does not catch it. A numeric string such as "3" parses to the enum value 3
            // even if no member has that value.
            DRADETO.Module.Electric.HartProcessItem e =
                (DRADETO.Module.Electric.HartProcessItem)Enum.Parse(typeof(DRADETO.Module.Electric.HartProcessItem),
                item, true);

            // Unlike QueryHartDeviceProcessValue, this sets the item even when it is already
            // selected. It reads nothing from the device and writes no reply.
            if (!hartChannel.SetProccessItem(e, false))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }

            return true;
        }

        /// <summary>
        /// HART Query Device info
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryHartDeviceInfo(CommandInfo commandInfo)
        {
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // The info queries require a live HART link rather than the channel A item. So they
            // can fail with HART_NoInitialize even when channel A is set to Hart, and the reverse
            // can also happen.
            if (!hartChannel.IsHartConnected)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

            //the command deals with all device info
            StringBuilder resultInfo = new StringBuilder();
            // value holds each parameter's text, split is the field separator, b marks "walk every
            // field" mode, and error keeps the result of the most recent read.
            string value = null;
            string split = "|";
            bool b = false;
            FieldBus.HART.HartError error = null;

            try
            {
                // The lowercased token picks one field. "all" or an empty token sets b and starts
                // at tag. Each field then appends "|" and jumps to the next, so the full reply has
                // 14 fields in a fixed order: tag, manufacturer, device type, device id, date,
                // write protect, message, descriptor, final assembly number, preambles, universal,
                // hardware, software and device revision.
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "all":
                    case "":
                        b = true;
                        goto case "tag";

                    case "tag":
                        var param = hartChannel.HART.OnlineHartDDDevice.FindParam("Tag");
                        // The device is queried only when the cached parameter is not IsGood. A
                        // good cached value is reported without any bus traffic.
                        if (!param.IsGood)
                        error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                    param.ReadCommand,
                                    null);

                        // Short-circuiting means error is only inspected after a read was actually
                        // sent, so its null start value is never dereferenced here. If the read
                        // fails, the field stays empty, but in "all" mode the separator is still
                        // appended, so later fields keep their positions.
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        // In single-field mode no separator is added. For example, "tag" returns
                        // just the tag text, with no trailing "|".
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "manufacturer";
                        }
                        else
                            break;
                    case "manufacturer":
                    case "mfr":
                        // "mfr" is an alias for "manufacturer". Both enter the same case.
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("ManufactureID");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "devicetype";
                        }
                        else
                            break;

                    case "devicetype":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("DeviceType");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "deviceid";
                        }
                        else
                            break;

                    case "deviceid":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("DeviceID");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "date";
                        }
                        else
                            break;

                    case "date":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("Date");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "writeprotect";
                        }
                        else
                            break;

                    case "writeprotect":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("WriteProtect");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "message";
                        }
                        else
                            break;

                    case "message":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("Message");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            // Message and Descriptor are trimmed before appending, unlike the
                            // other fields, so padding in those text fields does not end up in the
                            // reply.
                            resultInfo.Append(value.Trim());
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "descriptor";
                        }
                        else
                            break;

                    case "descriptor":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("Descriptor");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value.Trim());
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "finalassemble";
                        }
                        else
                            break;

                    case "finalassemble":
                    case "assemble":
                        // "assemble" is an alias for "finalassemble". The parameter is looked up
                        // by the name FinalAssamblyNumber exactly as written here.
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("FinalAssamblyNumber");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "preambles";
                        }
                        else
                            break;

                    case "preambles":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("Preambles");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "universalrev";
                        }
                        else
                            break;

                    case "universalrev":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("UniversalRevision");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "hardwarerev";
                        }
                        else
                            break;

                    case "hardwarerev":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("HardwareRevision");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "softwarerev";
                        }
                        else
                            break;

                    case "softwarerev":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("SoftwareRevision");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "devicerev";
                        }
                        else
                            break;

                    case "devicerev":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("DeviceRevision");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }

                        // This separator is appended unconditionally. So "all" ends with a
                        // trailing "|", and a lone "devicerev" query returns "value|", or just "|"
                        // if the read failed. That result still passes the empty-result check
                        // below.
                        resultInfo.Append(split);
                        break;

                    default:
                        // An unknown field name is reported as UndefineHeader and nothing is
                        // written.
                        AddMessageToErrorQueue(ExecutionError.UndefineHeader, commandInfo);
                        return false;
                }
            }
            catch (Exception ex)
            {
                // HART link failures keep their message. Any other exception, such as a null
                // parameter from FindParam, becomes DataOutOfRange. Any text gathered before the
                // exception is thrown away.
                if (ex is FieldBus.HART.HartException)
                {
                    FieldBus.HART.HartException e = (FieldBus.HART.HartException)ex;
                    AddMessageToErrorQueue(CustomError.HART_Communication_error,
                        commandInfo, e.Error.Message);
                    return false;
                }

                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }

            // An empty builder means a single-field read produced nothing, for example because the
            // device returned an error. In walk mode the separators always make the result
            // non-empty.
            if (resultInfo.Length <= 0)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }

            Entity.WriteToOutBuffer(resultInfo.ToString());

            return true;
        }

        /// <summary>
        /// HART Query Device sensor info
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryHartDeviceSensorInfo(CommandInfo commandInfo)
        {
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            //the command deals with all sensor info
            StringBuilder resultInfo = new StringBuilder();
            string value = null;
            string split = "|";
            bool b = false;
            FieldBus.HART.HartError error = null;

            if (!hartChannel.IsHartConnected)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

            try
            {
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "all":
                    case "":
                        b = true;
                        // "all" or an empty token walks five sensor fields in order: serial
                        // number, PV unit, lower limit, upper limit and minimum span. That gives
                        // four separators and no trailing "|", for example "123|kPa|0|100|1".
                        goto case "serialnumber";

                    case "serialnumber":
                    // "sn" is an alias for "serialnumber".
                    case "sn":

                        var param = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorSN");
                        // As in the device info query, a cached good value is used without sending
                        // a read command.
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "unit";
                        }
                        else
                            break;

                    case "unit":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("PVUnit");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "lrl";
                        }
                        else
                            break;

                    case "lrl":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorLowerLimit");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "url";
                        }
                        else
                            break;

                    case "url":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorUpperLimit");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "minspan";
                        }
                        else
                            break;

                    case "minspan":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorMinSpan");
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }

                        // Minimum span is the last field, so it appends no separator in either
                        // mode. Its result alone decides whether a single "minspan" query counts
                        // as empty.
                        break;
                    default:
                        AddMessageToErrorQueue(ExecutionError.UndefineHeader, commandInfo);
                        // Unknown sensor field names are reported as UndefineHeader.
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Same error mapping as the device info query. Partial results are discarded.
                if (ex is FieldBus.HART.HartException)
                {
                    FieldBus.HART.HartException e = (FieldBus.HART.HartException)ex;
                    AddMessageToErrorQueue(CustomError.HART_Communication_error,
                        commandInfo, e.Error.Message);
                    return false;
                }

                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }

            // Only single-field queries can reach this check with an empty result, because in walk
            // mode the separators always add text.
            if (resultInfo.Length <= 0)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }

            Entity.WriteToOutBuffer(resultInfo.ToString());

            return true;
        }

        /// <summary>
        /// HART Query Device output info
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryHartDeviceOutputInfo(CommandInfo commandInfo)
        {
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            //the command deals with all output info
            StringBuilder resultInfo = new StringBuilder();
            string value = null;
            string split = "|";
            bool b = false;
            FieldBus.HART.HartError error = null;

            if (!hartChannel.IsHartConnected)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

            try
            {
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "all":
                    case "":
                        b = true;
                        // "all" or an empty token walks eight output fields in order: PV unit,
                        // LRV, URV, damping, transfer function, alarm state, burst mode and burst
                        // command. That gives seven separators and no trailing "|".
                        goto case "unit";
                    case "unit":
                        var param = hartChannel.HART.OnlineHartDDDevice.FindParam("PVUnit");
                        // Only the unit field relies on the cached value when it is IsGood. Every
                        // field after it always sends a fresh read.
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "lrv";
                        }
                        else
                            break;

                    case "lrv":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("LRV");
                        // This read runs on every query, whatever the cached state, so the range
                        // values are refreshed each time. The second read below runs only if the
                        // parameter is still not IsGood after the first, so each field costs at
                        // most two reads.
                        error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        // error holds the result of the last read sent. If the retry ran, its
                        // outcome decides whether an otherwise not-good parameter is still
                        // appended.
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "urv";
                        }
                        else
                            break;

                    case "urv":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("URV");
                        error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "damping";
                        }
                        else
                            break;

                    case "damping":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("Damping");
                        error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "transferfunction";
                        }
                        else
                            break;

                    case "transferfunction":
                    // "xfunc" is an alias for "transferfunction".
                    case "xfunc":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("TransferFunction");
                        error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "alarm";
                        }
                        else
                            break;

                    case "alarm":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("AlarmState");
                        error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "burstmode";
                        }
                        else
                            break;

                    case "burstmode":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("BurstModeCode");
                        error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }
                        if (b)
                        {
                            resultInfo.Append(split);
                            goto case "burstcommand";
                        }
                        else
                            break;

                    case "burstcommand":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("BurstCommand");
                        error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                                        param.ReadCommand,
                                        null);
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            resultInfo.Append(value);
                        }

                        // Burst command is the last output field and appends no separator, even in
                        // walk mode.
                        break;
                    default:
                        AddMessageToErrorQueue(ExecutionError.UndefineHeader, commandInfo);
                        // Unknown output field names are reported as UndefineHeader.
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Same mapping as the other info queries: HartException becomes
                // HART_Communication_error with its message, and every other exception becomes
                // DataOutOfRange.
                if (ex is FieldBus.HART.HartException)
                {
                    FieldBus.HART.HartException e = (FieldBus.HART.HartException)ex;
                    AddMessageToErrorQueue(CustomError.HART_Communication_error,
                        commandInfo, e.Error.Message);
                    return false;
                }

                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }

            // An empty reply is possible only for a single field whose reads did not succeed.
            if (resultInfo.Length <= 0)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }

            Entity.WriteToOutBuffer(resultInfo.ToString());
            return true;
        }

        /// <summary>
        /// HART Query Device connected state
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryHartDeviceConnected(CommandInfo commandInfo)
        {
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The reply is "1" or "0". This query skips the channel and link checks, so it answers
            // whenever HART is enabled, even when no device is connected.
            string reulst = hartChannel.IsHartConnected ? "1" : "0";
            Entity.WriteToOutBuffer(reulst);
            return true;
        }
        #endregion

        #region Data live command
        #region get entity command
        /// <summary>
        /// 获取实时数据
        /// </summary>
        private static bool GetLiveData(CommandInfo commandInfo)
        {
            // InitialData is called on the shared _liveData first, so the Version read and the
            // serialized bytes both reflect the same refresh.
            _liveData.InitialData();
            string Version = _liveData.Version;
            // The object is serialized to protobuf bytes and then Base64-encoded so the binary
            // payload fits in a text SCPI reply.
            var data = new SelreFen.MqttR.Client.Serialization.ProtobufSerializer().Serialize(_liveData);
            var RData = Convert.ToBase64String(data);
            // The full Base64 payload and version are written to the info log on every call.
            SelreFen.IO.Log.LogHelper.WriteInfo(typeof(SCPICommand), string.Format("DATA:Live?: {0},version: {1}",RData,Version));
            // The reply is the version, a comma, then the Base64 text. A reader can split on the
            // first comma, because Base64 text contains no commas.
            Entity.WriteToOutBuffer(string.Format("{0},{1}",Version,RData));
            return true;
        }

        /// <summary>
        /// 上传实时数据
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool SetUpLoadLiveData(CommandInfo commandInfo)
        {
            // Defaults: upload off and an interval of 1000. These apply when the optional second
            // parameter is absent or empty.
            bool Upload = false;
            int Interval = 1000;
            try
            {
                // Only the exact string "1" enables upload. Any other value, such as "ON" or
                // "true", disables it.
                Upload = commandInfo.ParamInfo[0].Value.Equals("1");

                // The interval parameter is optional. When it is missing or empty, the default
                // 1000 is kept.
                if (commandInfo.ParamInfo.Length > 1 && !string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
                {
                    // A non-integer or overflowing value makes Int32.Parse throw, and the catch
                    // below reports it as UndefineHeader.
                    Interval = Int32.Parse(commandInfo.ParamInfo[1].Value);
                    // Bounds are inclusive. For example, 1000 and 100000 are accepted, while 999
                    // or 100001 are rejected as UndefineHeader before the Bluetooth module is
                    // involved.
                    if (Interval < 1000 || Interval > 100000) // 1second ~ 100second
                    {
                        AddMessageToErrorQueue(ExecutionError.UndefineHeader, commandInfo);
                        return false;
                    }
                }
            }
            catch
            {
                // This also covers a missing first parameter, because indexing ParamInfo[0] would
                // throw.
                AddMessageToErrorQueue(ExecutionError.UndefineHeader, commandInfo);
                return false;
            }

            // A host without the Bluetooth LE module refuses it; on one with it, the module decides
            // whether the change took. A false result is reported as DataOutOfRange.
            if (DRADETO.Communication.Comm.CommClients.BLEAvaliable && DRADETO.BTLE.BLE.Entity.DataLiveUpLoadStatusChanged(Upload, Interval))
            {
                return true;
            }

            AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
            return false;
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        private static bool GetDeviceInfo(CommandInfo commandInfo)
        {

            // _deviceInfo is refreshed the same way as the live data. The reply is only the Base64
            // protobuf text, with no version prefix.
            _deviceInfo.InitialData();
            var data = new SelreFen.MqttR.Client.Serialization.ProtobufSerializer().Serialize(_deviceInfo);
            var RData = Convert.ToBase64String(data);
            // The full payload is written to the info log each time.
            SelreFen.IO.Log.LogHelper.WriteInfo(typeof(SCPICommand), string.Format("DATA:DEViceinfo?: {0}",RData));
            Entity.WriteToOutBuffer(RData);
            return true;
        }
        #endregion
        #endregion
    }
}
