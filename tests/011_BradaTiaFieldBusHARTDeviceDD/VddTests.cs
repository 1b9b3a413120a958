/*
 * Writes settings through the VDD_0011_11C8 driver of a transmitter reached by HartTests.Connect
 * and checks that the device reports them back.
 */
using BradaTia.FieldBus.HART.Device.DD;
using Devices;
using DRADETO.FieldBus.HART;
using Xunit;

namespace Tests.FieldBus
{
    public class VddTests
    {
        [Fact]
        public void AWrittenSettingIsReadBackFromTheDevice()
        {
            ControllerBoard block;
            Hart hart = HartTests.Connect("TEST-HART-VDD", out block);
            VDD_0011_11C8 device = (VDD_0011_11C8)hart.Connect(hart.StartPolling(0));

            // CJCType01 reads 0 on a freshly connected device; after 1 is written, the getter
            // returns 1.
            Assert.Equal(0, device.CJCType01);
            device.CJCType01 = 1;
            Assert.Equal(1, device.CJCType01);

            // The single point trim shifts the PV to the value entered.
            float pv = device.SensorValue01;
            device.SensorTrimSinglePoint01 = pv + 1.5f;
            // The trim reads back as about 1.5, the shift from the earlier PV. The ±0.2 band
            // leaves room for the block drifting between reads.
            Assert.InRange(device.SensorTrimSinglePoint01, 1.3f, 1.7f);
            Assert.InRange(device.SensorValue01, pv + 1.3f, pv + 1.7f);
        }
    }
}
