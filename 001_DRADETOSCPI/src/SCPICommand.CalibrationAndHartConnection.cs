/*
 * Handles the SCPI commands for temperature-field calibration, stored calibration records, the
 * phased field calibration run, 13-point controller calibration data, and HART device search and
 * connection. Each handler reads its arguments from commandInfo.ParamInfo by fixed index. Quoted
 * list arguments have their first and last characters stripped and are then split on commas.
 * Replies are written with ScpiListener.Entity.WriteToOutBuffer; on failure a handler queues an
 * error through AddMessageToErrorQueue and returns false. The handlers share static state:
 * Controller.Entity, TempCalibrationDataMgr, TempFieldCalibartionMgr and hartChannel. A HART
 * search must have found devices before QueryHartDevices or SetHartToConnectDevice has anything to
 * report or connect to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;

using SelreFen.Protocols.SCPI;

using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Core.Module;
using DRADETO.Core.ControllerCalibration;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.UI.Setup.Service.ControllerCal;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.FieldBus.HART.Device;

using HART = DRADETO.FieldBus.HART;
using DD = DRADETO.FieldBus.HARTDD;
using DRADETO.FieldBus.HARTDD.Parser;
using DRADETO.Documenting;

using SelreFen.Application.Core;
using SelreFen.Comm;
using DRADETO.Wlan;

using SelreFen.Conversion;

using DRADETO.Apps.AppBase;
using DRADETO.CloudClient;
using DRADETO.Marketing.Authoriaztion;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        #region HelpFunction

        /// <summary>
        /// SetDATA:CONTROLLER:CAL:TEMP:FIELD 7500,25,0.4,3,ZeroToN4,"-15,5,65","-15.2,4.8,64.8","-15.6,4.5,64.5",2012,1,1
        /// SetDATA:CONTROLLER:CAL:TEMP:FIELD 7500,30,0.404,9,ZeroToN4,"-19,-15.5,-15,0,30,40,60,65,70.5","-19.8,-15.9,-15.1,0.2,30.2,40.3,60.2,64.8,69.9","-20.6,-16.1,-15.3,0.1,29.9,40.4,60.3,65.0,70.3",2012,1,2
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool SetControllerTempFieldCalibrationDataAbsulote(CommandInfo commandInfo)
        {
            #region Parse the input param

            // Parameters 0 and 1 hold the role and the password, which CheckRole reads later, so
            // the calibration data starts at index 2. In the summary's first example, 7500 is the
            // unit, 25 is env and 0.4 is opt.
            ushort unitID = ushort.Parse(commandInfo.ParamInfo[2].Value);//Should be 7500

            float env = float.Parse(commandInfo.ParamInfo[3].Value); //Enviroment Temperature

            float opt = float.Parse(commandInfo.ParamInfo[4].Value); //Opt_height

            // Parsed as a byte, so the point count lies in 0..255 and sets the length of all four
            // arrays below.
            byte calCount = byte.Parse(commandInfo.ParamInfo[5].Value);

            // Zero points are rejected before any array is built or any list is parsed.
            if (calCount == 0)
            {
                AddMessageToErrorQueue(CommandError.ParameterNotAllowed, commandInfo);
                return false;
            }

            // The arrays are sized by calCount, not by how many entries a list holds. Entries past
            // calCount are ignored, and a list shorter than calCount makes the indexing in the
            // loop throw.
            float[] calPoints = new float[calCount];

            // Dropping the first and last characters removes the surrounding quotes. In the
            // summary's first example, the quoted text -15,5,65 becomes three strings, which parse
            // to {-15, 5, 65}.
            string points = commandInfo.ParamInfo[6].Value.Substring(1, commandInfo.ParamInfo[6].Value.Length - 2);
            string[] pointsStr = points.Split(',');
            for (int i = 0; i < calPoints.Length; i++)
            {
                calPoints[i] = float.Parse(pointsStr[i]);
            }

            // Parameter 7 is the khs list, in the same quoted format as the points.
            float[] khs = new float[calCount];
            string khss = commandInfo.ParamInfo[7].Value.Substring(1, commandInfo.ParamInfo[7].Value.Length - 2);
            string[] khsstr = khss.Split(',');
            for (int i = 0; i < khs.Length; i++)
            {
                khs[i] = float.Parse(khsstr[i]);
            }

            // Parameter 8 is the kls list.
            float[] kls = new float[calCount];
            string klss = commandInfo.ParamInfo[8].Value.Substring(1, commandInfo.ParamInfo[8].Value.Length - 2);
            string[] klsstr = klss.Split(',');
            for (int i = 0; i < kls.Length; i++)
            {
                kls[i] = float.Parse(klsstr[i]);
            }

            // Parameter 9 holds the actual values, which are the last list in the command.
            float[] actuals = new float[calCount];
            string acts = commandInfo.ParamInfo[9].Value.Substring(1, commandInfo.ParamInfo[9].Value.Length - 2);
            string[] actsstr = acts.Split(',');
            for (int i = 0; i < actuals.Length; i++)
            {
                actuals[i] = float.Parse(actsstr[i]);
            }

            // Year, month and day arrive as numbers and are turned into ints by
            // ScpiListener.DecimalRound before the date text is built.
            int year = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[10].Value));
            int month = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[11].Value));
            int day = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[12].Value));

            // The date part comes from the command and the time of day from the clock at the
            // moment of the call. For 2012,1,1 the text is "2012-1-1 " followed by the current
            // long time string, and it is parsed with the current culture.
            string timestr = string.Format("{0}-{1}-{2} {3}", year, month, day, System.DateTime.Now.ToLongTimeString());
            DateTime date1 = new DateTime();
            // A date that cannot be parsed, such as month 13, throws here and is reported as
            // DataOutOfRange instead of escaping the handler.
            try { date1 = DateTime.Parse(timestr); }
            catch { AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo); return false; }

            // The constructor takes its arguments in this order: unit, opt, env, points, actuals,
            // khs, kls, date. The order differs from the order of the command's parameters.
            TemperatureFieldCalibrationData newCalibrationData = new TemperatureFieldCalibrationData(unitID, opt, env, calPoints, actuals, khs, kls, date1);
            #endregion			

            // The role and password are checked only after all data has parsed, so malformed data
            // is reported before a wrong password.
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role))
            {
                return false;
            }

            // The calibration element type follows the verified role: a manufacturer element for
            // Manufactor, a user element otherwise.
            newCalibrationData.Type = role == CalibrationRole.Manufactor ? SDCConstant.ManufacturerCalibrationElement : SDCConstant.UserCalibrationElement;

            // Only when the controller accepts the data does the factory record below get updated.
            if (!Controller.Entity.SetAxialTempCorrectionAbsolute(newCalibrationData, role))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;

            }
            else
            {
            //如果是厂家校准
            if (!(role == CalibrationRole.User))
            { 
                // For the Manufactor role, the same data is also stored as the factory record in
                // TempCalibrationDataMgr. Any exception here is swallowed, so the command still
                // returns true when this bookkeeping fails.
                try
                {
                    //使用覆盖参数
                    ControllerCalibrationSetting.UsedCalibrationRowid = 0;

                    //用户校准
                    ControllerCalibrationSetting.UserCalibrated = false;

                    // The record carries the factory Guid, empty text fields and empty byte
                    // arrays, dated today. Its field and indication data are filled in just below.
                    CalibrationDataInfo tempDataInfo = new CalibrationDataInfo(CalibrationDataInfo.FactoryGuid, DataType.TempFieldCal, string.Empty,
                        string.Empty, string.Empty, new byte[0], new byte[0], new byte[0], DateTimeEx.Now.Date);

                    tempDataInfo.TempFieldData = newCalibrationData.Datagram;
                    ControllerCalibrationData calInfo = null;
                    // The return value is ignored, so calInfo stays null when the manufacturer
                    // indication data cannot be read. The next lines allow for that.
                    Controller.Commands.GetSelfCalibrationFinally(out calInfo, CalibrationRole.Manufactor);

                    // The default indication data maps the inner range onto itself, in Celsius.
                    // For example, InnerLRV -30 and InnerURV 155 give the points {-30, 155} and
                    // the same actuals, which is an identity calibration.
                    float[] innerVals = new float[] { Controller.Entity.InnerLRV, Controller.Entity.InnerURV };
                    ControllerCalibrationData indicationData = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, innerVals, innerVals, DateTimeEx.Now.Date);
                    // The displayed data falls back to the identity data when there is no
                    // manufacturer indication calibration or it has zero points. IndicationData
                    // itself always holds the identity data.
                    tempDataInfo.IndicationShowData = (calInfo == null || calInfo.CalPointCount == 0) ? indicationData.Datagram : calInfo.Datagram;
                    tempDataInfo.IndicationData = indicationData.Datagram;
                    // The factory record is overwritten in place, keyed by
                    // CalibrationDataInfo.FactoryGuid.
                    TempCalibrationDataMgr.UpdateOtherCalDataInfo(tempDataInfo, CalibrationDataInfo.FactoryGuid);
                }
                catch { }
            }

            return true;
            }
        }

        /// <summary>
        /// 获取校准记录的个数
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool GetPeriodCount(CommandInfo commandInfo)
        {
            // Replies with the bare number of stored calibration records, for example "3".
            int count = TempCalibrationDataMgr.GetTotalCount();
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", count));
            return true;
        }

        /// <summary>
        /// 读取记录的校准头,id;name;caldate;operator;note 每条头之间以 ; 分隔
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool GetPeriodHeaders(CommandInfo commandInfo)
        {
            //读取所有校准头信息
            List<CalibrationHeader> headerList = TempCalibrationDataMgr.GetCalibrationDataHeaders();

            List<string> headerStrList = new List<string>();
            // Each header becomes "id,name,date,operator,note,type". The date uses the current
            // culture's short date format and the type is the numeric value of DataType. Text
            // fields are written as they are.
            foreach (CalibrationHeader header in headerList)
            {
                string headerStr = string.Format("{0},{1},{2},{3},{4},{5}",
                    header.Id, header.Name, header.CalibrateDate.ToShortDateString(), header.Operator, header.Note, (byte)header.DataType);
                headerStrList.Add(headerStr);
            }

            StringBuilder sb = new StringBuilder();

            // Every header is followed by ';', so the reply ends with a semicolon. No records give
            // an empty reply.
            foreach (string str in headerStrList)
            {
                sb.Append(string.Format("{0};", str));
            }

            ScpiListener.Entity.WriteToOutBuffer(sb.ToString());
            return true;
        }
        /// <summary>
        /// Reads one stored calibration record, chosen by the Guid in parameter 0, and replies
        /// "&lt;indication data&gt;;&lt;field data&gt;". Each part is formatted by the same helpers
        /// that GetCurrentTempFieldCalData uses.
        /// </summary>
        private static bool GetPeriodCalInfo(CommandInfo commandInfo)
        {
            Guid id = Guid.Empty;
            // Text that is not a valid Guid makes the constructor throw, and this is reported as
            // ParameterError.
            try { id = new Guid(commandInfo.ParamInfo[0].Value); }
            catch { AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo); return false; }

            CalibrationDataInfo info = TempCalibrationDataMgr.GetCalDataInfo(id);

            // The record's two byte blocks are parsed separately: IndicationData as plain
            // controller data and TempFieldData as field calibration data.
            ControllerCalibrationData calInfo = ControllerCalibrationData.Parse(info.IndicationData);
            TemperatureFieldCalibrationData calFieldInfo = TemperatureFieldCalibrationData.Parse(info.TempFieldData);

            string str1 = GetControllerCalString(calInfo);
            // GetTempFieldCalString picks its layout from the runtime type of the data it is
            // given.
            string str2 = GetTempFieldCalString(calFieldInfo);

            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0};{1}", str1, str2));
            return true;
        }

        /// <summary>
        /// 恢复校准参数SetDATA:CONTROLLER:CAL:TEMP:FIELD:RESTORE 2
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool TempFieldCalibrationDataRestore(CommandInfo commandInfo)
        {
            // The single argument is a byte cast to ControllerCalibrationItem. The restore result
            // is returned directly, and no error is queued when it fails.
            byte t = byte.Parse(commandInfo.ParamInfo[0].Value);
            return Controller.Commands.RestoreControllerCalibrationInfo((ControllerCalibrationItem)t);
        }

        /// <summary>
        /// 开始指定阶段的校准  SetDATA:CONTROLLER:CAL:TEMP:FIELD:PHASE P1
        /// </summary>
        /// <param name="calPhase"></param>
        /// <returns></returns>
        private static bool SetTempFieldCalPhaseStart(CommandInfo commandInfo)
        {
            // P1 and P2 are matched without regard to case and start phases 1 and 2. Any other
            // text is a ParameterError, and a phase that refuses to start is an ExecutionFailed.
            if (commandInfo.ParamInfo[0].Value.Equals("P1", StringComparison.OrdinalIgnoreCase))
            {
                if (TempFieldCalibartionMgr.PhaseStart(1))
                    return true;
                else
                {
                    AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                    return false;
                }
            }
            else if (commandInfo.ParamInfo[0].Value.Equals("P2", StringComparison.OrdinalIgnoreCase))
            {
                if (TempFieldCalibartionMgr.PhaseStart(2))
                    return true;
                else
                {
                    AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                    return false;
                }
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// 查询校准的状态     QUERY:DATA:CONTROLLER:CAL:TEMP:FIELD?
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryTempFieldStageInfo(CommandInfo commandInfo)
        {
            // Replies "phase,status,index,setpoint". Phase and status are sent as their numeric
            // byte values.
            string data = string.Format("{0},{1},{2},{3}", (byte)TempFieldCalibartionMgr.Phase,
                    (byte)TempFieldCalibartionMgr.Status, TempFieldCalibartionMgr.CalIndex, TempFieldCalibartionMgr.CurrentSetpoint);
            ScpiListener.Entity.WriteToOutBuffer(data);
            return true;
        }

        /// <summary>
        /// 查询第一阶段数据点    QUERY:DATA:CONTROLLER:CAL:TEMP:FIELD:PH1?
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryTempFieldPh1CaledData(CommandInfo commandInfo)
        {
            float[] actuals, hs, ls, verts;
            // All four arrays are walked with the length of actuals, so the three other arrays
            // must be at least that long.
            if (TempFieldCalibartionMgr.GetPhaseOneCaledData(out actuals, out hs, out ls, out verts))
            {
                StringBuilder ss1 = new StringBuilder();
                StringBuilder ss2 = new StringBuilder();
                StringBuilder ss3 = new StringBuilder();
                StringBuilder ss4 = new StringBuilder();
                int len = actuals.Length;

                // Each value is followed by a comma, and the trailing comma of every list is
                // removed afterwards when there was at least one value.
                for (int i = 0; i < len; i++)
                {
                    ss1.Append(string.Format("{0},", actuals[i].ToString()));
                    ss2.Append(string.Format("{0},", hs[i].ToString()));
                    ss3.Append(string.Format("{0},", ls[i].ToString()));
                    ss4.Append(string.Format("{0},", verts[i].ToString()));
                }
                if (len > 0)
                {
                    ss1.Remove(ss1.Length - 1, 1);
                    ss2.Remove(ss2.Length - 1, 1);
                    ss3.Remove(ss3.Length - 1, 1);
                    ss4.Remove(ss4.Length - 1, 1);
                }

                // The reply is flat: the count and then the four lists one after another. For
                // actuals {25,50}, hs {1,2}, ls {3,4} and verts {5,6} it is "2,25,50,1,2,3,4,5,6".
                // With no points it is "0,,,,".
                string data = string.Format("{0},{1},{2},{3},{4}", len, ss1.ToString(), ss2.ToString(),
                    ss3.ToString(), ss4.ToString());
                ScpiListener.Entity.WriteToOutBuffer(data);
                return true;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Replies with the results of the field calibration now in progress, as "&lt;indication
        /// data&gt;;&lt;field data&gt;", in the same layout as the stored records.
        /// </summary>
        private static bool GetCurrentTempFieldCalData(CommandInfo commandInfo)
        {
            ControllerCalibrationData calInfo = null;
            TemperatureFieldCalibrationData calFieldInfo = null;

            if (TempFieldCalibartionMgr.GetCaledData(out calInfo, out calFieldInfo))
            {
                string str1 = GetControllerCalString(calInfo);
                string str2 = GetTempFieldCalString(calFieldInfo);
                ScpiListener.Entity.WriteToOutBuffer(string.Format("{0};{1}", str1, str2));
                return true;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Replies with the data shown during field calibration as "count,unit id" followed by
        /// twelve quoted lists in fixed order. The count is taken from SetPoints alone.
        /// </summary>
        private static bool GetTempFieldShowData(CommandInfo commandInfo)
        {
            // A fresh instance is passed by reference, so GetShowData can fill it or replace it.
            TemperatureFieldDataSave datainfo = new TemperatureFieldDataSave();
            if (TempFieldCalibartionMgr.GetShowData(ref datainfo))
            {
                int count = datainfo.SetPoints.Length;
                // The unit id is the controller's current temperature unit, not one stored with
                // the data.
                int unitID = Controller.Entity.TemperatureUnit.Id;

                // The order of these lists is the order of the reply. A client must read them in
                // this sequence: set points, set differences, external ref, move, internal ref,
                // difference, air, high out, low out, Of, U, I.
                List<string> decs = new List<string>();
                decs.Add(GetListQuoteStr(datainfo.SetPoints));
                decs.Add(GetListQuoteStr(datainfo.SetDiffPoints));
                decs.Add(GetListQuoteStr(datainfo.ExtRefValues));
                decs.Add(GetListQuoteStr(datainfo.MoveValues));
                decs.Add(GetListQuoteStr(datainfo.IntRefValues));
                decs.Add(GetListQuoteStr(datainfo.DiffTempValues));
                decs.Add(GetListQuoteStr(datainfo.TairTempValues));
                decs.Add(GetListQuoteStr(datainfo.OutHValues));
                decs.Add(GetListQuoteStr(datainfo.OutLValues));
                decs.Add(GetListQuoteStr(datainfo.OfValues));
                decs.Add(GetListQuoteStr(datainfo.UValues));
                decs.Add(GetListQuoteStr(datainfo.IValues));

                StringBuilder ss2 = new StringBuilder();
                ss2.Append(count.ToString());
                ss2.Append(',');
                ss2.Append(unitID.ToString());
                ss2.Append(',');
                foreach (string str in decs)
                {
                    ss2.Append(str);
                    ss2.Append(',');
                }
                // The list always has twelve entries, so there is always a trailing comma to
                // remove.
                ss2.Remove(ss2.Length - 1, 1);

                ScpiListener.Entity.WriteToOutBuffer(ss2.ToString());
                return true;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Wraps the values in quotes, separated by commas. For example {1.5, 2} gives "1.5,2" in
        /// quotes. A null or empty array gives just the two quote characters.
        /// </summary>
        private static string GetListQuoteStr(float[] datas)
        {
            StringBuilder ss = new StringBuilder();
            ss.Append('"');
            if (datas != null && datas.Length > 0)
            {
                foreach (float data in datas)
                {
                    ss.Append(data.ToString());
                    ss.Append(',');
                }
                ss.Remove(ss.Length - 1, 1);
            }
            ss.Append('"');
            return ss.ToString();
        }

        private static bool SaveTempFieldCalData(CommandInfo commandInfo)
        {
            // Phase -1 passed to PhaseStart is what saves the collected data. A failure returns
            // false without queuing an error.
            return TempFieldCalibartionMgr.PhaseStart(-1);
        }

        /// <summary>
        /// 修改默认校准点设置点
        /// SetTempFieldFacCalSetpoints "25,500","2,5"
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool ResetTempFieldFacCalSetpoints(CommandInfo commandInfo)
        {
            // Every failure in this block, whether a missing parameter, a bad number or a value
            // out of range, is turned by the catch into one ParameterError.
            try
            {
                string setpointsStr = commandInfo.ParamInfo[0].Value;
                // Both arguments are quoted lists, and the first and last characters are dropped
                // before splitting.
                setpointsStr = setpointsStr.Substring(1, setpointsStr.Length - 2);

                string calIndexStr = commandInfo.ParamInfo[1].Value;
                calIndexStr = calIndexStr.Substring(1, calIndexStr.Length - 2);

                string[] temps = setpointsStr.Split(',');
                string[] nums = calIndexStr.Split(',');

                float[] setpoints = new float[temps.Length];
                int[] indexes = new int[nums.Length];

                for (int i = 0; i < temps.Length; i++)
                {
                    float t = float.Parse(temps[i]);
                    // Each set point must lie within InnerLRV..InnerURV, ends included. One value
                    // outside the range rejects the whole command.
                    if (t >= Controller.Entity.InnerLRV && t <= Controller.Entity.InnerURV)
                        setpoints[i] = t;
                    else
                        throw new Exception();
                }

                // The second list holds positions into the set point list, each from 0 to the
                // number of set points minus one. For example, "25,500","0,1" is accepted when
                // both temperatures are in range.
                for (int i = 0; i < nums.Length; i++)
                {
                    int calIndex = int.Parse(nums[i]);
                    if (calIndex >= 0 && calIndex < temps.Length)
                        indexes[i] = calIndex;
                    else
                        throw new Exception();
                }
                // Nothing is passed to the controller until every value has been checked.
                Controller.Entity.ResetTempFieldCalSetpoints(setpoints, indexes);
                return true;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }

        }
        #endregion

        /// <summary>
        /// Formats calibration data by its runtime type. Every value is followed by a comma, so the
        /// lists join directly in the format string. For example, unit 7500, opt 0.4, env 25,
        /// points {-15,65}, actuals {-15.2,64.8}, khs {a,b}, kls {c,d} and date 2012-1-1 give
        /// "7500,0.4,25,2,-15,65,-15.2,64.8,a,b,c,d,2012,1,1".
        /// </summary>
        private static string GetTempFieldCalString(ControllerCalibrationData calData)
        {
            StringBuilder ss = new StringBuilder();
            for (int i = 0; i < calData.CalPoints.Length; i++)
            {
                ss.Append(calData.CalPoints[i].ToString() + ",");
            }

            // Field data is written as unit, opt height, env, count, points, actuals, khs, kls and
            // date. The actuals come before khs and kls here, while in the set command they come
            // after them.
            if (calData is TemperatureFieldCalibrationData)
            {
                StringBuilder ss1 = new StringBuilder();
                for (int i = 0; i < calData.Actuals.Length; i++)
                {
                    ss1.Append(calData.Actuals[i].ToString() + ",");
                }
                TemperatureFieldCalibrationData tempData = calData as TemperatureFieldCalibrationData;
                StringBuilder ss2 = new StringBuilder();
                for (int i = 0; i < tempData.Khs.Length; i++)
                {
                    ss2.Append(tempData.Khs[i].ToString() + ",");
                }
                StringBuilder ss3 = new StringBuilder();
                for (int i = 0; i < tempData.Kls.Length; i++)
                {
                    ss3.Append(tempData.Kls[i].ToString() + ",");
                }

                string str = string.Format("{0},{1},{2},{3},{4}{5}{6}{7}{8},{9},{10}",
                    calData.UnitID, tempData.Opt_height, tempData.EnvironmentTemperature,
                    calData.CalPointCount, ss.ToString(), ss1.ToString(), ss2.ToString(),
                    ss3.ToString(), calData.Date.Year, calData.Date.Month, calData.Date.Day);
                return str;
            }
            else if (calData is TemperatureField_UHCalibrationData)
            {
                TemperatureField_UHCalibrationData tempFieldData = calData as TemperatureField_UHCalibrationData;

                StringBuilder ss1 = new StringBuilder();
                for (int i = 0; i < tempFieldData.VOL.Length; i++)
                {
                    ss1.Append(tempFieldData.VOL[i].ToString() + ",");
                }
                StringBuilder ss2 = new StringBuilder();
                for (int i = 0; i < tempFieldData.VOM.Length; i++)
                {
                    ss2.Append(tempFieldData.VOM[i].ToString() + ",");
                }
                StringBuilder ss3 = new StringBuilder();
                for (int i = 0; i < tempFieldData.VOH.Length; i++)
                {
                    ss3.Append(tempFieldData.VOH[i].ToString() + ",");
                }
                string str = string.Format("{0},{1},{2},{3}{4}{5}{6}{7},{8},{9}",
                    calData.UnitID, tempFieldData.EnvironmentTemperature,
                    calData.CalPointCount, ss.ToString(), ss1.ToString(), ss2.ToString(),
                    ss3.ToString(), calData.Date.Year, calData.Date.Month, calData.Date.Day);

                return str;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// 校验校准角色
        /// </summary>
        /// <param name="tempRole"></param>
        /// <returns></returns>
        private static bool CheckRole(CommandInfo commandInfo, out CalibrationRole role)
        {
            // Parameter 0 names the role and parameter 1 holds the password. The role written to
            // the out parameter is meaningful only when the method returns true.
            role = CalibrationRole.User;
            // "Manufactor", in any case, selects the manufacturer role. Any other text, or none,
            // falls through to the user role.
            if (commandInfo.ParamInfo[0].Value.Equals("Manufactor", StringComparison.OrdinalIgnoreCase))//"Manufactor"
            {
                role = CalibrationRole.Manufactor;
                // The manufacturer password is compared as plain text, ignoring case.
                if (commandInfo.ParamInfo[1].Value.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase))
                {
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                    return false;
                }
            }
            else
            {
                role = CalibrationRole.User;
                // The user password is hashed with AuthorityManager.GetPasswordMD5, and the hash
                // is compared to the stored DataPassword, ignoring case.
                if (AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(commandInfo.ParamInfo[1].Value), StringComparison.OrdinalIgnoreCase))
                {

                }
                else
                {
                    AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                    return false;
                }
            }
            return true;
        }

        #region ControllerCal13Point

        /// <summary>
        /// SCPI命令中获取数据实体
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static ControllerCalibrationData GetControllerCalData(CommandInfo commandInfo)
        {
            #region Parse the input param

            // Expects role, password, unit, count, "points", "actuals", year, month, day. It
            // returns null after queuing an error, so callers must check for null.
            ushort unitID = ushort.Parse(commandInfo.ParamInfo[2].Value);//Should be 7500

            byte calCount = byte.Parse(commandInfo.ParamInfo[3].Value);

            if (calCount == 0)
            {
                AddMessageToErrorQueue(CommandError.ParameterNotAllowed, commandInfo);
                return null;
            }

            // The points and actuals follow the same rules as in the field handler: the arrays are
            // sized by count and the quotes are stripped by position.
            float[] calPoints = new float[calCount];

            string points = commandInfo.ParamInfo[4].Value.Substring(1, commandInfo.ParamInfo[4].Value.Length - 2);
            string[] pointsStr = points.Split(',');
            for (int i = 0; i < calPoints.Length; i++)
            {
                calPoints[i] = float.Parse(pointsStr[i]);
            }

            float[] actuals = new float[calCount];
            string acts = commandInfo.ParamInfo[5].Value.Substring(1, commandInfo.ParamInfo[5].Value.Length - 2);
            string[] actsstr = acts.Split(',');
            for (int i = 0; i < actuals.Length; i++)
            {
                actuals[i] = float.Parse(actsstr[i]);
            }

            int year = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[6].Value));
            int month = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[7].Value));
            int day = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[8].Value));

            string timestr = string.Format("{0}-{1}-{2} {3}", year, month, day, System.DateTime.Now.ToLongTimeString());
            DateTime date1 = new DateTime();
            try { date1 = DateTime.Parse(timestr); }
            catch { AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo); return null; }

            // The type is always the manufacturer element here. Callers that know the role
            // overwrite it afterwards.
            return new ControllerCalibrationData(unitID, calPoints, actuals, date1) { Type = SDCConstant.ManufacturerCalibrationElement };
            #endregion
        }

        /// <summary>
        /// Writes "unit,count,points...,actuals...,year,month,day". For example, 7500 with points
        /// {0,100}, actuals {0.1,99.9} and date 2012-1-2 gives "7500,2,0,100,0.1,99.9,2012,1,2".
        /// The count is CalPointCount, while the lists use the lengths of the arrays.
        /// </summary>
        private static string GetControllerCalString(ControllerCalibrationData calData)
        {
            StringBuilder ss = new StringBuilder();
            for (int i = 0; i < calData.CalPoints.Length; i++)
            {
                ss.Append(calData.CalPoints[i].ToString() + ",");
            }
            StringBuilder ss1 = new StringBuilder();
            for (int i = 0; i < calData.Actuals.Length; i++)
            {
                ss1.Append(calData.Actuals[i].ToString() + ",");
            }

            string str = string.Format("{0},{1},{2}{3}{4},{5},{6}",
                calData.UnitID, calData.CalPointCount, ss.ToString(), ss1.ToString(),
                calData.Date.Year, calData.Date.Month, calData.Date.Day);
            return str;
        }

        #endregion

        #region HART

        /// <summary>
        /// SetHART Start,0,15 SetHART Stop
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool SetHartToSearch(CommandInfo commandInfo)
        {
            // Every HART handler first checks the host's HARTEnable flag and answers
            // Function_Not_Support when it is off.
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // Defaults used when Start omits the addresses: poll addresses 0 to 15.
            byte pollAddressbegin = 0;
            byte pollAddressend = 15;
            bool isSearch = true;
            // The sub-commands Start, Stop and Zero are matched exactly and with case, unlike the
            // case-insensitive phase names.
            if (commandInfo.ParamInfo[0].Value == "Start")//start or stop
            {
                // An empty address keeps the default, so "Start,,7" polls 0..7. Parameters 1 and 2
                // are still indexed and so must be present.
                if (!string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
                {
                    try { pollAddressbegin = byte.Parse(commandInfo.ParamInfo[1].Value); }
                    catch { AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo); return false; }
                }
                if (!string.IsNullOrEmpty(commandInfo.ParamInfo[2].Value))
                {
                    try { pollAddressend = byte.Parse(commandInfo.ParamInfo[2].Value); }
                    catch { AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo); return false; }
                }
                // Poll addresses above 15 are rejected. A value over 255 already fails in
                // byte.Parse above.
                if (pollAddressbegin > 15 || pollAddressend > 15)
                {
                    AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo); return false;
                }
                // A reversed range is swapped, so "Start,9,3" polls 3 through 9.
                if (pollAddressbegin > pollAddressend)
                {
                    byte tmp = pollAddressbegin;
                    pollAddressbegin = pollAddressend;
                    pollAddressend = tmp;
                }
            }
            else if (commandInfo.ParamInfo[0].Value == "Stop")
            {
                isSearch = false;
            }
            else if (commandInfo.ParamInfo[0].Value == "Zero")
            {
                // Zero polls address 0 alone.
                pollAddressbegin = 0;
                pollAddressend = 0;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }


            if (isSearch)
            {
                // Connected devices are cleared before polling starts, and the search then runs
                // over the chosen range.
                ElectricalChannel.CHA_HART.HART.ClearAllConnectedDevices();
                hartChannel.StartToPollDevice(pollAddressbegin, pollAddressend);
            }
            else
            {
                hartChannel.StopToReadHart();
            }
            return true;
        }

        private static bool QueryHartDevices(CommandInfo commandInfo)
        {
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The query also needs channel A to be set to HART, and reports HART_NoInitialize
            // otherwise.
            if (Electricity.Entity.CHA.Item != ElectricalChannelItem.Hart)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

            // Replies with the count and then ";address,type" for each device. For devices at
            // addresses 0 and 3 this is "2;0,<type>;3,<type>", and with no devices it is "0".
            List<HartUniversalDevice> devs = hartChannel.HART.Devices;

            StringBuilder s1 = new StringBuilder();
            int count = devs.Count;
            s1.Append(count);
            if (devs != null && devs.Count > 0)
            {
                foreach (var dev in devs)
                {
                    s1.Append(';');
                    s1.Append(dev.IdentifierInfo.PollingAddress);
                    s1.Append(',');
                    s1.Append(dev.DeviceType);
                }
            }
            ScpiListener.Entity.WriteToOutBuffer(s1.ToString());
            return true;
        }
        private static bool SetHartToConnectDevice(CommandInfo commandInfo)
        {
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (Electricity.Entity.CHA.Item != ElectricalChannelItem.Hart)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

            HartUniversalDevice dev = null;
            byte add = 0;
            try
            {
                // The address must parse as a byte. A bad number is caught and reported as
                // ParameterError.
                add = byte.Parse(commandInfo.ParamInfo[0].Value);
                if (add <= 15)
                {
                    List<HartUniversalDevice> devs = hartChannel.HART.Devices;
                    // The first device whose polling address matches is taken, so only devices
                    // found by an earlier search can be connected.
                    foreach (var de in devs)
                    {
                        if (add == de.IdentifierInfo.PollingAddress)
                        {
                            dev = de;
                            break;
                        }
                    }
                }
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }

            // A single check covers both an address above 15 and an address with no device found.
            if (add > 15 || dev == null)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }

            // Reading starts only after a successful connect. A failed connect returns false
            // without queuing an error.
            if (hartChannel.ConnectToHartDevice(dev, false))
            {
                hartChannel.StartToReadHart();
                return true;
            }
            else
                return false;
        }
        private static bool QueryHartDeviceParameters(CommandInfo commandInfo)
        {
            if (!DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (Electricity.Entity.CHA.Item != ElectricalChannelItem.Hart)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

            // The argument is a quoted variable name, and its quotes are stripped by position. An
            // unknown name gives the reply "Null".
            string varName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            Param pra = hartChannel.HART.OnlineHartDDDevice.FindParam(varName);
            ScpiListener.Entity.WriteToOutBuffer(pra == null ? "Null" : pra.ToString());
            return true;
        }
        #endregion

    }
}
