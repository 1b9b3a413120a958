/*
 * Builds a fixed set of default factory calibration values, chosen by controller model, and shares
 * them through one lazily created instance. The constructor reads the controller type once. MC4S
 * gets six calibration points and Standard gets seven. For any other type both public fields stay
 * null. Each branch fills a temperature-field record from parallel per-setpoint arrays, plus a
 * self-calibration record that pairs defined process values with readings.
 */
using System;
using DRADETO.Module.Controller;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class DefaultFactoryCalData
    {
        /// <summary>
        /// Lock object that guards only the first creation of the shared instance.
        /// </summary>
        static object syncObject = new object();

        static DefaultFactoryCalData instance = null;

        public TemperatureFieldCalibrationData tempFieldData;

        public ControllerCalibrationData selfCalData;

        /// <summary>
        /// Double-checked creation: the outer null test skips the lock once the instance exists,
        /// and the inner test stops two threads that both passed the outer test from each building
        /// one. The values are fixed at first access, so a later change of controller type does not
        /// change them.
        /// </summary>
        public static DefaultFactoryCalData Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncObject)
                    {
                        if (instance == null)
                        {
                            instance = new DefaultFactoryCalData();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// The controller type must already be known when this runs; if the type matches neither
        /// branch, tempFieldData and selfCalData are left null.
        /// </summary>
        public DefaultFactoryCalData()
        {
            if (Controller.Entity.CtrlFeature.ControllerType == ControllerType.MC4S)
            {
                // Parallel arrays: element i of extRef, tmRef and dtInt belongs to setPoints[i],
                // so all four must keep the same length (six here).
                float[] setPoints = new float[] { -40, -30, 0, 50, 100, 155 };

                float[] extRef = new float[] {
                    -0.31833333F, -0.1925F, -0.07966667F, 0.078666665F, 0.19816667F, 0.367F
                };
                float[] tmRef = new float[] {
                    0.32811666F, 0.32715F, 0.32426667F, 0.31951666F, 0.31471667F, 0.30946666F
                };
                float[] dtInt = new float[] {
                    -0.33861667F, -0.33995F, -0.34391665F, -0.3505F, -0.35708332F, -0.36435F
                };
                tempFieldData =
                    new TemperatureFieldCalibrationData((ushort)TemperatureUnit.C.Id, 60F, 23.341507F, setPoints, extRef, tmRef, dtInt, new DateTime(2000, 1, 1));

                // definPV[i] pairs with reading[i]; for example, a defined -40.000668 is paired
                // with a reading of -40.081.
                float[] definPV = new float[] {
                    -40.000668F, -30.000334F, 0F, 50.000668F, 100F, 155.0005F
                };
                float[] reading = new float[] {
                    -40.081F, -30.071833F, -0.0175F, 50.060165F, 100.15134F, 155.21217F
                };

                selfCalData = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, definPV, reading, new DateTime(2000, 1, 1));
            }
            else if (Controller.Entity.CtrlFeature.ControllerType == ControllerType.Standard)
            {
                float[] setPoints = new float[] { 50, 150, 250, 350, 450, 550, 660 };

                float[] extRef = new float[] {
                    -0.319f, -1.294f, -2.629f, -4.419f, -5.055f, -3.714f, -2.284f
                };
                float[] tmRef = new float[] {
                    0.3108f, 0.3036f, 0.2965f, 0.2894f, 0.2822f, 0.2751f, 0.2673f
                };
                float[] dtInt = new float[] {
                    -0.1036f, -0.0968f, -0.0901f, -0.0833f, -0.0765f, -0.0698f, -0.0624f
                };
                tempFieldData =
                    new TemperatureFieldCalibrationData((ushort)TemperatureUnit.C.Id, 60F, 25.814615F, setPoints, extRef, tmRef, dtInt, new DateTime(2000, 1, 1));

                float[] definPV = new float[] {
                    49.999F, 149.999F, 250F, 349.998F, 449.987F, 549.986F, 660.01F
                };
                float[] reading = new float[] {
                    49.984F, 149.531F, 249.441F, 349.562F, 449.763F, 549.977F, 660.112F
                };

                // Unlike the MC4S branch, which uses a fixed date, this record is stamped with the
                // current time.
                selfCalData = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, definPV, reading, (DateTime)DateTimeEx.Now);
            }
        }
    }
}
