using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Newtonsoft.Json;

using SelreFen.Protocols.SCPI;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// Bytes of the smart probe's storage SENSor:REF:SMARt:DATA reads and writes.
        /// </summary>
        private const ushort SmartProbeStorageLength = 256;

        /// <summary>
        /// The sensor kinds a SCPI type name stands for (UUT: all; SMART: the kinds of smart probes).
        /// </summary>
        private static List<SensorType> GetSensorTypes(string name)
        {
            switch (name)
            {
                case "UUT": return null;
                case "RTD": return new List<SensorType> { SensorType.RTD };
                case "SPRT": return new List<SensorType> { SensorType.SPRT };
                case "CVD": return new List<SensorType> { SensorType.CVD };
                case "NTC": return new List<SensorType> { SensorType.Thermistor };
                case "NTC_SH2": return new List<SensorType> { SensorType.NTC_SH2 };
                case "SMART": return new List<SensorType> { SensorType.SPRT, SensorType.CVD };
                default: return new List<SensorType> { (SensorType)int.Parse(name, CultureInfo.InvariantCulture) };
            }
        }

        /// <summary>
        /// The library's sensors of the kinds a SCPI type name stands for.
        /// </summary>
        private static List<TemperatureSensorInfo> GetSensors(string typeName)
        {
            List<SensorType> types = GetSensorTypes(typeName);
            SearchCondition condition = new SearchCondition();
            condition.SearchAll = types == null;
            if (types != null) condition.Types = types;
            return TableUUTSensor.GetSensorInfo(condition);
        }

        /// <summary>
        /// "id,name,sn,type" of a sensor.
        /// </summary>
        private static string GetSensorHeader(TemperatureSensorInfo info)
        {
            return string.Format("{0},{1},{2},{3}", info.Id, info.Name, info.SN, (int)info.Type);
        }

        /// <summary>
        /// SENSor:COUNt? type : the number of sensors of the kind in the library.
        /// </summary>
        private static bool GetSensorsCount(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(GetSensors(GetParam(commandInfo, 0)).Count.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// SENSor:CATalog? type,start,count : "id,name,sn,type" of the sensors, separated by ';'.
        /// </summary>
        private static bool GetSensorsHeader(CommandInfo commandInfo)
        {
            double start, count;
            if (!TryGetDouble(commandInfo, 1, out start) || !TryGetDouble(commandInfo, 2, out count)) return false;
            List<TemperatureSensorInfo> sensors = GetSensors(GetParam(commandInfo, 0));
            if (start < 0 || count < 0)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(string.Join(";", sensors.Skip((int)start).Take((int)count).Select(GetSensorHeader).ToArray()));
            return true;
        }

        /// <summary>
        /// A sensor of the library by its id or name, or null (DataOutOfRange queued).
        /// </summary>
        private static TemperatureSensorInfo FindSensor(string idOrName, CommandInfo commandInfo)
        {
            Guid id;
            TemperatureSensorInfo info = Guid.TryParse(idOrName, out id) ? TableUUTSensor.GetSensor(id)
                : TableUUTSensor.GetSensorInfo().FirstOrDefault(s => s.Name.Equals(idOrName, StringComparison.OrdinalIgnoreCase));
            if (info != null && !Guid.TryParse(idOrName, out id)) info = TableUUTSensor.GetSensor(info.Id);
            if (info == null) AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
            return info;
        }

        /// <summary>
        /// SENSor:INFormations? id|"name" : the sensor's record as JSON.
        /// </summary>
        private static bool GetSensorInfo(CommandInfo commandInfo)
        {
            TemperatureSensorInfo info = FindSensor(GetParam(commandInfo, 0), commandInfo);
            if (info == null) return false;
            Entity.WriteToOutBuffer(JsonConvert.SerializeObject(info));
            return true;
        }

        /// <summary>
        /// A sensor record of a kind from its JSON text, or null (ParameterError queued).
        /// </summary>
        private static TemperatureSensorInfo ParseSensor(string typeName, string json, CommandInfo commandInfo)
        {
            Type type;
            switch (GetSensorTypes(typeName)[0])
            {
                case SensorType.RTD: type = typeof(RTDSensor); break;
                case SensorType.SPRT: type = typeof(SPRTSensor); break;
                case SensorType.CVD: type = typeof(RTDCVDSensor); break;
                case SensorType.Thermistor: type = typeof(NTCSensor); break;
                case SensorType.NTC_SH2: type = typeof(NTC_SH2Sensor); break;
                default: type = typeof(TemperatureSensorInfo); break;
            }
            try
            {
                TemperatureSensorInfo info = (TemperatureSensorInfo)JsonConvert.DeserializeObject(json, type);
                if (info != null && !string.IsNullOrEmpty(info.Name)) return info;
            }
            catch (JsonException)
            {
            }
            AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
            return null;
        }

        /// <summary>
        /// SENSor:SETSensorinfo:ADD type,'json' : adds a sensor record to the library.
        /// </summary>
        private static bool AddSensorInfo(CommandInfo commandInfo)
        {
            TemperatureSensorInfo info = ParseSensor(GetParam(commandInfo, 0), GetParam(commandInfo, 1), commandInfo);
            if (info == null) return false;
            if (info.Id == Guid.Empty) info.Id = Guid.NewGuid();
            return Done(TableUUTSensor.AddSensor(info), commandInfo);
        }

        /// <summary>
        /// SENSor:SETSensorinfo:UPDate type,'json' : changes a sensor record of the library (by its Id);
        /// refused while the sensor library is password protected.
        /// </summary>
        private static bool UpdateSensorInfo(CommandInfo commandInfo)
        {
            if (AuthorityManager.EnabledSensorDataSecurity)
            {
                AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                return false;
            }
            TemperatureSensorInfo info = ParseSensor(GetParam(commandInfo, 0), GetParam(commandInfo, 1), commandInfo);
            if (info == null) return false;
            return Done(TableUUTSensor.UpdateSensor(info), commandInfo);
        }

        /// <summary>
        /// SENSor:Delete "id" : deletes a sensor that is not in use; refused while the sensor
        /// library is password protected.
        /// </summary>
        private static bool DeleteSensor(CommandInfo commandInfo)
        {
            if (AuthorityManager.EnabledSensorDataSecurity)
            {
                AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                return false;
            }
            Guid id;
            if (!Guid.TryParse(GetParam(commandInfo, 0), out id))
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            if (Electricity.Entity.IsSensorUnderUse(id) || ExternalReferenceChannel.Entity.IsSensorUnderUse(id))
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            return Done(TableUUTSensor.DeleteSensor(id), commandInfo);
        }

        /// <summary>
        /// SENSor:SEARch? "text" : "id,name,sn,type" of the sensors whose name or serial number
        /// holds the text, separated by ';'.
        /// </summary>
        private static bool SearchSensors(CommandInfo commandInfo)
        {
            SearchCondition condition = new SearchCondition();
            condition.SearchAll = false;
            condition.SensorString = GetParam(commandInfo, 0);
            Entity.WriteToOutBuffer(string.Join(";", TableUUTSensor.GetSensorInfo(condition).Select(GetSensorHeader).ToArray()));
            return true;
        }

        /// <summary>
        /// SENSor:REF:AVAilable? : 1 while an external reference probe is plugged.
        /// </summary>
        private static bool GetExtRefAvailable(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ToText(ExternalReferenceChannel.Entity.IsOnline));
            return true;
        }

        /// <summary>
        /// SENSor:REF[:SENSorinfo]? : "online,sensor,value,unit,calibration due (yyyy-MM-dd)".
        /// </summary>
        private static bool GetRefInfo(CommandInfo commandInfo)
        {
            ExternalReferenceChannel r = ExternalReferenceChannel.Entity;
            string sensor = r.TemperatureParams == null ? string.Empty : r.TemperatureParams.SensorName;
            string due = r.ValidityTimeEnd == DateTime.MaxValue ? string.Empty : r.ValidityTimeEnd.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2},{3},{4}", ToText(r.IsOnline), sensor, r.PVText, r.UnitName, due));
            return true;
        }

        /// <summary>
        /// Makes a library sensor the external reference's sensor.
        /// </summary>
        private static bool SetRefSensor(CommandInfo commandInfo, ReferenceSensorType type)
        {
            TemperatureSensorInfo info = FindSensor(GetParam(commandInfo, 0), commandInfo);
            if (info == null) return false;
            return OnUI(() =>
            {
                ExternalReferenceChannel r = ExternalReferenceChannel.Entity;
                r.RefSensorType = type;
                r.ValidityTimeEnd = info.NextCalDate;
                r.TemperatureParams = new ExternalRefTemperatureParams(SensorInfosMgr.GetSensor(info));
                return true;
            });
        }

        /// <summary>
        /// SENSor:REF[:SENSorinfo]:ORDinary id,"name" : an ordinary probe of the library as the reference.
        /// </summary>
        private static bool SetRefOrdinarySensor(CommandInfo commandInfo)
        {
            return SetRefSensor(commandInfo, ReferenceSensorType.SPRT);
        }

        /// <summary>
        /// SENSor:REF[:SENSorinfo]:SMARt id,"name" : a smart probe of the library as the reference.
        /// </summary>
        private static bool SetRefSmartSensor(CommandInfo commandInfo)
        {
            if (!ExternalReferenceChannel.Entity.IsOnline)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            return SetRefSensor(commandInfo, ReferenceSensorType.SPRT);
        }

        /// <summary>
        /// SENSor:REF:SMARt:DATA? : the smart probe's storage in base64.
        /// </summary>
        private static bool GetExtRefInfoByteArray(CommandInfo commandInfo)
        {
            byte[] bytes = new byte[SmartProbeStorageLength];
            if (!Electricity.Commands.GetExtStorageInfo(0, SmartProbeStorageLength, ref bytes) || bytes == null)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(Convert.ToBase64String(bytes));
            return true;
        }

        /// <summary>
        /// SENSor:REF:SMARt:DATA "base64" : writes the smart probe's storage from its start.
        /// </summary>
        private static bool SetExtRefInfoByteArray(CommandInfo commandInfo)
        {
            byte[] bytes = FromBase64(GetParam(commandInfo, 0), commandInfo);
            if (bytes == null) return false;
            if (bytes.Length > SmartProbeStorageLength)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            return Done(Electricity.Commands.SetExtStorageInfo(0, bytes), commandInfo);
        }
    }
}
