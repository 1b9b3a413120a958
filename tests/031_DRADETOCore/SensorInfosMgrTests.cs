/*
 * Checks that SensorInfosMgr turns stored sensor records into working sensors. A Callendar–Van
 * Dusen record converts between temperature and resistance, and an SPRT record follows the ITS-90
 * reference and deviation functions.
 */
using DRADETO.Core.Module;
using SelreFen.Formulae.Temperature;
using SelreFen.SensorLib.Sensors;
using Xunit;

namespace Tests.Core
{
    public class SensorInfosMgrTests
    {
        [Fact]
        public void CvdRecordWithIecCoefficientsConvertsAsPt100()
        {
            TemperatureSensor pt100 = SensorInfosMgr.GetSensor(new RTDCVDSensor { Name = "Ref", R0 = 100, A = 3.9083e-3, B = -5.775e-7, C = -4.183e-12, TMin = -200, TMax = 660 });

            // IEC 60751 table; C only acts below 0 °C.
            Assert.Equal(100.0, pt100.ConvertToElectrical(0), 4);
            // For t ≥ 0, R = R0(1 + At + Bt²), which gives 100 × (1 + 0.39083 − 0.005775) =
            // 138.5055.
            Assert.Equal(138.5055, pt100.ConvertToElectrical(100), 4);
            // Below 0 the term C(t − 100)t³ is added: C × (−200) × (−10⁶) = −0.0008366, so R = 100
            // × 0.6025584 = 60.2558.
            Assert.Equal(60.2558, pt100.ConvertToElectrical(-100), 4);
            Assert.Equal(100.0, pt100.ConvertToTemperature(138.5055), 3);
        }

        [Fact]
        public void SprtRecordFollowsTheIts90ReferenceAndDeviationFunctions()
        {
            const double a = -1e-4;
            TemperatureSensor sprt = SensorInfosMgr.GetSensor(new SPRTSensor { Name = "SPRT", Rtp = 25.5, A = a });

            // At the In point Wr = 1.60980185 and W - Wr = a (W - 1).
            double w = (1.60980185 - a) / (1 - a);
            // Solving W − a(W − 1) = Wr gives W = (Wr − a)/(1 − a). Multiplied by Rtp 25.5 this is
            // the expected resistance, and converting that resistance back gives the In point
            // again.
            Assert.Equal(w, sprt.ConvertToElectrical(156.5985) / 25.5, 7);
            Assert.Equal(156.5985, sprt.ConvertToTemperature(w * 25.5), 4);
        }
    }
}
