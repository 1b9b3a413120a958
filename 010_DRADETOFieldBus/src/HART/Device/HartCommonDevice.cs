/*
 * Sends HART commands to one device by its long address and keeps the decoded reply values, each
 * with a status, in HValueStatus fields. The constructor fills a table of parsers keyed by command
 * number. SendCommand hands each usable reply to the parser found for the reply's command byte,
 * and that parser stores the values and marks them Good. The Read methods send a command only when
 * refresh is asked for or the cached value is not good, then give back the cached value whatever
 * the send returned. The LRV, URV and Tag properties work the same way but throw HartException on
 * non-warning errors. The Write methods mark the value Writing before sending, so it stays not
 * good until a parsed reply sets it back to Good. Subclasses add commands by overriding
 * GetCommandParser.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRADETO.FieldBus.HART.Common;

namespace DRADETO.FieldBus.HART.Device
{
    /// <summary>
    /// A connected device spoken to by its long address: sends commands, hands each reply to the
    /// parser of its command and keeps the values of the universal and common-practice commands
    /// (1, 3, 13, 14, 15, 34, 35, 44).
    /// </summary>
    public class HartCommonDevice : HartUniversalDevice
    {
        /// <summary>
        /// Parsers are looked up by the reply's command byte. The capacity of 10 is only the
        /// starting size.
        /// </summary>
        private readonly Dictionary<byte, CommandParserHandler> _CommonCommandParsers = new Dictionary<byte, CommandParserHandler>(10);

        /// <summary>
        /// Every cached value starts UnInitialized, so IsGood is false and the first read of it
        /// sends its command. One command can fill several fields: command 3 fills the PV to FV
        /// pairs, 14 the sensor fields, and 15 fills URV, LRV and damping.
        /// </summary>
        protected HValueStatus<byte> _iPV_Unit_Code = new HValueStatus<byte>();
        protected HValueStatus<float> _iPV = new HValueStatus<float>();
        protected HValueStatus<byte> _iSV_Unit_Code = new HValueStatus<byte>();
        protected HValueStatus<float> _iSV = new HValueStatus<float>();
        protected HValueStatus<byte> _iTV_Unit_Code = new HValueStatus<byte>();
        protected HValueStatus<float> _iTV = new HValueStatus<float>();
        protected HValueStatus<byte> _iFV_Unit_Code = new HValueStatus<byte>();
        protected HValueStatus<float> _iFV = new HValueStatus<float>();
        protected HValueStatus<string> _iTag = new HValueStatus<string>();
        protected HValueStatus<uint> _iSensor_SN = new HValueStatus<uint>();
        protected HValueStatus<byte> _iSensor_Unit_Code = new HValueStatus<byte>();
        protected HValueStatus<float> _iSensor_Upper_Limit = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Lower_Limit = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Min_Span = new HValueStatus<float>();
        protected HValueStatus<float> _iURV = new HValueStatus<float>();
        protected HValueStatus<float> _iLRV = new HValueStatus<float>();
        protected HValueStatus<float> _iDamping = new HValueStatus<float>();

        /// <summary>
        /// Only the eight commands registered here have parsers at this level. Replies to other
        /// commands still pass through SendCommand but change no cached value.
        /// </summary>
        public HartCommonDevice(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            _CommonCommandParsers[1] = Command1_ParseData;
            _CommonCommandParsers[3] = Command3_ParseData;
            _CommonCommandParsers[13] = Command13_ParseData;
            _CommonCommandParsers[14] = Command14_ParseData;
            _CommonCommandParsers[15] = Command15_ParseData;
            _CommonCommandParsers[34] = Command34_ParseData;
            _CommonCommandParsers[35] = Command35_ParseData;
            _CommonCommandParsers[44] = Command44_ParseData;
        }

        /// <summary>
        /// Unit code of the primary variable as last read.
        /// </summary>
        public HValueStatus<byte> iPV_Unit_Code
        {
            // Gives the holder itself, not a copy of its value, so callers see the later changes
            // that parsers make to its Value and Status.
            get { return _iPV_Unit_Code; }
        }

        /// <summary>
        /// Unit code of the secondary variable as last read.
        /// </summary>
        public HValueStatus<byte> iSV_Unit_Code
        {
            get { return _iSV_Unit_Code; }
        }

        /// <summary>
        /// Unit code of the tertiary variable as last read.
        /// </summary>
        public HValueStatus<byte> iTV_Unit_Code
        {
            get { return _iTV_Unit_Code; }
        }

        /// <summary>
        /// Unit code of the quaternary variable as last read.
        /// </summary>
        public HValueStatus<byte> iFV_Unit_Code
        {
            get { return _iFV_Unit_Code; }
        }

        /// <summary>
        /// True for temperature transmitters.
        /// </summary>
        public virtual bool IsTemperatureHart
        {
            // The base device is never a temperature transmitter; a subclass overrides this to
            // return true.
            get { return false; }
        }

        /// <summary>
        /// Lower range value (command 15 when not yet read).
        /// </summary>
        public float LRV
        {
            get
            {
                float value;
                // Uses the cache unless it is not good. A warning does not throw, so the value
                // given back may be the parsed one or, if nothing was parsed, the old cached one.
                HartError err = ReadLRV(false, out value);
                if (!HartError.IsNullOrNoError(err) && !err.IsWarning)
                    throw new HartException(err);
                return value;
            }
        }

        /// <summary>
        /// Upper range value (command 15 when not yet read).
        /// </summary>
        public float URV
        {
            get
            {
                // Same pattern as LRV, written inline: command 15 is sent only when the cached URV
                // is not good.
                if (!_iURV.IsGood)
                {
                    HartError err = SendCommand(15);
                    if (!HartError.IsNullOrNoError(err) && !err.IsWarning)
                        throw new HartException(err);
                }
                return _iURV.Value;
            }
        }

        /// <summary>
        /// Tag (command 13 when not yet read).
        /// </summary>
        public string Tag
        {
            get
            {
                // A reply shorter than 6 data bytes leaves the tag as it was, so the value given
                // back can be null before the first good read.
                if (!_iTag.IsGood)
                {
                    HartError err = SendCommand(13);
                    if (!HartError.IsNullOrNoError(err) && !err.IsWarning)
                        throw new HartException(err);
                }
                return _iTag.Value;
            }
        }

        /// <summary>
        /// Parser of the replies to a command, or null.
        /// </summary>
        protected virtual CommandParserHandler GetCommandParser(byte command)
        {
            // Null means "no parser", and SendCommand then skips parsing without reporting an
            // error.
            CommandParserHandler handler;
            if (_CommonCommandParsers.TryGetValue(command, out handler))
                return handler;
            return null;
        }

        /// <summary>
        /// Sends a command to the device and parses its reply. A warning response code still has
        /// its data parsed and is given back; a parser error replaces no error.
        /// </summary>
        public HartError SendCommand(ushort command, params byte[] data)
        {
            // With no arguments, params gives an empty array; the overload below turns it into
            // null.
            HartFrame reply;
            return SendCommand(command, data, out reply);
        }

        /// <summary>
        /// As SendCommand, and gives the reply frame (null when none came).
        /// </summary>
        protected HartError SendCommand(ushort command, byte[] data, out HartFrame reply)
        {
            // An empty array becomes null, so a call with no data bytes and a call passing null
            // reach Hart.SendCommand the same way.
            if (data != null && data.Length == 0)
                data = null;

            HartError err = Hart.SendCommand(IdentifierInfo.LongAddress, command, data, out reply);
            // Nothing is parsed when no reply came or the error is worse than a warning. In that
            // case the cached values keep their old value and status.
            if (reply == null || (!err.IsNoError && !err.IsWarning))
                return err;

            // The parser is picked by the command byte in the reply, not by the number that was
            // requested.
            CommandParserHandler parser = GetCommandParser(reply.Command);
            // Parsers index Data without a null check, so a reply without data is not parsed.
            if (parser != null && reply.Data != null)
            {
                // A parser error takes the place of the transport result. Otherwise the result
                // from Hart.SendCommand, which may be a warning, is returned even though the data
                // was parsed.
                HartError parseErr = parser(reply);
                if (!HartError.IsNullOrNoError(parseErr))
                    return parseErr;
            }
            return err;
        }

        #region read and write of the common values
        /// <summary>
        /// The cached value is handed out even when the send fails. After an error, value may be
        /// stale, or the type default 0 if it was never read, so callers must check the returned
        /// error.
        /// </summary>
        public HartError ReadPV(bool refresh, out float value)
        {
            HartError err = HartError.NoError;
            if (refresh || !_iPV.IsGood)
                err = SendCommand(1);
            value = _iPV.Value;
            return err;
        }

        /// <summary>
        /// The primary variable as the device measures it now (command 1).
        /// </summary>
        public HartError ReadVolatilePV(out float value)
        {
            // Always sends command 1 and ignores the cache. A reply shorter than 5 data bytes
            // leaves the old PV in place while still giving no error.
            HartError err = SendCommand(1);
            value = _iPV.Value;
            return err;
        }

        /// <summary>
        /// The secondary variable now (command 3); dynamic values are always read.
        /// </summary>
        public HartError ReadVolatileSV(bool refresh, out float value)
        {
            // refresh is not used: command 3 is always sent. The same reply also updates PV, TV
            // and FV when it is long enough.
            HartError err = SendCommand(3);
            value = _iSV.Value;
            return err;
        }

        /// <summary>
        /// Too short a reply leaves TV untouched. For example, a device that sends 14 data bytes
        /// updates only PV and SV, and this method gives the old TV with no error.
        /// </summary>
        public HartError ReadVolatileTV(bool refresh, out float value)
        {
            HartError err = SendCommand(3);
            value = _iTV.Value;
            return err;
        }

        public HartError ReadVolatileFV(bool refresh, out float value)
        {
            HartError err = SendCommand(3);
            value = _iFV.Value;
            return err;
        }

        /// <summary>
        /// Reads the PV unit through command 3, not command 1. Both parsers write the same field,
        /// so whichever ran last decides the value.
        /// </summary>
        public HartError ReadPVUnitCode(bool refresh, out byte value)
        {
            HartError err = HartError.NoError;
            if (refresh || !_iPV_Unit_Code.IsGood)
                err = SendCommand(3);
            value = _iPV_Unit_Code.Value;
            return err;
        }

        public HartError ReadSVUnitCode(bool refresh, out byte value)
        {
            HartError err = HartError.NoError;
            if (refresh || !_iSV_Unit_Code.IsGood)
                err = SendCommand(3);
            value = _iSV_Unit_Code.Value;
            return err;
        }

        public HartError ReadTVUnitCode(bool refresh, out byte value)
        {
            HartError err = HartError.NoError;
            if (refresh || !_iTV_Unit_Code.IsGood)
                err = SendCommand(3);
            value = _iTV_Unit_Code.Value;
            return err;
        }

        /// <summary>
        /// One command 14 reply fills all sensor fields. After it, ReadSensorUnitCode and the limit
        /// readers are served from the cache without sending.
        /// </summary>
        public HartError ReadSensorSN(bool refresh, out uint value)
        {
            HartError err = HartError.NoError;
            if (refresh || !_iSensor_SN.IsGood)
                err = SendCommand(14);
            value = _iSensor_SN.Value;
            return err;
        }

        public HartError ReadSensorUnitCode(bool refresh, out byte value)
        {
            HartError err = HartError.NoError;
            if (refresh || !_iSensor_Unit_Code.IsGood)
                err = SendCommand(14);
            value = _iSensor_Unit_Code.Value;
            return err;
        }

        public HartError ReadSensorUpperLimit(bool refresh, out float value)
        {
            HartError err = HartError.NoError;
            if (refresh || !_iSensor_Upper_Limit.IsGood)
                err = SendCommand(14);
            value = _iSensor_Upper_Limit.Value;
            return err;
        }

        public HartError ReadSensorLowerLimit(bool refresh, out float value)
        {
            HartError err = HartError.NoError;
            if (refresh || !_iSensor_Lower_Limit.IsGood)
                err = SendCommand(14);
            value = _iSensor_Lower_Limit.Value;
            return err;
        }

        /// <summary>
        /// Shares command 15 with URV and damping, so one refresh updates all three.
        /// </summary>
        public HartError ReadLRV(bool refresh, out float value)
        {
            HartError err = HartError.NoError;
            if (refresh || !_iLRV.IsGood)
                err = SendCommand(15);
            value = _iLRV.Value;
            return err;
        }

        public HartError ReadDamping(bool refresh, out float value)
        {
            HartError err = HartError.NoError;
            if (refresh || !_iDamping.IsGood)
                err = SendCommand(15);
            value = _iDamping.Value;
            return err;
        }

        /// <summary>
        /// Writes the damping in seconds (command 34).
        /// </summary>
        public HartError WriteDamping(float value)
        {
            // Setting Writing makes IsGood false. If the reply is not parsed, the status stays
            // Writing and the next ReadDamping sends command 15 again.
            _iDamping.Status = HValueStatus.Writing;
            // The data is the bytes of the float from Hart.FloatToBytes. Command34_ParseData reads
            // the device's echo back from 4 bytes at offset 0.
            return SendCommand(34, Hart.FloatToBytes(value));
        }

        /// <summary>
        /// Writes the PV unit code (command 44).
        /// </summary>
        public virtual HartError WritePVUnit(byte pvUnitCode)
        {
            // Same write pattern as damping: the unit code is not good until a parsed command 44
            // reply sets it Good.
            _iPV_Unit_Code.Status = HValueStatus.Writing;
            return SendCommand(44, pvUnitCode);
        }
        #endregion

        #region parsers of the common commands
        /// <summary>
        /// PV unit (0) and PV (1-4).
        /// </summary>
        protected HartError Command1_ParseData(HartFrame rcvFrame)
        {
            // Every parser checks DataCount before indexing Data. A short reply changes nothing
            // and still gives NoError, so length problems never show up as errors.
            if (rcvFrame.DataCount >= 5)
            {
                _iPV_Unit_Code.Value = rcvFrame.Data[0];
                _iPV.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                _iPV_Unit_Code.Status = _iPV.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Loop current (0-3), then unit and value of PV (4, 5-8), SV (9, 10-13), TV (14, 15-18)
        /// and FV (19, 20-23), as far as the device sends them.
        /// </summary>
        protected HartError Command3_ParseData(HartFrame rcvFrame)
        {
            // After the 4-byte loop current (not stored), each variable takes 5 bytes: a unit byte
            // and a 4-byte float. PV ends at index 8, so it needs a count of 9; SV ends at 13
            // (count 14), TV at 18 (count 19) and FV at 23 (count 24).
            int count = rcvFrame.DataCount;
            if (count >= 9)
            {
                _iPV_Unit_Code.Value = rcvFrame.Data[4];
                _iPV.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                _iPV_Unit_Code.Status = _iPV.Status = HValueStatus.Good;
            }
            if (count >= 14)
            {
                _iSV_Unit_Code.Value = rcvFrame.Data[9];
                _iSV.Value = Hart.BytesToFloat(rcvFrame.Data, 10);
                _iSV_Unit_Code.Status = _iSV.Status = HValueStatus.Good;
            }
            if (count >= 19)
            {
                _iTV_Unit_Code.Value = rcvFrame.Data[14];
                _iTV.Value = Hart.BytesToFloat(rcvFrame.Data, 15);
                _iTV_Unit_Code.Status = _iTV.Status = HValueStatus.Good;
            }
            if (count >= 24)
            {
                _iFV_Unit_Code.Value = rcvFrame.Data[19];
                _iFV.Value = Hart.BytesToFloat(rcvFrame.Data, 20);
                _iFV_Unit_Code.Status = _iFV.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Tag: the first 6 bytes, packed ASCII.
        /// </summary>
        protected HartError Command13_ParseData(HartFrame rcvFrame)
        {
            // Only the first 6 data bytes are decoded, whatever else the reply carries.
            if (rcvFrame.DataCount >= 6)
            {
                // TrimEnd removes the trailing spaces that pad a tag shorter than the field.
                _iTag.Value = Encoding.ASCII.GetString(PackedASCII.Decode(rcvFrame.Data, 0, 6)).TrimEnd();
                _iTag.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Sensor serial number (0-2), limits unit (3), upper limit (4-7), lower limit (8-11),
        /// minimum span (12-15).
        /// </summary>
        protected HartError Command14_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount >= 16)
            {
                // A 24-bit big-endian number: data bytes 0x01, 0x02, 0x03 give 0x010203, which is
                // 66051.
                _iSensor_SN.Value = (uint)(rcvFrame.Data[0] << 16 | rcvFrame.Data[1] << 8 | rcvFrame.Data[2]);
                _iSensor_Unit_Code.Value = rcvFrame.Data[3];
                _iSensor_Upper_Limit.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
                _iSensor_Lower_Limit.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
                _iSensor_Min_Span.Value = Hart.BytesToFloat(rcvFrame.Data, 12);
                _iSensor_SN.Status = _iSensor_Unit_Code.Status = _iSensor_Upper_Limit.Status
                    = _iSensor_Lower_Limit.Status = _iSensor_Min_Span.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Alarm (0), transfer function (1), range unit (2), URV (3-6), LRV (7-10), damping
        /// (11-14).
        /// </summary>
        protected HartError Command15_ParseData(HartFrame rcvFrame)
        {
            // The count must be at least 15 because damping ends at byte 14. Bytes 0 to 2 (alarm,
            // transfer function and range unit) are not stored.
            if (rcvFrame.DataCount >= 15)
            {
                _iURV.Value = Hart.BytesToFloat(rcvFrame.Data, 3);
                _iLRV.Value = Hart.BytesToFloat(rcvFrame.Data, 7);
                _iDamping.Value = Hart.BytesToFloat(rcvFrame.Data, 11);
                _iURV.Status = _iLRV.Status = _iDamping.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Damping as the device took it (0-3).
        /// </summary>
        protected HartError Command34_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount >= 4)
            {
                // The device may round or limit the written damping, so the value stored here is
                // the one it reports back, not the one that was sent.
                _iDamping.Value = Hart.BytesToFloat(rcvFrame.Data, 0);
                _iDamping.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Range as the device took it: unit (0), URV (1-4), LRV (5-8).
        /// </summary>
        protected HartError Command35_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount >= 9)
            {
                // Command 35 has no registered write method at this level; its reply is parsed
                // whenever some caller sends it. The range unit at byte 0 is not stored.
                _iURV.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                _iLRV.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                _iURV.Status = _iLRV.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// PV unit as the device took it (0).
        /// </summary>
        protected HartError Command44_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount >= 1)
            {
                // Stores the unit the device echoes back, which sets the status from Writing back
                // to Good.
                _iPV_Unit_Code.Value = rcvFrame.Data[0];
                _iPV_Unit_Code.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }
        #endregion
    }
}
