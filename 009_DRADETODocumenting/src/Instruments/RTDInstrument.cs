using System;
using System.Collections.Generic;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Types;
using SelreFen.Formulae.Temperature.RTDS;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// A resistance thermometer under test: its wiring and sensor; the temperature it reads is
    /// compared with the reference over its range.
    /// </summary>
    public class RTDInstrument : TInstrument
    {
        /// <summary>
        /// The standard curve of each sensor type that has one (the sensor's own R0 is applied
        /// to it).
        /// </summary>
        public static readonly Dictionary<RTDSensorType, RTD> RtdBaseSensor = new Dictionary<RTDSensorType, RTD>
        {
            { RTDSensorType.Pt_385, RTD.Pt100_385 },
            { RTDSensorType.Pt_3910, RTD.Pt100_3910 },
            { RTDSensorType.Pt_3916, RTD.Pt100_3916 },
            { RTDSensorType.П_391, RTD.Pt100_3910 },
            { RTDSensorType.Cu_426, RTD.Cu100_426 },
            { RTDSensorType.Cu_427, RTD.Cu10_427 },
            { RTDSensorType.Cu_428, RTD.Cu100_428 },
            { RTDSensorType.M_426, RTD.Cu100_426 },
            { RTDSensorType.M_428, RTD.Cu100_100M },
            { RTDSensorType.Ni_617, RTD.Ni100_617 },
            { RTDSensorType.Ni_618, RTD.Ni100_618 },
            { RTDSensorType.Ni_672, RTD.Ni120_672 }
        };

        public Wire RTDWiredType { get; set; }

        public RTDSensorInfo SensorInfo { get; set; }

        public RTDInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange range, string accuracy, TErrorDataInfo errorDataInfo, DateTime createTime, DateTime updateTime,
            Wire wires, RTDSensorType sensorType, double r0, double a, double b, double c, double resolution)
            : base(category, name, sn, location, owner, note, creationFlag, range, range, null, accuracy,
                   errorDataInfo, createTime, updateTime, resolution)
        {
            RTDWiredType = wires;
            SensorInfo = new RTDSensorInfo(sensorType, r0, a, b, c);
        }

        internal RTDInstrument(DIInstrumentRTD diInstrument)
            : base(diInstrument)
        {
            RTDWiredType = diInstrument.RTDWiredType;
            SensorInfo = new RTDSensorInfo(diInstrument.SensorType, diInstrument.R0, diInstrument.A, diInstrument.B, diInstrument.C);
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentRTD(this);
        }

        /// <summary>
        /// Takes the base values and, from another RTD, the wiring and sensor.
        /// </summary>
        public override void Edit(TInstrument srcInstrument)
        {
            base.Edit(srcInstrument);
            RTDInstrument src = srcInstrument as RTDInstrument;
            if (src != null)
            {
                RTDWiredType = src.RTDWiredType;
                SensorInfo = src.SensorInfo;
            }
        }
    }
}
