/*
 * Models one HART frame as a preamble count, delimiter, address, optional expansion bytes,
 * command, byte count, status and data, and converts between that model and raw bytes. The
 * constructors build outgoing requests. ToBuffer serializes a frame with preambles and an XOR
 * check byte. Parse scans a receive buffer with a byte-by-byte state machine and accepts a frame
 * only when its check byte matches and, for some response types, when its address and command echo
 * the request that was sent. The static sdcFrameFlag is shared by every instance, so the last
 * request built through a data-taking constructor decides how Parse reads command 31 data.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DRADETO.FieldBus.HART
{
    /*
     * Examplified Frame Format:
     *   FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF 82 81 D8 B5 B7 00 98 00 0E XX 
     *    -  preambles  - dl         -- address -----------           cm bc 
     *
     *    -  status              - data------------                   check
     *
     * CHECK:  XOR of all bytes except Preambles, not including Check itself, preambles are not included in ByteCount.
     */


    public class HartFrame
    {

        /// <summary>
        /// Within this class it serves only as the starting capacity of the list that ToBuffer
        /// fills.
        /// </summary>
        public static readonly int MAX_FRAME_LEN = 348;
        /// <summary>
        /// Parse stops scanning when it has to restart and fewer than this many bytes remain after
        /// the current index; for example, length 20 at index 16 gives 16 + 5 &gt; 20, so it exits.
        /// </summary>
        public static readonly int MIN_FRAME_LEN = 5;

        /// <summary>
        /// Static, so one value is shared by all frames. The byte-command constructor sets it and
        /// the ushort-command constructor clears it. When it is set, Parse stores command 31 data
        /// as-is; when it is clear, Parse splits a two-byte extended command off the data.
        /// </summary>
        private static bool sdcFrameFlag = false;

        private const byte MAX_DATA_LEN = 254;

        #region Fields
        /// <summary>
        /// Number of 0xFF bytes before the delimiter; ToBuffer writes 20 instead when this is below
        /// 2 or above 20.
        /// </summary>
        private byte _Preambles = 6;

        /// <summary>
        /// Bit 7 selects a five-byte address, bits 5-6 give an expansion byte count, and the low
        /// three bits give the frame type, of which Parse accepts 1, 2 and 6.
        /// </summary>
        private byte _Delimiter = 0;

        /// <summary>
        /// Holds one byte for a short address and five for a long one, as chosen by delimiter bit
        /// 7.
        /// </summary>
        private byte[] _Address = null;
        private byte[] _ExpBytes = null;

        private byte _Command = 0;
        /// <summary>
        /// Extended command number carried in the first two data bytes when Command is 0x1F (31).
        /// </summary>
        private ushort _ExCommand = 0;

        /// <summary>
        /// Counts the bytes after the byte count field up to the check byte, including the two
        /// status bytes on frames that carry them; DataCount subtracts those.
        /// </summary>
        private byte _ByteCount = 0;

        private byte[] _Status = null;
        private byte[] _Data = null;
        private byte _Check = 0;

        //masks to decide which type this frame is (REQUEST from master or RESPONSE from slave)
        static readonly byte DELIMITER_ADDRTYPE_BIT = 0x80;  // 0b 1000 0000
        /// <summary>
        /// Bits 5-6 hold the number of expansion bytes that follow the address, read in Parse by
        /// shifting right by 5.
        /// </summary>
        static readonly byte DELIMITER_EXPBYTES_BIT = 0x60;  // 0b 0110 0000
        /// <summary>
        /// The low three bits give the frame type; 0x02 is treated as a request, and DataCount then
        /// counts every byte as data.
        /// </summary>
        static readonly byte DELIMITER_FRAMETYPE_BIT = 0x07; // 0b 0000 0111
        /// <summary>
        /// Bit 7 of the first address byte; Parse uses it to split each frame type into
        /// master-bit-set and master-bit-clear variants.
        /// </summary>
        static readonly byte ADDR_MASTER_BIT = 0x80;         // 0b 1000 0000
        /// <summary>
        /// Bit 6 of the first address byte, used only for response frames to pick the _B variants.
        /// </summary>
        static readonly byte ADDR_BURST_BIT = 0x40;          // 0b 0100 0000

        /// <summary>
        /// Command object attached to a request; Parse copies it onto the frame it accepts as the
        /// reply.
        /// </summary>
        private ICommand _HartCommand = null;
        #endregion

        #region Public properties

        public byte Preambles
        {
            get { return _Preambles; }
            set { _Preambles = value; }
        }

        public byte Delimiter
        {
            get { return _Delimiter; }
            set { _Delimiter = value; }
        }

        public byte[] Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        public byte[] ExpBytes
        {
            get { return _ExpBytes; }
            set { _ExpBytes = value; }
        }

        public byte Command
        {
            get { return _Command; }
            set { _Command = value; }
        }

        public ushort ExCommand
        {
            get { return _ExCommand; }
            set { _ExCommand = value; }
        }

        public byte ByteCount
        {
            get { return _ByteCount; }
            set { _ByteCount = value; }
        }

        /// <summary>
        /// Payload length after the status bytes: the whole ByteCount for a request (type 2),
        /// otherwise ByteCount minus the two status bytes, so a response with ByteCount 14 has 12
        /// data bytes. Parse rejects non-request frames with ByteCount below 2 before it reads
        /// this.
        /// </summary>
        public byte DataCount
        {
            get
            {
                if ((Delimiter & DELIMITER_FRAMETYPE_BIT) == 0x02)
                    return ByteCount;
                else
                    return (byte)(ByteCount - 2);
            }
        }

        public byte[] Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// True when bit 7 of the first status byte is set, marking that byte as communication
        /// status rather than a response code; Status must hold at least one byte.
        /// </summary>
        public bool IsCommStatus
        {
            get
            {
                return ((_Status[0] & 0x80) == 0x80) ? true : false;
            }
        }

        /// <summary>
        /// Returns the low seven bits of the first status byte, so 0x05 gives 5. When bit 7 is set
        /// it returns 0, so a communication-status frame reads the same as response code 0.
        /// </summary>
        public byte ResponseCode
        {
            get
            {
                if ((_Status[0] & 0x80) == 0)
                    return (byte)(_Status[0] & 0x7F);
                else
                    return 0;
            }
        }

        public byte[] Data
        {
            get { return _Data; }
            set { _Data = value; }
        }


        public byte Check
        {
            get { return _Check; }
            set { _Check = value; }
        }

        /// <summary>
        /// Compares the delimiter with bit 7 cleared against 1, so both 0x01 and 0x81 count as
        /// burst, but only if bits 5-6 are clear.
        /// </summary>
        public bool IsBurst
        {
            get
            {
                if ((Delimiter & 0x7F) == (byte)1)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Leaves every field at its default; Parse fills the frame in field by field.
        /// </summary>
        public HartFrame()
        {
        }

        /// <summary>
        /// Builds a short-address request (delimiter 0x02) for command 0, with no data and six
        /// preambles.
        /// </summary>
        public HartFrame(byte address)
        {
            Preambles = 6;
            Delimiter = 0x02;
            Address = new byte[] { address };
            Command = 0x00;
            Data = null;
            ByteCount = 0;
        }

        /// <summary>
        /// Reverses BitConverter's output to put the high byte first, so 1024 (0x0400) gives 04 00;
        /// this relies on BitConverter returning little-endian order, as the inline comment states.
        /// </summary>
        public byte[] ToBigEndianBytes(ushort value)
        {
            byte[] bytes = BitConverter.GetBytes(value); //Low endian
            Array.Reverse(bytes);
            return bytes;
        }

        /// <summary>
        /// Builds a long-address request (delimiter 0x82) that sends the command and data
        /// unchanged, with ByteCount set to the data length, or 0 for null data. It sets the shared
        /// sdcFrameFlag, so Parse keeps command 31 data unsplit.
        /// </summary>
        public HartFrame(byte num_preamble, byte[] address, byte command, byte[] data)
        {
            sdcFrameFlag = true;

            Preambles = num_preamble;
            Delimiter = 0x82;
            Address = address;
            Command = command;
            Data = data;

            if (Data == null)
                ByteCount = 0;
            else
                ByteCount = (byte)data.Length;
        }

        /// <summary>
        /// Builds a long-address request like the byte-command constructor but clears sdcFrameFlag,
        /// so Parse splits an extended command off command 31 data.
        /// </summary>
        public HartFrame(byte num_preamble, byte[] address, ushort command, byte[] data)
        {
            sdcFrameFlag = false;

            Preambles = num_preamble;
            Delimiter = 0x82;
            Address = address;

            #region //
            // Commands above 255 go out as command 0x1F with the command number as the first two
            // data bytes; for example, command 1024 with data d0 d1 d2 gives Data 04 00 d0 d1 d2
            // and ByteCount 5.
            if (command > 255)
            {
                Command = 0x1F;
                ExCommand = command;
                byte[] bytes = null;
                byte[] bytes_cmd = ToBigEndianBytes(command);
                if (data != null)
                {
                    bytes = new byte[data.Length + 2];
                    data.CopyTo(bytes, 2);
                }
                else
                {
                    bytes = new byte[2];
                }
                bytes_cmd.CopyTo(bytes, 0);

                Data = bytes;
                ByteCount = (byte)bytes.Length;
            }
            else
            {
                // Commands 0-255 are sent directly, and ExCommand stays 0.
                Command = (byte)command;
                Data = data;

                if (Data == null)
                    ByteCount = 0;
                else
                    ByteCount = (byte)data.Length;
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Scans rcvBuff from startIdx up to rcvBuffLength for one frame and returns it only if its
        /// XOR check matches. hart_frame_send is the request being answered; it supplies the
        /// address, command and extended command that certain replies must echo. Returns null for
        /// null arguments, when no complete frame is found, or when the first complete frame fails
        /// its check, because scanning stops at the first check byte.
        /// </summary>
        public static HartFrame Parse( byte[] rcvBuff, int startIdx, int rcvBuffLength, HartFrame hart_frame_send)
        {
            int i;
            byte u8_data;
            RCVState rcv_state = RCVState.RCV_PRE;
            // Running XOR of every byte from the delimiter through the last data byte, compared
            // with the check byte at the end.
            byte parity_temp = 0;
            Frame frame_type = Frame.IS_UNKNOWN;
            byte check_res = 0;
            // Counts preambles in the preamble states and consumed bytes after that; it is reset
            // to 0 whenever the parser restarts.
            byte byte_temp = 0;
            // Position within the multi-byte fields (address, expansion bytes, status, data); it
            // is reset as each field starts.
            byte field_idx = 0;
            bool exitflag = false;

            HartFrame frame = null;

            if (rcvBuff == null || hart_frame_send == null)
            {
                return null;
            }

            for (i = startIdx; i < rcvBuffLength; i++)
            {

                u8_data = rcvBuff[i];

                switch (rcv_state)
                {
                    //过滤无效前导码
                    case RCVState.RCV_PRE:
                        // A 0xFF starts a new candidate frame and counts as the first preamble;
                        // any other byte is skipped.
                        if (byte_temp == 0 && u8_data == 0xFF)
                        {
                            byte_temp = 1;
                            rcv_state = RCVState.RCV_START;
                            frame = new HartFrame();
                        }
                        break;

                    //开始接收帧数据
                    //前导码部分
                    case RCVState.RCV_START:
                        if (u8_data != 0xFF)
                        {
                            // Fewer than two 0xFF before a non-0xFF byte means the run was not a
                            // preamble, so the parser restarts; the current byte is not examined
                            // again.
                            if (byte_temp < 2)
                            {
                                rcv_state = RCVState.RCV_PRE;
                                byte_temp = 0;
                                if (i + MIN_FRAME_LEN > rcvBuffLength)
                                    exitflag = true;
                                break;
                            }
                            else
                            {
                                // byte_temp now equals the number of 0xFF bytes seen, so five
                                // preambles store Preambles 5.
                                frame_type = Frame.IS_UNKNOWN;
                                frame.Preambles = byte_temp;
                                parity_temp = 0;
                                //解析定界符
                                frame.Delimiter = u8_data;
                                parity_temp ^= u8_data;
                                // Only bit 7 is cleared before the type test, so a delimiter with
                                // expansion bits set does not equal 1, 2 or 6 and restarts the
                                // parser.
                                u8_data &= 0x7F;
                                if (u8_data == 1 || u8_data == 2 || u8_data == 6)
                                {
                                    if (u8_data == 1)
                                        frame_type = Frame.IS_BURST;
                                    if (u8_data == 2)
                                        frame_type = Frame.IS_REQUEST;
                                    if (u8_data == 6)
                                        frame_type = Frame.IS_RESPONSE;
                                    rcv_state = RCVState.RCV_ADDR;
                                    field_idx = 0;
                                }
                                else
                                {
                                    rcv_state = RCVState.RCV_PRE;
                                    byte_temp = 0;
                                    if (i + MIN_FRAME_LEN > rcvBuffLength)
                                        exitflag = true;
                                    break;
                                }
                            }
                        }
                        // Counts another preamble, or the delimiter when the frame has just been
                        // accepted.
                        byte_temp++;
                        break;

                    //地址
                    case RCVState.RCV_ADDR:
                        // A long address is filled one byte per call until five bytes are in; a
                        // short address takes a single byte.
                        if ((frame.Delimiter & DELIMITER_ADDRTYPE_BIT) == 0x80) //5byte
                        {
                            if (frame.Address == null)
                                frame.Address = new byte[5];
                            frame.Address[field_idx] = u8_data;
                            parity_temp ^= u8_data;
                            field_idx++;
                            if (field_idx == 5)
                            {
                                if ((frame.Delimiter & DELIMITER_EXPBYTES_BIT) == 0)
                                    rcv_state = RCVState.RCV_CMD;
                                else
                                    rcv_state = RCVState.RCV_EXPBYTES;
                                field_idx = 0;
                            }
                        }
                        else
                        {
                            if (frame.Address == null)
                                frame.Address = new byte[1];
                            frame.Address[0] = u8_data;
                            parity_temp ^= u8_data;

                            if ((frame.Delimiter & DELIMITER_EXPBYTES_BIT) == 0)
                                rcv_state = RCVState.RCV_CMD;
                            else
                                rcv_state = RCVState.RCV_EXPBYTES;
                            field_idx = 0;
                        }

                        byte_temp++;

                        // Once the address is complete, the frame type is narrowed by
                        // ADDR_MASTER_BIT and, for responses, also by ADDR_BURST_BIT.
                        if (rcv_state == RCVState.RCV_CMD ||
                            rcv_state == RCVState.RCV_EXPBYTES)
                        {
                            switch (frame_type)
                            {
                                case Frame.IS_BURST:
                                    if ((frame.Address[0] & ADDR_MASTER_BIT) == 0x80)
                                    {
                                        frame_type = Frame.IS_BTOPM;
                                    }
                                    else
                                    {
                                        frame_type = Frame.IS_BTOSM;
                                    }
                                    break;

                                case Frame.IS_REQUEST:
                                    if ((frame.Address[0] & ADDR_MASTER_BIT) == 0x80)
                                    {
                                        frame_type = Frame.IS_PM;
                                    }
                                    else
                                    {
                                        frame_type = Frame.IS_SM;
                                    }
                                    break;

                                case Frame.IS_RESPONSE:
                                    if ((frame.Address[0] & ADDR_MASTER_BIT) == 0x80)
                                    {
                                        if ((frame.Address[0] & ADDR_BURST_BIT) == 0x40)
                                            frame_type = Frame.IS_REPM_B;
                                        else
                                            frame_type = Frame.IS_REPM;
                                    }
                                    else
                                    {
                                        if ((frame.Address[0] & 0x40) == 0x40)
                                            frame_type = Frame.IS_RESM_B;
                                        else
                                            frame_type = Frame.IS_RESM;

                                        // A master-bit-clear response must echo the sent address.
                                        // For a long address, bits 0-5 of the first byte and the
                                        // four following bytes must match; for a short address,
                                        // bits 0-5 must equal the sent short address. A mismatch
                                        // restarts the parser.
                                        if ((frame.Delimiter & DELIMITER_ADDRTYPE_BIT) == 0x80)   /*5 byte address*/
                                        {
                                            if ((frame.Address[0] & 0x3F) != (hart_frame_send.Address[0] & 0x3F) ||
                                                 frame.Address[1] != hart_frame_send.Address[1] ||
                                                 frame.Address[2] != hart_frame_send.Address[2] ||
                                                 frame.Address[3] != hart_frame_send.Address[3] ||
                                                 frame.Address[4] != hart_frame_send.Address[4])
                                            {
                                                rcv_state = RCVState.RCV_PRE;
                                                byte_temp = 0;
                                                if (i + MIN_FRAME_LEN > rcvBuffLength)
                                                    exitflag = true;
                                            }
                                        }
                                        else
                                        {
                                            if ((frame.Address[0] & 0x3F) != hart_frame_send.Address[0])
                                            {
                                                rcv_state = RCVState.RCV_PRE;
                                                byte_temp = 0;
                                                if (i + MIN_FRAME_LEN > rcvBuffLength)
                                                    exitflag = true;
                                            }
                                        }
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                        break;

                    case RCVState.RCV_EXPBYTES:
                        // Bits 5-6 of the delimiter give the expansion byte count, so 0x40 >> 5 is
                        // 2.
                        byte expend_bytes = (byte)((frame.Delimiter & DELIMITER_EXPBYTES_BIT) >> 5);
                        if (frame.ExpBytes == null)
                            frame.ExpBytes = new byte[expend_bytes];

                        frame.ExpBytes[field_idx] = u8_data;
                        parity_temp ^= u8_data;
                        field_idx++;
                        if (expend_bytes == field_idx)
                        {
                            rcv_state = RCVState.RCV_CMD;
                        }
                        byte_temp++;
                        break;

                    case RCVState.RCV_CMD:
                        frame.Command = u8_data;
                        parity_temp ^= u8_data;
                        rcv_state = RCVState.RCV_BCNT;
                        byte_temp++;

                        // Only IS_RESM and IS_RESM_B frames must echo the sent command; other
                        // frame types accept any command.
                        if (frame_type == Frame.IS_RESM_B ||
                            frame_type == Frame.IS_RESM)
                        {
                            //Command is not equal, Parse Fail
                            if (frame.Command != hart_frame_send.Command)
                            {
                                rcv_state = RCVState.RCV_PRE;
                                byte_temp = 0;
                                if (i + MIN_FRAME_LEN > rcvBuffLength)
                                    exitflag = true;
                            }
                        }
                        break;

                    case RCVState.RCV_BCNT:
                        frame.ByteCount = u8_data;
                        parity_temp ^= u8_data;

                        if (frame.ByteCount > 256)
                        {
                            rcv_state = RCVState.RCV_PRE;
                            byte_temp = 0;
                            if (i + MIN_FRAME_LEN > rcvBuffLength)
                                exitflag = true;
                        }
                        else
                        {
                            // A request's byte count may be 0, which goes straight to the check
                            // byte. Responses and bursts need at least two bytes for the status
                            // pair, otherwise the parser restarts.
                            if ((frame.Delimiter & DELIMITER_FRAMETYPE_BIT) == 0x02) /*REQEUST*/
                            {
                                if (frame.ByteCount == 0)
                                {
                                    rcv_state = RCVState.RCV_CHK;
                                }
                                else
                                {
                                    rcv_state = RCVState.RCV_DATA;
                                }
                            }
                            else
                            {
                                if (frame.ByteCount < 2)
                                {
                                    rcv_state = RCVState.RCV_PRE;
                                    byte_temp = 0;
                                    if (i + MIN_FRAME_LEN > rcvBuffLength)
                                        exitflag = true;
                                }
                                else
                                {
                                    rcv_state = RCVState.RCV_STATE;
                                }
                            }
                            byte_temp++;
                            field_idx = 0;
                        }
                        break;

                    //响应状态字节
                    case RCVState.RCV_STATE:
                        if (frame.Status == null)
                            frame.Status = new byte[2];

                        frame.Status[field_idx] = u8_data;
                        parity_temp ^= u8_data;
                        field_idx++;

                        // Once both status bytes are read, a ByteCount of exactly 2 means no data
                        // follows.
                        if (field_idx == 2)
                        {
                            if (frame.ByteCount == 2)
                            {
                                rcv_state = RCVState.RCV_CHK;
                            }
                            else
                            {
                                field_idx = 0;
                                rcv_state = RCVState.RCV_DATA;
                            }
                        }
                        byte_temp++;
                        break;

                    //响应数据域
                    case RCVState.RCV_DATA:
                        // Allocated with DataCount slots when the first data byte arrives.
                        if (frame.Data == null)
                            frame.Data = new byte[frame.DataCount];

                        // For command 31 with sdcFrameFlag clear, the first two data bytes form
                        // ExCommand high byte first (04 00 gives 1024), and it must equal the sent
                        // request's ExCommand for any frame type. Later bytes are stored two
                        // places lower in Data.
                        if (frame.Command == 31 && !sdcFrameFlag) /*hart7扩展bytes*/
                        {
                            if (field_idx >= 2)
                            {
                                if (field_idx - 2 < frame.Data.Length)
                                    frame.Data[field_idx - 2] = u8_data;
                            }
                            else if (field_idx == 0)
                            {
                                frame.ExCommand = (ushort)(u8_data * 256);
                            }
                            else if (field_idx == 1)
                            {
                                frame.ExCommand += u8_data;

                                //EXT_Command is not Equal,Parse Fail
                                if (frame.ExCommand != hart_frame_send.ExCommand)
                                {
                                    rcv_state = RCVState.RCV_PRE;
                                    byte_temp = 0;
                                    if (i + MIN_FRAME_LEN > rcvBuffLength)
                                        exitflag = true;
                                }
                            }
                        }
                        else
                        {
                            if (field_idx < frame.Data.Length)
                                frame.Data[field_idx] = u8_data;
                        }
                        parity_temp ^= u8_data;
                        field_idx++;

                        // Ends the data field after DataCount bytes, which excludes the status
                        // bytes only for frames that carry them.
                        if (field_idx >= frame.DataCount)
                        {
                            field_idx = 0;
                            rcv_state = RCVState.RCV_CHK;
                        }
                        byte_temp++;
                        break;

                    //校验字节
                    case RCVState.RCV_CHK:
                        // Any check byte ends the scan; the frame counts only if the byte equals
                        // the running XOR.
                        frame.Check = u8_data;
                        rcv_state = RCVState.RCV_PRE;

                        if (frame.Check != parity_temp)
                        {
                            check_res = 0;
                        }
                        else
                        {
                            check_res = 1;
                        }

                        byte_temp = 0;
                        exitflag = true;
                        break;

                    default:
                        rcv_state = RCVState.RCV_PRE;
                        frame_type = Frame.IS_UNKNOWN;
                        byte_temp = 0;
                        break;
                }
                if (exitflag)
                {
                    break;
                }
            }
            // A valid frame takes the sent request's HartCommand.
            if (check_res == 1)
            {
                frame.HartCommand = hart_frame_send.HartCommand;
                return frame;
            }
            return null;
        }

        /// <summary>
        /// Serializes the frame as preambles, delimiter, address, command, ByteCount, status bytes
        /// for type 6 frames, data and an XOR check byte. Returns null when Address is missing, or
        /// when ByteCount is nonzero and Data is null. ByteCount is written as set and is not
        /// recomputed from Data. Example: new HartFrame(5) gives six 0xFF, then 02 05 00 00 and
        /// check 02^05^00^00 = 07.
        /// </summary>
        public byte[] ToBuffer()
        {
            if (Address == null || (ByteCount != 0 && Data == null))
                return null;

            byte i, preamble_val;
            byte check = 0;
            List<byte> bytes = new List<byte>(MAX_FRAME_LEN);

            if (Preambles < 2 || Preambles > 20)
                preamble_val = 20;
            else
                preamble_val = Preambles;

            for (i = 0; i < preamble_val; i++)
                bytes.Add((byte)0xFF);

            bytes.Add(Delimiter); /*Delemiter*/

            // A long address writes its first byte with bits 6 and 7 cleared and needs Address to
            // hold five bytes; a short address of 0x10 or more is written as 0.
            if ((Delimiter & 0x80) == 0x80)
            {
                /*长地址*/
                for (i = 0; i < 5; i++)
                {
                    if (i == 0)
                        bytes.Add((byte)(Address[i] & 0x3F));
                    else
                        bytes.Add(Address[i]);
                }
            }
            else
            {
                /*短地址*/
                if (Address[0] < 0x10)
                    bytes.Add(Address[0]);
                else
                    bytes.Add((byte)0);
            }

            bytes.Add(Command);
            bytes.Add(ByteCount);

            // Type 6 frames need Status to hold two bytes.
            if ((byte)(Delimiter & 0x07) == 0x06)
            {
                bytes.Add(Status[0]);
                bytes.Add(Status[1]);
            }
            if (Data != null)
            {
                bytes.AddRange(Data);
            }


            // Starting at index preamble_val skips the preambles, so the XOR covers the delimiter
            // through the last data byte.
            for (int k = preamble_val; k < bytes.Count; k++)
                check ^= bytes[k];

            bytes.Add(check);

            return bytes.ToArray();
        }

        #region IHARTCommand 

        public ICommand HartCommand
        {
            get { return _HartCommand; }
            set { _HartCommand = value; }
        }
        #endregion
    }
}
