using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using SelreFen.IO.Log;
using SelreFen.Protocols.SCPI;

using DRADETO.Core;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// True once the application commands are registered on the listener.
        /// </summary>
        private static bool applicationCommandsInitialed;

        /// <summary>
        /// A control of the UI thread: the thread that first uses the class (the program's start,
        /// registering the commands), when it runs the windows (an STA thread). It is made here,
        /// since that thread has no window yet.
        /// </summary>
        private static readonly Control uiControl;

        static SCPICommand()
        {
            if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA) return;
            uiControl = new Control();
            uiControl.CreateControl();
        }

        /// <summary>
        /// Runs an action on the UI thread and gives its result (handlers run on the carrier's
        /// thread; module events update the screens); directly when there is no UI thread.
        /// </summary>
        private static bool OnUI(Func<bool> action)
        {
            if (uiControl == null || !uiControl.InvokeRequired) return action();
            bool result = false;
            Exception error = null;
            uiControl.Invoke(new Action(() =>
            {
                try
                {
                    result = action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }));
            if (error != null) throw new InvalidOperationException(error.Message, error);
            return result;
        }

        /// <summary>
        /// Starts an action on the UI thread without waiting for it; false when there is no UI thread.
        /// </summary>
        private static bool PostToUI(Action action)
        {
            if (uiControl == null) return false;
            uiControl.BeginInvoke(action);
            return true;
        }

        /// <summary>
        /// The program's SCPI listener.
        /// </summary>
        private static ScpiListener Entity
        {
            get { return ScpiListener.Entity; }
        }

        /// <summary>
        /// Puts an error for a received command into the listener's error queue.
        /// </summary>
        private static void AddMessageToErrorQueue(Enum error, CommandInfo commandInfo)
        {
            ScpiListener.Entity.AddErrorToQueue(error, commandInfo);
        }

        /// <summary>
        /// Puts an error into the error queue and logs the detail message that came with it.
        /// </summary>
        private static void AddMessageToErrorQueue(Enum error, CommandInfo commandInfo, string message)
        {
            LogHelper.WriteError(typeof(SCPICommand), string.Format("{0}: {1}", commandInfo == null ? string.Empty : commandInfo.Command, message));
            ScpiListener.Entity.AddErrorToQueue(error, commandInfo);
        }

        /// <summary>
        /// Sounds the error beep when an error goes into the queue.
        /// </summary>
        private static void BeepError()
        {
            Sound.Error();
        }

        /// <summary>
        /// SYSTem:ERRor[:NEXT]? : the oldest entry of the error queue.
        /// </summary>
        private static bool QueryErrorMessage(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(Entity.ReadNextError());
            return true;
        }

        #region Parameter helpers

        /// <summary>
        /// The text of a string parameter without its quotes.
        /// </summary>
        private static string Unquote(string value)
        {
            if (value != null && value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
            {
                return value.Substring(1, value.Length - 2);
            }
            return value;
        }

        /// <summary>
        /// The i-th parameter's text without quotes, or null when it wasn't sent (or is empty).
        /// </summary>
        private static string GetParam(CommandInfo commandInfo, int index)
        {
            if (commandInfo.ParamInfo == null || index >= commandInfo.ParamInfo.Length) return null;
            string value = Unquote(commandInfo.ParamInfo[index].Value);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// The i-th parameter as a number; false (ParameterError queued) when it isn't one.
        /// </summary>
        private static bool TryGetDouble(CommandInfo commandInfo, int index, out double value)
        {
            value = double.NaN;
            string text = GetParam(commandInfo, index);
            if (text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return true;
            AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
            return false;
        }

        /// <summary>
        /// A boolean parameter: ON or a number other than 0 is true.
        /// </summary>
        private static bool ParseBool(string value)
        {
            if (string.IsNullOrEmpty(value)) return false;
            if (value.Equals("ON", StringComparison.OrdinalIgnoreCase)) return true;
            if (value.Equals("OFF", StringComparison.OrdinalIgnoreCase)) return false;
            double number;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number != 0;
        }

        /// <summary>
        /// The numeric suffix of the first header node that takes one (1 when none was sent).
        /// </summary>
        private static int GetSuffix(CommandInfo commandInfo)
        {
            if (commandInfo.Suffixes == null || commandInfo.Suffixes.Length == 0 || commandInfo.Suffixes[0] < 0) return 1;
            return commandInfo.Suffixes[0];
        }

        /// <summary>
        /// A number as the reply text (invariant culture).
        /// </summary>
        private static string ToText(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 1 or 0 for a flag.
        /// </summary>
        private static string ToText(bool value)
        {
            return value ? "1" : "0";
        }

        /// <summary>
        /// Queues ExecutionFailed when an action failed; gives its result.
        /// </summary>
        private static bool Done(bool ok, CommandInfo commandInfo)
        {
            if (!ok) AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
            return ok;
        }

        #endregion
    }
}
