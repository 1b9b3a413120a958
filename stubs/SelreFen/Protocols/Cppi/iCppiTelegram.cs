// Replacement of the maker's framework SelreFen.Protocols.Cppi: one CPPI telegram
// (request or reply): address, 16-bit command, status and data block.
using System;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// A CPPI telegram: the board address, the 16-bit command, the status byte and the data block.
    /// </summary>
    public class iCppiTelegram
    {
        /// <summary>Status of a reply that carried out the command.</summary>
        public const byte StatusOk = 0x00;
        /// <summary>Status of a reply that refused the command (command error).</summary>
        public const byte StatusCError = 0x43;

        /// <summary>
        /// Makes a telegram with the given data block (empty when none is given).
        /// </summary>
        public iCppiTelegram(byte address, ushort command, params byte[] block)
        {
            Address = address;
            Command = command;
            Block = block ?? new byte[0];
        }

        /// <summary>Board address.</summary>
        public byte Address { get; set; }

        /// <summary>Command number.</summary>
        public ushort Command { get; set; }

        /// <summary>Status byte (StatusOk in requests and in good replies).</summary>
        public byte Status { get; set; }

        /// <summary>Data block.</summary>
        public byte[] Block { get; set; }

        /// <summary>Length of the data block.</summary>
        public int Length { get { return Block.Length; } }

        /// <summary>
        /// True when a reply came and its status is OK.
        /// </summary>
        public static bool IsStatusOk(iCppiTelegram telegram)
        {
            return telegram != null && telegram.Status == StatusOk;
        }

        /// <summary>
        /// True when a reply came and its status is the command error.
        /// </summary>
        public static bool IsStatusCError(iCppiTelegram telegram)
        {
            return telegram != null && telegram.Status == StatusCError;
        }
    }
}
