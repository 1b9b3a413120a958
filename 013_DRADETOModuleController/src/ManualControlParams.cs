/*
 * Holds the manual control settings as four floats and converts them to and from a telegram. The
 * telegram is the base telegram followed by fan ratio, high output, low output and air valve, each
 * written as four bytes by IBitConverter. The same false flag is used when writing and when
 * reading.
 */
using System.Collections.Generic;
using SelreFen.Conversion;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 手动控制参数: fan ratio, high and low heater outputs and air valve opening (0..1, the
    /// outputs -1..1 on on/off controllers). Telegram: status(1), fan, high, low, air as floats.
    /// </summary>
    public class ManualControlParams : ControlParams
    {
        public ManualControlParams(float fanRatio, float highOutput, float lowOutput, float airValve)
            : base(ControlStatus.Manual)
        {
            FanRatio = fanRatio;
            HighOutput = highOutput;
            LowOutput = lowOutput;
            AirValve = airValve;
        }

        public float FanRatio { get; private set; }
        public float HighOutput { get; private set; }
        public float LowOutput { get; private set; }
        public float AirValve { get; private set; }

        public override byte[] ToTelegram
        {
            get
            {
                List<byte> buffer = new List<byte>(base.ToTelegram);
                buffer.AddRange(IBitConverter.GetBytes(FanRatio, false));
                buffer.AddRange(IBitConverter.GetBytes(HighOutput, false));
                buffer.AddRange(IBitConverter.GetBytes(LowOutput, false));
                buffer.AddRange(IBitConverter.GetBytes(AirValve, false));
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Reads the floats at offsets 1, 5, 9 and 13 and skips the status byte, so the buffer must
        /// hold at least 17 bytes. The result always has Manual status, whatever byte 0 holds.
        /// </summary>
        public static new ManualControlParams Parse(byte[] buffer)
        {
            return new ManualControlParams(
                IBitConverter.ToSingle(buffer, 1, false),
                IBitConverter.ToSingle(buffer, 5, false),
                IBitConverter.ToSingle(buffer, 9, false),
                IBitConverter.ToSingle(buffer, 13, false));
        }
    }
}
