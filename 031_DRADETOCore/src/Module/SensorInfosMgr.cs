using System.Drawing;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace DRADETO.Core.Module
{
    /// <summary>
    /// Turns the records of the sensor library into sensors that convert readings, and back and
    /// forth between library records and the data of a smart reference probe; also the type heads
    /// and colours the sensor lists show.
    /// </summary>
    public static class SensorInfosMgr
    {
        #region List heads

        /// <summary>
        /// Head of a PRT with CVD coefficients.
        /// </summary>
        public static readonly string CVDHead = "CVD";

        /// <summary>
        /// Head of a smart (probe stored) PRT with CVD coefficients.
        /// </summary>
        public static readonly string SmartCVDHead = "Smart CVD";

        /// <summary>
        /// Head of a user RTD.
        /// </summary>
        public static readonly string RTDHead = "RTD";

        /// <summary>
        /// Head of an industrial standard RTD.
        /// </summary>
        public static readonly string StandardRTDHead = "IEC RTD";

        /// <summary>
        /// Head of a thermistor.
        /// </summary>
        public static readonly string NTCHead = "NTC";

        /// <summary>
        /// Head of an SPRT.
        /// </summary>
        public static readonly string SPRTHead = "SPRT";

        /// <summary>
        /// Head of a smart (probe stored) SPRT.
        /// </summary>
        public static readonly string SmartSPRTHead = "Smart SPRT";

        /// <summary>
        /// Head of a thermocouple.
        /// </summary>
        public static readonly string TCHead = "TC";

        /// <summary>
        /// Head of a standard thermocouple.
        /// </summary>
        public static readonly string STCHead = "STC";

        /// <summary>
        /// Colour of the head of a sensor from the library.
        /// </summary>
        public static readonly Color HeadTextCustomColor = Color.SteelBlue;

        /// <summary>
        /// Colour of the head of an industrial standard sensor.
        /// </summary>
        public static readonly Color HeadTextIndustyColor = Color.DarkOrange;

        #endregion

        #region Conversions

        /// <summary>
        /// The sensor that converts the readings of the library record, or null for a record of
        /// another kind.
        /// </summary>
        public static TemperatureSensor GetSensor(TemperatureSensorInfo info)
        {
            TemperatureSensor sensor = null;
            string id = info.Id.ToString();
            if (info is RTDCVDSensor)
            {
                RTDCVDSensor cvd = (RTDCVDSensor)info;
                sensor = new CVDEquation(id, info.Name, info.SN, cvd.R0, cvd.A, cvd.B, cvd.C, info.TMin, info.TMax);
            }
            else if (info is RTDSensor)
            {
                RTDSensor rtd = (RTDSensor)info;
                RTD baseRTD = RTD.GetRTDByOfficalName(rtd.BaseSensorName, true);
                if (baseRTD != null)
                    sensor = new RTD(baseRTD, rtd.R0, info.Name, id, info.SN);
            }
            else if (info is SPRTSensor)
            {
                SPRTSensor sprt = (SPRTSensor)info;
                sensor = new SPRT(id, info.Name, info.SN, sprt.Rtp, sprt.A, sprt.B, sprt.C, sprt.D, sprt.W660_323, sprt.A4, sprt.B4);
            }
            else if (info is NTCSensor)
            {
                NTCSensor ntc = (NTCSensor)info;
                sensor = new NTC(id, info.Name, info.SN, info.Type.ToString(), info.TemperatureUnitId, info.TMin, info.TMax, ntc.A, ntc.B, ntc.C);
            }
            else if (info is NTC_SH2Sensor)
            {
                NTC_SH2Sensor ntc = (NTC_SH2Sensor)info;
                sensor = new NTC(id, info.Name, info.SN, info.Type.ToString(), info.TemperatureUnitId, info.TMin, info.TMax, ntc.A, ntc.B, ntc.C);
            }
            if (sensor != null)
                sensor.BindingSensorInfo = info;
            return sensor;
        }

        /// <summary>
        /// The library record (CVD or SPRT) holding the data of a smart probe; the record is read-only.
        /// </summary>
        public static TemperatureSensorInfo GetSensorInfo(SmartReferenceSensorInfo smart)
        {
            TemperatureSensorInfo info;
            if (smart.SensorType == (int)SensorType.SPRT)
            {
                SPRTSensor sprt = new SPRTSensor();
                sprt.Rtp = smart.R0_Rtp;
                sprt.A = smart.A;
                sprt.B = smart.B;
                sprt.C = smart.C;
                sprt.D = smart.D;
                sprt.W660_323 = smart.W660_323;
                sprt.A4 = smart.A4;
                sprt.B4 = smart.B4;
                info = sprt;
            }
            else
            {
                RTDCVDSensor cvd = new RTDCVDSensor();
                cvd.R0 = smart.R0_Rtp;
                cvd.A = smart.A;
                cvd.B = smart.B;
                cvd.C = smart.C;
                info = cvd;
            }
            info.Name = smart.Name;
            info.SN = smart.SN;
            info.Note = smart.Note;
            info.CalibrateDate = smart.Date.DateTime;
            info.IndateDays = smart.IndateDays;
            info.TMin = smart.TMin;
            info.TMax = smart.TMax;
            info.TemperatureUnitId = TemperatureUnit.C.Id;
            info.IsReadOnly = true;
            return info;
        }

        /// <summary>
        /// The smart probe data of a library record (CVD or SPRT).
        /// </summary>
        public static SmartReferenceSensorInfo GetSmartSensorInfo(TemperatureSensorInfo info)
        {
            SmartReferenceSensorInfo smart = new SmartReferenceSensorInfo();
            smart.SensorType = (int)info.Type;
            smart.Name = info.Name;
            smart.SN = info.SN;
            smart.Note = info.Note;
            smart.Date = new DateTimeEx(info.CalibrateDate);
            smart.IndateDays = info.IndateDays;
            smart.TMin = info.TMin;
            smart.TMax = info.TMax;
            if (info is SPRTSensor)
            {
                SPRTSensor sprt = (SPRTSensor)info;
                smart.R0_Rtp = sprt.Rtp;
                smart.A = sprt.A;
                smart.B = sprt.B;
                smart.C = sprt.C;
                smart.D = sprt.D;
                smart.W660_323 = sprt.W660_323;
                smart.A4 = sprt.A4;
                smart.B4 = sprt.B4;
            }
            else if (info is RTDCVDSensor)
            {
                RTDCVDSensor cvd = (RTDCVDSensor)info;
                smart.R0_Rtp = cvd.R0;
                smart.A = cvd.A;
                smart.B = cvd.B;
                smart.C = cvd.C;
            }
            return smart;
        }

        #endregion

        #region Texts

        /// <summary>
        /// The sensor as the lists show it: its name, and its serial number when it has one.
        /// </summary>
        public static string GetSensorShowStr(TemperatureSensor sensor)
        {
            return GetShowStr(sensor.Name, sensor.Sn);
        }

        /// <summary>
        /// The library record as the lists show it: its name, and its serial number when it has one.
        /// </summary>
        public static string GetSensorInfoShowStr(TemperatureSensorInfo info)
        {
            return GetShowStr(info.Name, info.SN);
        }

        private static string GetShowStr(string name, string sn)
        {
            return string.IsNullOrEmpty(sn) ? name : string.Format("{0} ({1})", name, sn);
        }

        #endregion
    }
}
