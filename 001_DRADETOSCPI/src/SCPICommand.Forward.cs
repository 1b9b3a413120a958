using System;
using System.Collections.Generic;
using System.Threading;

using SelreFen.Comm.Core;
using SelreFen.Protocols.SCPI;

using DRADETO.Module.Controller;
using DRADETO.Module.Electric;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// True while forward mode is on: the received lines go to a board's link.
        /// </summary>
        private static bool forwardEnabled;

        /// <summary>
        /// True while forward mode is locked: DIAGnostic:FORWardform 0 can't end it.
        /// </summary>
        private static bool forwardLocked;

        /// <summary>
        /// The board forward mode talks to: 0 controller, 1 electrical board.
        /// </summary>
        private static int forwardBoard;

        /// <summary>
        /// Gets each received line first. In forward mode a line of hex bytes goes to the board's
        /// link and the board's answer comes back in hex; the forward commands themselves stay SCPI
        /// commands so the mode can be left.
        /// </summary>
        private static bool ProcessForwardTemperatureModuleCommand(string line)
        {
            if (!forwardEnabled) return false;
            string header = line.TrimStart(':').ToUpperInvariant();
            if (header.StartsWith("DIAG:FORW") || header.StartsWith("DIAGNOSTIC:FORW")
                || header.StartsWith("DIAG:LOCK") || header.StartsWith("DIAGNOSTIC:LOCK")) return false;
            byte[] request;
            try
            {
                request = ParseHex(line);
            }
            catch (FormatException)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, new CommandInfo(line, new ParameterInfo[0]));
                return true;
            }
            byte[] reply = Exchange(forwardBoard == 1 ? Electricity.CommClient : Controller.CommClient, request);
            Entity.WriteToOutBuffer(reply == null ? string.Empty : BitConverter.ToString(reply).Replace("-", string.Empty));
            return true;
        }

        /// <summary>
        /// Sends bytes on a board's link and gives the bytes it answers within 500 ms (null when none).
        /// </summary>
        private static byte[] Exchange(iSerialCommClient client, byte[] request)
        {
            if (client == null || !client.Connect()) return null;
            client.DiscardInBuffer();
            client.Write(request);
            List<byte> reply = new List<byte>();
            byte[] buffer = new byte[256];
            int timeout = 500;
            int read;
            while ((read = client.Read(buffer, 0, buffer.Length, timeout)) > 0)
            {
                for (int i = 0; i < read; i++) reply.Add(buffer[i]);
                timeout = 20;
            }
            return reply.Count == 0 ? null : reply.ToArray();
        }

        /// <summary>
        /// Lets both boards sleep (their live data polling stops) and waits for a poll under way.
        /// </summary>
        private static void SleepBoards()
        {
            Controller.Sleep();
            Electricity.Sleep();
            Thread.Sleep(500);
        }

        /// <summary>
        /// Wakes both boards up again.
        /// </summary>
        private static void WakeUpBoards()
        {
            Controller.WakeUp();
            Electricity.WakeUp();
        }

        /// <summary>
        /// Sends the hex telegram of the command's parameter on a board's link (the boards sleep
        /// meanwhile) and replies with the answer in hex.
        /// </summary>
        private static bool SendRawCommand(iSerialCommClient client, CommandInfo commandInfo)
        {
            byte[] request;
            try
            {
                request = ParseHex(GetParam(commandInfo, 0));
            }
            catch (FormatException)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            if (!forwardEnabled) SleepBoards();
            byte[] reply = Exchange(client, request);
            if (!forwardEnabled) WakeUpBoards();
            if (reply == null)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(BitConverter.ToString(reply).Replace("-", string.Empty));
            return true;
        }

        /// <summary>
        /// DIAGnostic:FORWardform 0|1[,"CONTroller"|"ELECtricity"] : ends or starts forward mode
        /// (the boards sleep while it is on).
        /// </summary>
        private static bool ShowForwardForm(CommandInfo commandInfo)
        {
            bool on = GetParam(commandInfo, 0) == "1";
            if (!on && forwardLocked)
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            string board = GetParam(commandInfo, 1);
            if (board != null)
            {
                forwardBoard = board.StartsWith("ELEC", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
            }
            if (on && !forwardEnabled) SleepBoards();
            if (!on && forwardEnabled) WakeUpBoards();
            forwardEnabled = on;
            return true;
        }

        /// <summary>
        /// DIAGnostic:FORWardform? : "on,board,locked".
        /// </summary>
        private static bool QueryForwardForm(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", ToText(forwardEnabled), forwardBoard, ToText(forwardLocked)));
            return true;
        }

        /// <summary>
        /// DIAGnostic:FORWardform:VALue item,value : item 0 is the board (CONTroller|ELECtricity).
        /// </summary>
        private static bool SetForwardFormValue(CommandInfo commandInfo)
        {
            double item;
            if (!TryGetDouble(commandInfo, 0, out item)) return false;
            if (item != 0)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            forwardBoard = GetParam(commandInfo, 1).StartsWith("ELEC", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
            return true;
        }

        /// <summary>
        /// DIAGnostic:LOCKforward 0|1 : locks forward mode on or unlocks it.
        /// </summary>
        private static bool LockForwardForm(CommandInfo commandInfo)
        {
            forwardLocked = GetParam(commandInfo, 0) == "1";
            if (forwardLocked && !forwardEnabled)
            {
                SleepBoards();
                forwardEnabled = true;
            }
            return true;
        }
    }
}
