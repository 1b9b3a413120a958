/*
 * Exercises the HART master end to end: frame encoding and checksum, polling and driver selection,
 * and response-code errors. Connect builds the chain each test talks through. A ControllerBoard is
 * wrapped in an ElectricalBoard and registered on a virtual port, an iSerialCommClient opens that
 * port, an iCppiDispatcher and CPPIDataLink run over it, and the Hart master sits on top. Each
 * test passes its own port name, so no two tests share a board, and the returned ControllerBoard
 * lets a test compare readings with the block temperature.
 */
using System;
using BradaTia.FieldBus.HART.Device.DD;
using Devices;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.DataLink;
using DRADETO.FieldBus.HART.Device;
using SelreFen.Comm.Core;
using SelreFen.Protocols.Cppi;
using Xunit;

namespace Tests.FieldBus
{
    public class HartTests
    {
        /// <summary>
        /// A HART master on the CPPI tunnel to the electrical board stand-in, whose simulated
        /// transmitter sits in a block stand-in.
        /// </summary>
        internal static Hart Connect(string port, out ControllerBoard block)
        {
            block = new ControllerBoard();
            VirtualPorts.Register(port, new ElectricalBoard(block));
            CPPIDataLink link = new CPPIDataLink(new iCppiDispatcher(new iSerialCommClient(port)), 0x02);
            Hart hart = new Hart(link);
            // Initialize must succeed before any polling, so a failure ends the calling test here.
            Assert.True(hart.Initialize());
            return hart;
        }

        [Fact]
        public void FrameEndsWithTheXorOfDelimiterToDataAndABadCheckIsRejected()
        {
            HartFrame request = new HartFrame(5, new byte[] { 0x11, 0xC8, 0x12, 0x34, 0x56 }, (ushort)35, new byte[] { 32, 1, 2, 3, 4 });
            byte[] buffer = request.ToBuffer();

            byte check = 0;
            // The XOR runs from index 5 up to, but not including, the last byte, so the bytes
            // before index 5 never enter the check.
            for (int i = 5; i < buffer.Length - 1; i++) check ^= buffer[i];
            Assert.Equal(check, buffer[buffer.Length - 1]);

            // A request frame parses back with all its data bytes.
            HartFrame parsed = HartFrame.Parse(buffer, 0, buffer.Length, request);
            Assert.NotNull(parsed);
            Assert.Equal(request.Data, parsed.Data);

            // The same bytes as a response to it parse; with the check byte changed they do not.
            byte[] reply = new byte[] { 0xFF, 0xFF, 0xFF, 0x06, 0x00, 0x00, 0x02, 0x00, 0x00, 0x00 };
            // Starting at index 3 leaves the three leading bytes out. The last byte, zero before
            // the loop, ends as the XOR of bytes 3 to 8.
            for (int i = 3; i < reply.Length - 1; i++) reply[reply.Length - 1] ^= reply[i];
            HartFrame poll = new HartFrame(0);
            Assert.NotNull(HartFrame.Parse(reply, 0, reply.Length, poll));
            // Flipping the lowest bit makes the check byte disagree with the XOR, and Parse then
            // returns null rather than throwing.
            reply[reply.Length - 1] ^= 0x01;
            Assert.Null(HartFrame.Parse(reply, 0, reply.Length, poll));
        }

        [Fact]
        public void PollingFindsTheTransmitterAndItsDriverReadsTagRangeAndPv()
        {
            ControllerBoard block;
            Hart hart = Connect("TEST-HART-POLL", out block);

            // Polling address 0 returns the device with its identity; an address nothing answers
            // at gives null, as the last assert shows for address 1.
            HartUniversalDevice found = hart.StartPolling(0);
            Assert.NotNull(found);
            Assert.Equal(0x11, found.IdentifierInfo.ManufacturerId);
            Assert.Equal(0x11C8, found.IdentifierInfo.DeviceType);

            // Connect picks the driver from manufacturer 0x11 and device type 0x11C8, returns it
            // and also keeps it as the online device.
            HartTemperatureTransmitterDevice device = Assert.IsType<VDD_0011_11C8>(hart.Connect(found));
            Assert.Same(device, hart.OnlineHartDDDevice);
            Assert.Equal("TT-101", device.Tag);
            Assert.Equal(0f, device.LRV);
            Assert.Equal(200f, device.URV);
            Assert.InRange(device.SensorValue01, block.BlockTemperature - 0.5, block.BlockTemperature + 0.5);
            Assert.Null(hart.StartPolling(1));
        }

        [Fact]
        public void ARangeAboveTheSensorLimitGivesAResponseCodeError()
        {
            ControllerBoard block;
            Hart hart = Connect("TEST-HART-RC", out block);
            HartCommonDevice device = hart.Connect(hart.StartPolling(0));

            byte[] range = new byte[9];
            range[0] = (byte)HartUnitCode.Temp_C;
            Array.Copy(Hart.FloatToBytes(900f), 0, range, 1, 4);
            Array.Copy(Hart.FloatToBytes(0f), 0, range, 5, 4);
            // The data is one unit byte, then the upper value 900 at offsets 1 to 4, then the
            // lower value 0 at offsets 5 to 8.
            HartError err = device.SendCommand(35, range);

            HartCommandError rc = Assert.IsType<HartCommandError>(err);
            Assert.Equal(11, rc.ResCode);
            Assert.False(rc.IsWarning);
            // The refused command leaves the range the driver reports at its earlier 200.
            Assert.Equal(200f, device.URV);

            // SendCommand returns the error, but this property setter throws a HartException
            // carrying it.
            HartException thrown = Assert.Throws<HartException>(() => { ((HartTemperatureTransmitterDevice)device).SensorType02 = 1; });
            Assert.Equal(64, ((HartCommandError)thrown.Error).ResCode);
        }
    }
}
