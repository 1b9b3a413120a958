using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.Formulae.Temperature.TCS;
using Xunit;

namespace Tests.Formulae
{
    public class TemperatureFormulaeTests
    {
        [Fact]
        public void Pt100MatchesTheIec60751Table()
        {
            Assert.Equal(100.0, RTD.Pt100_385.ConvertToElectrical(0), 4);
            Assert.Equal(138.5055, RTD.Pt100_385.ConvertToElectrical(100), 4);
            Assert.Equal(60.2558, RTD.Pt100_385.ConvertToElectrical(-100), 4);
            Assert.Equal(100.0, RTD.Pt100_385.ConvertToTemperature(138.5055), 3);
        }

        [Fact]
        public void SensorWithOwnR0KeepsTheCurveOfItsBase()
        {
            RTD rtd = new RTD(RTD.Pt100_385, 100.05, "Probe", string.Empty, "SN1");
            Assert.Equal(100.05 * 1.385055, rtd.ConvertToElectrical(100), 4);
            Assert.Equal(RTD.Pt100_385.OfficalName, rtd.OfficalName);
            Assert.False(RTD.RTD_R400.IsTemperatureConvertible);
            Assert.Equal(400.0, RTD.RTD_R400.EMax);
        }

        [Fact]
        public void TypeKMatchesTheIec60584TableWithColdJunction()
        {
            Assert.Equal(4.096, TC.K.ConvertToElectrical(100), 3);
            Assert.Equal(41.276, TC.K.ConvertToElectrical(1000), 3);
            // 100 °C measured against a cold junction at 25 °C (1.000 mV)
            double emf = 4.096 - TC.K.ConvertToElectrical(25);
            Assert.Equal(100.0, TC.K.ConvertToTemperature(emf, 25), 1);
            Assert.Same(TC.K, TC.GetTCByName("k"));
        }

        [Fact]
        public void SprtFollowsTheIts90ReferenceAndDeviationFunctions()
        {
            SPRT reference = new SPRT(string.Empty, "SPRT", "1", 25.5, 0, 0, 0, 0, 0, 0, 0);
            // Wr at the Ga point and at the Hg point
            Assert.Equal(1.11813889, reference.ConvertToElectrical(29.7646) / 25.5, 7);
            Assert.Equal(0.84414211, reference.ConvertToElectrical(-38.8344) / 25.5, 7);
            Assert.Equal(231.928, reference.ConvertToTemperature(1.89279768 * 25.5), 4);

            SPRT sprt = new SPRT(string.Empty, "SPRT", "2", 25.5, -1e-4, 0, 0, 0, 0, -1e-4, 0);
            double r = sprt.ConvertToElectrical(156.5985);
            double w = r / 25.5;
            // W - Wr = a (W - 1)
            Assert.Equal(1.60980185 + (-1e-4) * (w - 1), w, 7);
            Assert.Equal(156.5985, sprt.ConvertToTemperature(r), 4);
        }
    }
}
