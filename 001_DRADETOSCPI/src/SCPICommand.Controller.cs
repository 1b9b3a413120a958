/*
 * Implements the SCPI commands for reading measurements, starting the controller's modes (measure,
 * control, semi-auto, manual), reading and changing control options and limits, indication and
 * field calibration data, and board diagnostics such as FRAM access, serial numbers, power and raw
 * telegrams. Arguments are read by index with TryGetDouble or GetParam. Values outside the
 * controller's limits are reported as DataOutOfRange before anything changes. State changes are
 * wrapped in OnUI, and the outcome goes through Done. Option changes copy the current
 * ControlOptions, edit the copy and hand it back through SetControlParams in one call. Replies go
 * to Entity.WriteToOutBuffer, with values formatted by ToText.
 */
using System;
using System.Globalization;
using System.Text;

using SelreFen.Application.Core;
using SelreFen.Protocols.SCPI;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        #region Measure

        /// <summary>
        /// MEASure[:SCALar][:TEMPerature]? : "PV,unit,setpoint,status,stabled".
        /// </summary>
        private static bool GetControlInfo(CommandInfo commandInfo)
        {
            // The status is sent as its numeric byte value, and the stability flag is formatted by
            // ToText.
            Controller c = Controller.Entity;
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2},{3},{4}", c.PVText, c.UnitName, c.TargetValueText,
                (byte)c.Status, ToText(c.IsStabled)));
            return true;
        }

        /// <summary>
        /// MEASure[:SCALar]:CONTrol? : "PV,unit".
        /// </summary>
        private static bool GetControlBriefInfo(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", Controller.Entity.PVText, Controller.Entity.UnitName));
            return true;
        }

        /// <summary>
        /// MEASure:PV? : the block temperature.
        /// </summary>
        private static bool MeasurePV(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(Controller.Entity.PVText);
            return true;
        }

        /// <summary>
        /// MEASure:SV? : the set point.
        /// </summary>
        private static bool MeasureSV(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(Controller.Entity.TargetValueText);
            return true;
        }

        #endregion

        #region Source temperature

        /// <summary>
        /// [SOURce:]TEMPerature:STATus:MEASure : stops control.
        /// </summary>
        private static bool SetMeasureStatus(CommandInfo commandInfo)
        {
            // Switching to measure stops control. The call goes through OnUI, and its result is
            // reported by Done.
            return Done(OnUI(() => Controller.Entity.SetMeasure()), commandInfo);
        }

        /// <summary>
        /// [SOURce:]TEMPerature:STATus:CONTrol setpoint,deviation[,slew on 0|1,slew rate per minute]:
        /// starts control in the controller's unit.
        /// </summary>
        private static bool SetTargetValue(CommandInfo commandInfo)
        {
            // Parameters 0 and 1 are the set point and the deviation, in the controller's current
            // unit.
            double value, diff;
            if (!TryGetDouble(commandInfo, 0, out value) || !TryGetDouble(commandInfo, 1, out diff)) return false;
            Controller c = Controller.Entity;
            // Unless a slew rate is given, the one already configured is kept. It is held in
            // Celsius per second.
            double slew = c.CtrlOptions.SlewRateCelsiusPerSeconds;
            // Only the exact text "1" turns on a custom slew rate. A missing parameter or any
            // other value keeps the configured rate.
            if (GetParam(commandInfo, 2) == "1")
            {
                double perMinute;
                if (!TryGetDouble(commandInfo, 3, out perMinute)) return false;
                // The rate is checked in the controller's unit per minute, against MinControlSpeed
                // and MaxControlSpeed, before it is converted.
                if (perMinute < c.MinControlSpeed || perMinute > c.MaxControlSpeed)
                {
                    AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                    return false;
                }
                // The rate is converted to a Celsius difference and divided by 60 to get a rate
                // per second. For example, if the conversion gives 3 °C per minute, the slew
                // becomes 0.05 °C per second.
                slew = TemperatureUnit.ConvertDiffToCelsius(perMinute, c.TemperatureUnit) / 60;
            }
            // The set point is checked after the slew rate, so a bad rate is the error reported
            // first. The range used is SetpointLower..SetpointUpper, which are the limits in use.
            if (value < c.SetpointLower || value > c.SetpointUpper)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            return Done(OnUI(() => c.SetAutoControlParam(ControlStatus.Control, value, diff, c.TemperatureUnit, slew)), commandInfo);
        }

        /// <summary>
        /// [SOURce:]TEMPerature:TARGet setpoint,deviation : starts control on the set point.
        /// </summary>
        private static bool SetTargetTemperature(CommandInfo commandInfo)
        {
            // Like SetTargetValue, but always with the configured slew rate.
            double value, diff;
            if (!TryGetDouble(commandInfo, 0, out value) || !TryGetDouble(commandInfo, 1, out diff)) return false;
            Controller c = Controller.Entity;
            if (value < c.SetpointLower || value > c.SetpointUpper)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            return Done(OnUI(() => c.SetAutoControlParam(ControlStatus.Control, value, diff, c.TemperatureUnit, c.CtrlOptions.SlewRateCelsiusPerSeconds)), commandInfo);
        }

        /// <summary>
        /// [SOURce:]TEMPerature:TARGet? : "setpoint,unit".
        /// </summary>
        private static bool GetTargetTemperature(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", Controller.Entity.TargetValueText, Controller.Entity.UnitName));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:STATus? : "status,stabled,arrived".
        /// </summary>
        private static bool GetControllerStatus(CommandInfo commandInfo)
        {
            Controller c = Controller.Entity;
            // Replies "status,stabled,arrived". The status is its numeric byte value.
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", (byte)c.Status, ToText(c.IsStabled), ToText(c.TargetArrived)));
            return true;
        }

        /// <summary>
        /// SENSe:CONTrol:STATus:SEMiAuto setpoint,deviation,slew rate per minute: semi-automatic control.
        /// </summary>
        private static bool SetSemiAutoStatus(CommandInfo commandInfo)
        {
            // All three parameters are required: set point, deviation and slew rate per minute.
            double value, diff, perMinute;
            if (!TryGetDouble(commandInfo, 0, out value) || !TryGetDouble(commandInfo, 1, out diff) || !TryGetDouble(commandInfo, 2, out perMinute)) return false;
            Controller c = Controller.Entity;
            // Semi-auto control is checked against the controller's full range, the NoLimit
            // bounds, not the user's set point limits.
            if (value < c.SetpointLowerNoLimit || value > c.SetpointUpperNoLimit)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            // Unlike SetTargetValue, the slew rate is not checked against the speed limits before
            // it is converted to Celsius per second.
            double slew = TemperatureUnit.ConvertDiffToCelsius(perMinute, c.TemperatureUnit) / 60;
            return Done(OnUI(() => c.SetAutoControlParam(ControlStatus.SemiAutoControl, value, diff, c.TemperatureUnit, slew)), commandInfo);
        }

        /// <summary>
        /// SENSe:CONTrol:STATus:MANual fan,high output,low output,air valve: drives the outputs directly.
        /// </summary>
        private static bool SetManualStatus(CommandInfo commandInfo)
        {
            // The four outputs are read in order fan, high, low, air. They get no range check here
            // and are narrowed to float for the controller.
            double fan, high, low, air;
            if (!TryGetDouble(commandInfo, 0, out fan) || !TryGetDouble(commandInfo, 1, out high)
                || !TryGetDouble(commandInfo, 2, out low) || !TryGetDouble(commandInfo, 3, out air)) return false;
            return Done(OnUI(() => Controller.Entity.SetManualControl((float)fan, (float)high, (float)low, (float)air)), commandInfo);
        }

        /// <summary>
        /// SENSe:CONTrol:SEMiauto0|1 : hides or shows semi-automatic control.
        /// </summary>
        private static bool SetControllerSemiAutoVisible(CommandInfo commandInfo)
        {
            ControlOptions options = new ControlOptions(Controller.Entity.CtrlOptions);
            // The flag comes from the numeric suffix of the header. "SEMiauto1" gives true, while
            // a header with no suffix or any other suffix gives false.
            options.IsSemiAutoControlOpen = commandInfo.Suffixes.Length > 0 && commandInfo.Suffixes[0] == 1;
            return Done(OnUI(() => Controller.Entity.SetControlParams(options)), commandInfo);
        }

        #endregion

        #region Control options

        /// <summary>
        /// [SOURce:]TEMPerature:OPTions? : slew rate per minute, stability tolerance, target tolerance,
        /// dwell minutes, auto control (0|1), control differential °C, set point limits enabled,
        /// lower, upper, fan (0|1), semi-auto open (0|1).
        /// </summary>
        private static bool GetControllerOptions(CommandInfo commandInfo)
        {
            // The eleven fields are written in a fixed order, and SetControllerOptions reads them
            // back in the same order.
            ControlOptions o = Controller.Entity.CtrlOptions;
            Entity.WriteToOutBuffer(string.Join(",", new[]
            {
                ToText(o.SlewRatePerMintue), ToText(o.StabilityTolerance), ToText(o.TargetTolerance),
                ToText(o.StabilizationDwellMinutes), ToText(o.AutoCtrlMode), ToText(o.ControlDifferentialCelsius),
                ToText(o.SetpointLimits.Enabled), ToText(o.SetpointLimits.Lower), ToText(o.SetpointLimits.Upper),
                ToText(o.WindBreakEnabled), ToText(o.IsSemiAutoControlOpen)
            }));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:OPTions : the options in the order OPTions? gives them.
        /// </summary>
        private static bool SetControllerOptions(CommandInfo commandInfo)
        {
            // Ten values are expected, or eleven when parameter 10 is present. The eleventh sets
            // only the semi-auto flag.
            double[] v = new double[GetParam(commandInfo, 10) == null ? 10 : 11];
            for (int i = 0; i < v.Length; i++)
            {
                // Positions 4 and 6 are flags read later as text with GetParam, so they are
                // skipped here and stay 0 in the array.
                if (i == 4 || i == 6) continue;
                if (!TryGetDouble(commandInfo, i, out v[i])) return false;
            }
            Controller c = Controller.Entity;
            // The slew rate, stability and target tolerance must be within the controller's
            // limits, the dwell time must not be negative, and the lower limit must not exceed the
            // upper. The control differential and the fan flag are not checked.
            if (v[0] < c.MinControlSpeed || v[0] > c.MaxControlSpeed
                || v[1] < c.StabilityLowerLimit || v[1] > c.StabilityUpperLimit
                || v[2] < c.TargetToleranceLowerLimit || v[2] > c.TargetToleranceUpperLimit
                || v[3] < 0 || v[7] > v[8])
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            // The copy is edited and handed over whole, so the controller receives all eleven
            // values in one SetControlParams call.
            ControlOptions o = new ControlOptions(c.CtrlOptions);
            o.SlewRatePerMintue = v[0];
            o.StabilityTolerance = v[1];
            o.TargetTolerance = v[2];
            o.StabilizationDwellMinutes = v[3];
            // Auto mode needs the exact text "1", while the limit flag at position 6 is read by
            // ParseBool. The two flags accept different spellings.
            o.AutoCtrlMode = GetParam(commandInfo, 4) == "1";
            o.ControlDifferentialCelsius = v[5];
            o.SetpointLimits.Enabled = ParseBool(GetParam(commandInfo, 6));
            o.SetpointLimits.Lower = v[7];
            o.SetpointLimits.Upper = v[8];
            // Any nonzero number turns the fan on.
            o.WindBreakEnabled = v[9] != 0;
            if (v.Length > 10) o.IsSemiAutoControlOpen = v[10] != 0;
            return Done(OnUI(() => c.SetControlParams(o)), commandInfo);
        }

        /// <summary>
        /// Changes the options through a copy of the current ones.
        /// </summary>
        private static bool ChangeOptions(CommandInfo commandInfo, Action<ControlOptions> change)
        {
            // Shared by the single-option setters. The current options are copied, the callback
            // edits the copy, and the whole set is applied once, so options the command does not
            // mention keep their values.
            ControlOptions o = new ControlOptions(Controller.Entity.CtrlOptions);
            change(o);
            return Done(OnUI(() => Controller.Entity.SetControlParams(o)), commandInfo);
        }

        /// <summary>
        /// Reads a value within lower..upper into value; DataOutOfRange otherwise.
        /// </summary>
        private static bool TryGetInRange(CommandInfo commandInfo, int index, double lower, double upper, out double value)
        {
            // Parse errors are left to TryGetDouble. This method adds only the range check,
            // inclusive at both ends.
            if (!TryGetDouble(commandInfo, index, out value)) return false;
            if (value < lower || value > upper)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:STABility tolerance,dwell minutes.
        /// </summary>
        private static bool SetControllerStabilityTolerance(CommandInfo commandInfo)
        {
            Controller c = Controller.Entity;
            double tolerance, minutes;
            // The dwell time has no upper bound; it only needs to be 0 or more.
            if (!TryGetInRange(commandInfo, 0, c.StabilityLowerLimit, c.StabilityUpperLimit, out tolerance)
                || !TryGetInRange(commandInfo, 1, 0, double.MaxValue, out minutes)) return false;
            return ChangeOptions(commandInfo, o => { o.StabilityTolerance = tolerance; o.StabilizationDwellMinutes = minutes; });
        }

        /// <summary>
        /// [SOURce:]TEMPerature:STABility? : "tolerance,dwell minutes".
        /// </summary>
        private static bool GetStabilityTolerance(CommandInfo commandInfo)
        {
            ControlOptions o = Controller.Entity.CtrlOptions;
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(o.StabilityTolerance), ToText(o.StabilizationDwellMinutes)));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:STABility:LIMit? : "lower,upper".
        /// </summary>
        private static bool GetStabilityToleranceLimit(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(Controller.Entity.StabilityLowerLimit), ToText(Controller.Entity.StabilityUpperLimit)));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:DWELlminutes? : the stabilization dwell time in minutes.
        /// </summary>
        private static bool GetDwellMinutes(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ToText(Controller.Entity.CtrlOptions.StabilizationDwellMinutes));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:DWELlminutes minutes.
        /// </summary>
        private static bool SetDwellMinutes(CommandInfo commandInfo)
        {
            double minutes;
            if (!TryGetInRange(commandInfo, 0, 0, double.MaxValue, out minutes)) return false;
            return ChangeOptions(commandInfo, o => o.StabilizationDwellMinutes = minutes);
        }

        /// <summary>
        /// SYSTem:STABility:TIME minutes.
        /// </summary>
        private static bool SetStabilityTime(CommandInfo commandInfo)
        {
            // Same as DWELlminutes, reached through the SYSTem tree.
            return SetDwellMinutes(commandInfo);
        }

        /// <summary>
        /// SYSTem:STABility:TOLerance tolerance.
        /// </summary>
        private static bool SetStabilityTolerance(CommandInfo commandInfo)
        {
            double tolerance;
            if (!TryGetInRange(commandInfo, 0, Controller.Entity.StabilityLowerLimit, Controller.Entity.StabilityUpperLimit, out tolerance)) return false;
            return ChangeOptions(commandInfo, o => o.StabilityTolerance = tolerance);
        }

        /// <summary>
        /// [SOURce:]TEMPerature:TARTolerance? : "target tolerance,control differential".
        /// </summary>
        private static bool GetTargetTolerance(CommandInfo commandInfo)
        {
            ControlOptions o = Controller.Entity.CtrlOptions;
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(o.TargetTolerance), ToText(o.ControlDifferentialCelsius)));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:TARTolerance target tolerance,control differential.
        /// </summary>
        private static bool SetTargetTolerance(CommandInfo commandInfo)
        {
            Controller c = Controller.Entity;
            double tolerance, diff;
            // The control differential is taken as given, with no range check.
            if (!TryGetInRange(commandInfo, 0, c.TargetToleranceLowerLimit, c.TargetToleranceUpperLimit, out tolerance)
                || !TryGetDouble(commandInfo, 1, out diff)) return false;
            return ChangeOptions(commandInfo, o => { o.TargetTolerance = tolerance; o.ControlDifferentialCelsius = diff; });
        }

        /// <summary>
        /// [SOURce:]TEMPerature:TARTolerance:LIMit? : "lower,upper".
        /// </summary>
        private static bool GetTargetToleranceLimit(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(Controller.Entity.TargetToleranceLowerLimit), ToText(Controller.Entity.TargetToleranceUpperLimit)));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:SLEW rate,0|1 : slew rate per minute in the controller's unit and
        /// whether the maximum rate is used.
        /// </summary>
        private static bool SetControlSlew(CommandInfo commandInfo)
        {
            Controller c = Controller.Entity;
            double rate, max;
            // The rate must be in range even when the maximum flag is set, and is then replaced.
            // For example, "3,1" with a maximum of 10 stores 10.
            if (!TryGetInRange(commandInfo, 0, c.MinControlSpeed, c.MaxControlSpeed, out rate) || !TryGetDouble(commandInfo, 1, out max)) return false;
            if (max != 0) rate = c.MaxControlSpeed;
            return ChangeOptions(commandInfo, o => o.SlewRatePerMintue = rate);
        }

        /// <summary>
        /// [SOURce:]TEMPerature:SLEW? : "rate per minute,unit".
        /// </summary>
        private static bool GetControlSlew(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(Controller.Entity.CtrlOptions.SlewRatePerMintue), Controller.Entity.UnitName));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:PERSlew percent : slew rate as percent of the maximum.
        /// </summary>
        private static bool SetControlSlewPercent(CommandInfo commandInfo)
        {
            double percent;
            if (!TryGetInRange(commandInfo, 0, 0, 100, out percent)) return false;
            // The percentage is converted to a rate and kept at or above the minimum. With a
            // maximum of 10 and a minimum of 1, 5% gives 0.5, which is raised to 1.
            double rate = Math.Max(Controller.Entity.MinControlSpeed, Controller.Entity.MaxControlSpeed * percent / 100);
            return ChangeOptions(commandInfo, o => o.SlewRatePerMintue = rate);
        }

        /// <summary>
        /// [SOURce:]TEMPerature:PERSlew? : slew rate as percent of the maximum.
        /// </summary>
        private static bool GetControlSlewPercent(CommandInfo commandInfo)
        {
            double max = Controller.Entity.MaxControlSpeed;
            // The inverse of PERSlew, rounded to one decimal. A rate of 2.5 with a maximum of 10
            // gives 25. A maximum of 0 gives 0 and avoids the division.
            Entity.WriteToOutBuffer(ToText(max == 0 ? 0 : Math.Round(Controller.Entity.CtrlOptions.SlewRatePerMintue * 100 / max, 1)));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:SLEW:LIMit? : "lower,upper" per minute.
        /// </summary>
        private static bool GetControlSlewLimits(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(Controller.Entity.MinControlSpeed), ToText(Controller.Entity.MaxControlSpeed)));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:SLEW:PERLimit? : "lower,upper" in percent.
        /// </summary>
        private static bool GetControlSlewPercentLimit(CommandInfo commandInfo)
        {
            double max = Controller.Entity.MaxControlSpeed;
            // The lower bound is the minimum rate as a percentage of the maximum, for example 1 of
            // 10 gives 10. The upper bound is always 100.
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(max == 0 ? 0 : Math.Round(Controller.Entity.MinControlSpeed * 100 / max, 1)), 100));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:SETPoints:LIMit? : the set point range in use "lower,upper".
        /// </summary>
        private static bool GetControllerSetpointLimits(CommandInfo commandInfo)
        {
            // This is the range in use, after user limits, which SetTargetValue and
            // SetTargetTemperature check against. CLIMit? below gives the controller's full range.
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(Controller.Entity.SetpointLower), ToText(Controller.Entity.SetpointUpper)));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:CLIMit? : the controller's range "lower,upper".
        /// </summary>
        private static bool GetControllerLimits(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(Controller.Entity.SetpointLowerNoLimit), ToText(Controller.Entity.SetpointUpperNoLimit)));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:SLIMit? : "enabled,lower,upper".
        /// </summary>
        private static bool GetSetpointLimits(CommandInfo commandInfo)
        {
            SetpointLimits l = Controller.Entity.SetpointLimits;
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", ToText(l.Enabled), ToText(l.Lower), ToText(l.Upper)));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:SLIMit enabled,lower,upper (within the controller's range).
        /// </summary>
        private static bool SetSetpointLimits(CommandInfo commandInfo)
        {
            Controller c = Controller.Entity;
            double lower, upper;
            // Lower is checked against the full range, and upper against lower..maximum, so a
            // stored pair always has lower ≤ upper. The numbers are checked before the enabled
            // flag in parameter 0 is read.
            if (!TryGetInRange(commandInfo, 1, c.SetpointLowerNoLimit, c.SetpointUpperNoLimit, out lower)
                || !TryGetInRange(commandInfo, 2, lower, c.SetpointUpperNoLimit, out upper)) return false;
            bool enabled = ParseBool(GetParam(commandInfo, 0));
            return ChangeOptions(commandInfo, o =>
            {
                o.SetpointLimits.Enabled = enabled;
                o.SetpointLimits.Lower = lower;
                o.SetpointLimits.Upper = upper;
            });
        }

        /// <summary>
        /// [SOURce:]TEMPerature:CONFig? : the control reference (0 internal, 1 external, 2 difference).
        /// </summary>
        private static bool GetControllerMeasureConfig(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(((int)Controller.Entity.TempReference).ToString());
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:CONFig 0|1|2 : the control reference.
        /// </summary>
        private static bool SetControllerMeasureConfig(CommandInfo commandInfo)
        {
            // The argument is parsed with int.Parse and cast to TemperatureReference, following
            // the mapping in the summary.
            TemperatureReference reference = (TemperatureReference)int.Parse(GetParam(commandInfo, 0));
            // The external reference can be chosen only while the external reference channel is
            // online.
            if (reference == TemperatureReference.External && !ExternalReferenceChannel.Entity.IsOnline)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            return Done(OnUI(() => Controller.Entity.SetControlTemperatureReference(reference)), commandInfo);
        }

        /// <summary>
        /// [SOURce:]TEMPerature:CONParams? : the underlying control parameters (damping ratio, time
        /// constant, Kp, Ti, Td, Tf).
        /// </summary>
        private static bool GetUnderlyingParams(CommandInfo commandInfo)
        {
            float d, t, kp, ti, td, tf;
            // The parameters are read from the board. If reading fails, nothing is written and the
            // error is ExecutionFailed.
            if (!Controller.Commands.GetControlUnderlyingParams(out d, out t, out kp, out ti, out td, out tf))
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(string.Join(",", new[] { ToText(d), ToText(t), ToText(kp), ToText(ti), ToText(td), ToText(tf) }));
            return true;
        }

        /// <summary>
        /// [SOURce:]TEMPerature:CONParams : the underlying control parameters; the board takes the
        /// first six (damping ratio, time constant, Kp, Ti, Td, Tf).
        /// </summary>
        private static bool SetUnderlyingParams(CommandInfo commandInfo)
        {
            // Exactly six numbers are read, in the order the summary gives, and each is narrowed
            // to float.
            double[] v = new double[6];
            for (int i = 0; i < v.Length; i++)
            {
                if (!TryGetDouble(commandInfo, i, out v[i])) return false;
            }
            return Done(Controller.Commands.SetControlUnderlyingParams((float)v[0], (float)v[1], (float)v[2], (float)v[3], (float)v[4], (float)v[5]), commandInfo);
        }

        #endregion

        #region Controller calibration

        /// <summary>
        /// CALibration:CONTroller:DATA:INDication? role,password : the indication calibration data.
        /// </summary>
        private static bool GetControllerIndicationCalData(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role)) return false;
            ControllerCalibrationData data;
            // A failed read and a successful read that gives no data both count as an error.
            if (!Controller.Commands.GetSelfCalibrationFinally(out data, role) || data == null)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(GetControllerCalString(data));
            return true;
        }

        /// <summary>
        /// CALibration:CONTroller:DATA:INDication:INCRement role,password,unit,count,"points","actuals",y,m,d.
        /// </summary>
        private static bool SetControllerIndicationCalDataIncrement(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role)) return false;
            // GetControllerCalData expects role and password in parameters 0 and 1, which
            // CheckRole has already used.
            ControllerCalibrationData data = GetControllerCalData(commandInfo);
            if (data == null) return false;
            // This overwrites the manufacturer type that GetControllerCalData sets, so a user's
            // increment is tagged as user data.
            data.Type = role == CalibrationRole.Manufactor ? SDCConstant.ManufacturerCalibrationElement : SDCConstant.UserCalibrationElement;
            if (!Controller.Commands.SetSelfCalibrationIncrement(data))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// CALibration:CONTroller:DATA:INDication:ABSolute role,password,unit,count,"points","actuals",y,m,d.
        /// </summary>
        private static bool SetControllerIndicationCalDataAbsolute(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role)) return false;
            ControllerCalibrationData data = GetControllerCalData(commandInfo);
            if (data == null) return false;
            data.Type = role == CalibrationRole.Manufactor ? SDCConstant.ManufacturerCalibrationElement : SDCConstant.UserCalibrationElement;
            if (!Controller.Commands.SetSelfCalibrationAbsolute(data, role))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// CALibration:CONTroller:DATA:FACTorsecondorder:INDication:ABSolute password,unit,count,"points","actuals",y,m,d:
        /// the factory's indication data; the password is the factory admin password.
        /// </summary>
        private static bool SetControllerIndicationSecondOrderCalDataAbsolute(CommandInfo commandInfo)
        {
            // This command has no role argument: the password sits in parameter 0, and the
            // calibration data starts at parameter 1.
            ParameterInfo[] given = commandInfo.ParamInfo;
            if (!GetParam(commandInfo, 0).Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase))
            {
                AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                return false;
            }
            // A "Manufactor" role parameter is put in front so that GetControllerCalData's fixed
            // indices line up. For example, password,7500,2,... becomes
            // Manufactor,password,7500,2,..., with the unit at index 2.
            ParameterInfo[] shifted = new ParameterInfo[given.Length + 1];
            shifted[0] = new ParameterInfo(ParameterType.CHARACTER_PROGRAM_DATA, "Manufactor");
            Array.Copy(given, 0, shifted, 1, given.Length);
            CommandInfo info = new CommandInfo(commandInfo.Command, shifted);
            // The manufacturer type set by GetControllerCalData is kept as it is.
            ControllerCalibrationData data = GetControllerCalData(info);
            if (data == null) return false;
            if (!Controller.Commands.SetSelfCalibrationAbsolute(data, CalibrationRole.Manufactor))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// CALibration:CONTroller:DATA:FIELd? role,password : the axial (field) calibration data.
        /// </summary>
        private static bool GetControllerTempFieldCalibrationData(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role)) return false;
            ControllerCalibrationData data;
            if (!Controller.Entity.GetAxialTempCorrection(out data, role) || data == null)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            // The layout follows the runtime type of the data returned. Data that is neither field
            // type is written as an empty reply.
            Entity.WriteToOutBuffer(GetTempFieldCalString(data));
            return true;
        }

        /// <summary>
        /// CALibration:CONTroller:DATA:FIELd:INCRement role,password,unit,env,count,"points","increments",y,m,d.
        /// </summary>
        private static bool SetControllerTempFieldCalibrationDataIncrement(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role)) return false;
            try
            {
                // Numbers here are parsed with the invariant culture, so "." is always the decimal
                // separator.
                ushort unitID = ushort.Parse(GetParam(commandInfo, 2), CultureInfo.InvariantCulture);
                float env = float.Parse(GetParam(commandInfo, 3), CultureInfo.InvariantCulture);
                byte count = byte.Parse(GetParam(commandInfo, 4), CultureInfo.InvariantCulture);
                // Both lists must hold at least count entries. ParseFloatList throws otherwise,
                // and the catch turns that into ParameterError.
                float[] points = ParseFloatList(GetParam(commandInfo, 5), count);
                float[] increments = ParseFloatList(GetParam(commandInfo, 6), count);
                // An invalid date, such as day 32, makes the DateTime constructor throw, and it is
                // reported as ParameterError.
                DateTime date = new DateTime(ScpiListener.DecimalRound(double.Parse(GetParam(commandInfo, 7), CultureInfo.InvariantCulture)),
                    ScpiListener.DecimalRound(double.Parse(GetParam(commandInfo, 8), CultureInfo.InvariantCulture)),
                    ScpiListener.DecimalRound(double.Parse(GetParam(commandInfo, 9), CultureInfo.InvariantCulture)));
                // A zero count is rejected only after every other parameter has parsed. It is
                // reported as ParameterError, not ParameterNotAllowed.
                if (count == 0) throw new FormatException();
                TemperatureFieldIncreaseCalData data = new TemperatureFieldIncreaseCalData(unitID, env, points, increments, date);
                if (!Controller.Commands.SetAxialTempCorrectionIncrement(data))
                {
                    AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// "a,b,c" as count floats.
        /// </summary>
        private static float[] ParseFloatList(string text, int count)
        {
            // Entries past count are ignored, and each entry is trimmed. For example, "1, 2,3"
            // with count 2 gives {1, 2}.
            string[] parts = text.Split(',');
            if (parts.Length < count) throw new FormatException();
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            }
            return values;
        }

        #endregion

        #region Controller diagnostics

        /// <summary>
        /// DIAGnostic:CONTroller:RANGe:TRANsfer? : "lower,upper".
        /// </summary>
        private static bool GetControllerRangeTransfer(CommandInfo commandInfo)
        {
            float lrv, urv;
            if (!Controller.Commands.GetControlRangeTransfer(out lrv, out urv))
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(lrv), ToText(urv)));
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:RANGe:TRANsfer enabled,lower,upper : the transfer range (0 disables it).
        /// </summary>
        private static bool SetControllerRangeTransfer(CommandInfo commandInfo)
        {
            double enabled, lrv, urv;
            if (!TryGetDouble(commandInfo, 0, out enabled) || !TryGetDouble(commandInfo, 1, out lrv) || !TryGetDouble(commandInfo, 2, out urv)) return false;
            // 0 turns the transfer range off by setting it back to the inner range, and the lower
            // and upper values given are then ignored. Any other number uses them.
            if (enabled == 0)
            {
                lrv = Controller.Entity.InnerLRV;
                urv = Controller.Entity.InnerURV;
            }
            return Done(Controller.Commands.SetControlRangeTransfer((float)lrv, (float)urv), commandInfo);
        }

        /// <summary>
        /// DIAGnostic:CONTroller:RUNinfo? item : a value of the last live data (0 status,
        /// 1 reference, 2 internal ref., 3 raw, 4 difference, 5 external ref., 6 environment,
        /// 7 pressure, 8 low, 9 middle, 10 high output, 11 fan output, 12 fan speed, 13 air valve,
        /// 14 supply voltage, 15 supply current, 16 PCB temperature); without live data all of them.
        /// </summary>
        private static bool GetControllerRunInfo(CommandInfo commandInfo)
        {
            // The values are read from the last live data snapshot. Without one, the command
            // fails.
            LiveData l = Controller.Entity.Livedata;
            if (l == null)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            // The array order defines the item numbers listed in the summary. Items 14 to 16 come
            // from LiveData's static ControlRelatedData and DiagnosisData, not from the snapshot.
            string[] values = new[]
            {
                ((byte)l.Status).ToString(), ((int)l.MeasureConfig).ToString(), ToText(l.IntRefTemperature), ToText(l.IntRefUserTemperatureRaw),
                ToText(l.DiffTemperature), ToText(l.ExtRefTemperature), ToText(l.EnvironmentTemperature), ToText(l.BarometicPressure),
                ToText(l.LowLevelOutput), ToText(l.MiddleLevelOutput), ToText(l.HighLevelOutput), ToText(l.FanOutput), ToText(l.FanSpeed),
                ToText(l.AirValveOpening), ToText(LiveData.ControlRelatedData.SupplyVoltage), ToText(LiveData.ControlRelatedData.SupplyCurrent),
                ToText(LiveData.DiagnosisData.PCBTemperature)
            };
            double item;
            if (!TryGetDouble(commandInfo, 0, out item)) return false;
            // The item number is truncated, so 3.7 selects item 3. A number below 0 or above 16
            // gives all seventeen values joined by commas.
            int index = (int)item;
            if (index < 0 || index >= values.Length)
            {
                Entity.WriteToOutBuffer(string.Join(",", values));
                return true;
            }
            Entity.WriteToOutBuffer(values[index]);
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:POWer bool : wakes the controller board or lets it sleep.
        /// </summary>
        private static bool SetControllerPowerEnable(CommandInfo commandInfo)
        {
            if (ParseBool(GetParam(commandInfo, 0))) Controller.WakeUp();
            else Controller.Sleep();
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:FRAM? B64|HEX,address,length : a section of the board's FRAM.
        /// </summary>
        private static bool GetFeRAMData(CommandInfo commandInfo)
        {
            double address, length;
            if (!TryGetDouble(commandInfo, 1, out address) || !TryGetDouble(commandInfo, 2, out length)) return false;
            // The address must not be negative, and the length must be 1..65535, which is the
            // range of the ushort it is cast to.
            if (address < 0 || length <= 0 || length > ushort.MaxValue)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            byte[] bytes;
            if (!Controller.Commands.ReadFRAMSection((uint)address, (ushort)length, out bytes) || bytes == null)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            // The text "B64", matched exactly, selects Base64. Anything else gives uppercase hex
            // with no separators. The bytes {0x0A, 0x1B} give "Chs=" or "0A1B".
            Entity.WriteToOutBuffer(GetParam(commandInfo, 0) == "B64" ? Convert.ToBase64String(bytes) : BitConverter.ToString(bytes).Replace("-", string.Empty));
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:FRAM B64|HEX,address,"data" : writes a section of the board's FRAM.
        /// </summary>
        private static bool SetFeRamData(CommandInfo commandInfo)
        {
            double address;
            // The address is cast to uint with no range check here, unlike in the read command.
            if (!TryGetDouble(commandInfo, 1, out address)) return false;
            byte[] bytes;
            try
            {
                // Both decoders throw FormatException on bad text, and this is reported as
                // ParameterError before anything is written.
                bytes = GetParam(commandInfo, 0) == "B64" ? Convert.FromBase64String(GetParam(commandInfo, 2)) : ParseHex(GetParam(commandInfo, 2));
            }
            catch (FormatException)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            return Done(Controller.Commands.WriteFRAMSection((uint)address, bytes), commandInfo);
        }

        /// <summary>
        /// Bytes of a hex text ("0A1B" or "0A 1B").
        /// </summary>
        private static byte[] ParseHex(string text)
        {
            // Spaces and dashes are removed first, so "0A 1B", "0A-1B" and "0A1B" all give {0x0A,
            // 0x1B}. An odd number of hex digits is rejected.
            text = text.Replace(" ", string.Empty).Replace("-", string.Empty);
            if (text.Length % 2 != 0) throw new FormatException();
            byte[] bytes = new byte[text.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each pair of characters is parsed as one hex byte. A character that is not hex
                // throws FormatException.
                bytes[i] = byte.Parse(text.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return bytes;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:IDN? : the serial number of the board's internal sensor.
        /// </summary>
        private static bool GetControllerSN(CommandInfo commandInfo)
        {
            string sn = string.Empty;
            if (!Controller.Commands.GetPtSensorSN(ref sn))
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(sn);
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:IDN "sn".
        /// </summary>
        private static bool SetControllerSN(CommandInfo commandInfo)
        {
            // The text is passed to the board as given, and the result is reported through Done.
            return Done(Controller.Commands.SetPtSensorSN(GetParam(commandInfo, 0)), commandInfo);
        }

        /// <summary>
        /// DIAGnostic:CONTroller:TAG? : the tag of the board (its serial number as the host keeps it).
        /// </summary>
        private static bool GetControllerTag(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(Controller.Entity.SN);
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:TAG "tag".
        /// </summary>
        private static bool SetControllerTag(CommandInfo commandInfo)
        {
            // This sets only the host's copy. Nothing is sent to the board.
            Controller.Entity.SN = GetParam(commandInfo, 0);
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:ROOMtemp? : the environment temperature of the last live data.
        /// </summary>
        private static bool GetRoomTemp(CommandInfo commandInfo)
        {
            LiveData l = Controller.Entity.Livedata;
            // Without live data the reply is NaN, as formatted by ToText, and no error is queued.
            Entity.WriteToOutBuffer(ToText(l == null ? float.NaN : l.EnvironmentTemperature));
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:COMParisonres? password : the comparison RTD parameter.
        /// </summary>
        private static bool GetComparisonRTD(CommandInfo commandInfo)
        {
            // The factory admin password must be in parameter 0.
            if (!CheckFactoryPassword(commandInfo, 0)) return false;
            float value;
            if (!Controller.Commands.GetComparisonRTDData(out value))
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(ToText(value));
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:COMParisonres password,value.
        /// </summary>
        private static bool SetComparisonRTD(CommandInfo commandInfo)
        {
            double value;
            // The password is checked before the value is parsed, so a wrong password is the error
            // reported when both are bad.
            if (!CheckFactoryPassword(commandInfo, 0) || !TryGetDouble(commandInfo, 1, out value)) return false;
            return Done(Controller.Commands.SetComparisonRTDData((float)value), commandInfo);
        }

        /// <summary>
        /// True when the parameter is the factory admin password; PasswordError otherwise.
        /// </summary>
        private static bool CheckFactoryPassword(CommandInfo commandInfo, int index)
        {
            string password = GetParam(commandInfo, index);
            // A missing parameter gives null and fails. Otherwise the comparison ignores case.
            if (password != null && password.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase)) return true;
            AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
            return false;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:SOFTcutdown bool : on, the block stops heating (measure only).
        /// </summary>
        private static bool SetSoftCutDownEnable(CommandInfo commandInfo)
        {
            // False does nothing and still succeeds. True stops the source through OnUI.
            if (!ParseBool(GetParam(commandInfo, 0))) return true;
            return Done(OnUI(() => Controller.Entity.StopSource()), commandInfo);
        }

        /// <summary>
        /// DIAGnostic:CONTroller:LOADer? : "exists,version" of the board's boot loader.
        /// </summary>
        private static bool CheckControllerLoader(CommandInfo commandInfo)
        {
            iVersion version;
            bool exists;
            if (!Controller.Commands.GetBoardLoaderVersion(out version, out exists))
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            // The version text is sent only when the loader exists and a version was read.
            // Otherwise the second field is empty, as in "<false>,".
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(exists), exists && version != null ? version.ToString() : string.Empty));
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:TOPext? : whether the top external reference channel is fitted.
        /// </summary>
        private static bool GetTopExtControlEnable(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ToText(DRADETOHost.TopExtEnable));
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:TOPext bool.
        /// </summary>
        private static bool SetTopExtControlEnable(CommandInfo commandInfo)
        {
            // bool.ToString writes "True" or "False" into the host field named TopExtEnable.
            WriteHostField("TopExtEnable", ParseBool(GetParam(commandInfo, 0)).ToString());
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:COMMand "hex telegram" : sends a raw telegram to the controller
        /// board and replies with the answer in hex.
        /// </summary>
        private static bool SendControllerCommand(CommandInfo commandInfo)
        {
            // The same raw-telegram path is used here, aimed at the controller board's
            // communication client.
            return SendRawCommand(Controller.CommClient, commandInfo);
        }

        #endregion
    }
}
