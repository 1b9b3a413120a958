// Replacement of the maker's framework SelreFen.Protocols.SCPI: the SCPI listener. It takes the
// lines a carrier receives, finds the registered command of each unit, calls its handler with the
// parsed parameters and gives back what the handlers wrote to the out buffer; failures go into
// the error queue (read by SYSTem:ERRor?), and the IEEE 488.2 common commands of the error queue
// and the status registers (*CLS, *ESR?, *STB?, *ESE[?], *SRE[?], *OPC[?]) are answered here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// The SCPI listener (one per program: Entity).
    /// </summary>
    public class ScpiListener
    {
        private static readonly ScpiListener entity = new ScpiListener();

        private readonly object sync = new object();
        private readonly List<SCommand> commands = new List<SCommand>();
        private readonly List<UnitInfo> units = new List<UnitInfo>();
        private readonly LinkedList<string> errors = new LinkedList<string>();
        private readonly List<string> outBuffer = new List<string>();

        /// <summary>The program's listener.</summary>
        public static ScpiListener Entity
        {
            get { return entity; }
        }

        /// <summary>
        /// Rounds to the nearest whole number, halves away from zero.
        /// </summary>
        public static int DecimalRound(double value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        /// <summary>Most entries the error queue holds; the last one then tells of the overflow.</summary>
        public int MaxCountOfErrorQueue { get; set; } = 20;

        /// <summary>Service request enable register.</summary>
        public StatusByteEnableRegister StatusByteEnable { get; set; }

        /// <summary>Standard event status enable register.</summary>
        public StandardEventStatusEnableRegister StandardEventStatusEnable { get; set; }

        /// <summary>Standard event status register (read and cleared by *ESR?).</summary>
        public StandardEventStatusRegister StandardEventStatus { get; set; }

        /// <summary>Questionable data status enable register.</summary>
        public QuestionableDataStatusEnableRegister QuestionableDataStatusEnable { get; set; }

        /// <summary>Operation status enable register.</summary>
        public OperationStatusEnableRegister OperationStatusEnable { get; set; }

        /// <summary>Writes an information log line (source type, text).</summary>
        public Action<Type, string> LogInfo { get; set; }

        /// <summary>Writes an error log line (source type, text).</summary>
        public Action<Type, string> LogError { get; set; }

        /// <summary>
        /// Gets each received line first; when it gives true the line is taken as handled
        /// (e.g. forwarded to a board) and not dispatched.
        /// </summary>
        public Func<string, bool> ProcessCommandHandle { get; set; }

        /// <summary>Sounds when an error goes into the queue.</summary>
        public Action BeepAction { get; set; }

        /// <summary>
        /// Registers commands (a unit goes to the first that matches).
        /// </summary>
        public void AddCommands(IEnumerable<SCommand> newCommands)
        {
            lock (sync)
            {
                commands.AddRange(newCommands);
            }
        }

        /// <summary>
        /// Registers units numeric parameters may carry.
        /// </summary>
        public void AddUnits(IEnumerable<UnitInfo> newUnits)
        {
            lock (sync)
            {
                units.AddRange(newUnits);
            }
        }

        /// <summary>
        /// Adds a reply to the out buffer (replies of one line go out together, separated by ';').
        /// </summary>
        public void WriteToOutBuffer(string text)
        {
            lock (outBuffer)
            {
                outBuffer.Add(text);
            }
        }

        /// <summary>
        /// Puts an error (a CommandError, ExecutionError or the program's own error enumeration,
        /// whose value is the code and whose name in words the message) for a received command
        /// into the error queue; the command's text is added to the message.
        /// </summary>
        public void AddErrorToQueue(Enum error, CommandInfo commandInfo)
        {
            string message = Regex.Replace(error.ToString(), "(?<=[a-z])(?=[A-Z])", " ").Replace('_', ' ');
            message = message.Substring(0, 1) + message.Substring(1).ToLowerInvariant();
            if (commandInfo != null) message += ";" + commandInfo.Command;
            int code = Convert.ToInt32(error, CultureInfo.InvariantCulture);
            string entry = string.Format(CultureInfo.InvariantCulture, "{0},\"{1}\"", code, message.Replace("\"", "'"));
            lock (errors)
            {
                if (errors.Count >= Math.Max(1, MaxCountOfErrorQueue))
                {
                    errors.RemoveLast();
                    errors.AddLast("-350,\"Queue overflow\"");
                }
                else errors.AddLast(entry);
                if (code <= -100 && code > -200) StandardEventStatus |= StandardEventStatusRegister.CommandError;
                else if (code <= -200 && code > -300) StandardEventStatus |= StandardEventStatusRegister.ExecutionError;
                else StandardEventStatus |= StandardEventStatusRegister.DeviceError;
            }
            if (LogError != null) LogError(typeof(ScpiListener), "SCPI error " + entry);
            if (BeepAction != null) BeepAction();
        }

        /// <summary>
        /// Takes the oldest error from the queue, as "code,\"message\"" (0,"No error" when empty).
        /// </summary>
        public string ReadNextError()
        {
            lock (errors)
            {
                if (errors.Count == 0) return "0,\"No error\"";
                string entry = errors.First.Value;
                errors.RemoveFirst();
                return entry;
            }
        }

        /// <summary>
        /// Handles one received line (units separated by ';') and gives the reply to send back,
        /// or null when there is none.
        /// </summary>
        public string ProcessLine(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return null;
            lock (sync)
            {
                if (LogInfo != null) LogInfo(typeof(ScpiListener), "SCPI received: " + line);
                if (ProcessCommandHandle != null && ProcessCommandHandle(line)) return TakeOutBuffer();
                foreach (string unit in Split(line, ';'))
                {
                    if (unit.Length > 0) ProcessUnit(unit);
                }
                return TakeOutBuffer();
            }
        }

        private string TakeOutBuffer()
        {
            lock (outBuffer)
            {
                if (outBuffer.Count == 0) return null;
                string reply = string.Join(";", outBuffer);
                outBuffer.Clear();
                return reply;
            }
        }

        private void ProcessUnit(string unit)
        {
            int space = unit.IndexOfAny(new[] { ' ', '\t' });
            string header = space < 0 ? unit : unit.Substring(0, space);
            string parameters = space < 0 ? string.Empty : unit.Substring(space + 1).Trim();
            string[] values = parameters.Length == 0 ? new string[0] : Split(parameters, ',').ToArray();
            CommandInfo info = new CommandInfo(unit, values.Select(v => new ParameterInfo(ParameterType.CHARACTER_PROGRAM_DATA, v)).ToArray());

            bool isQuery = header.EndsWith("?");
            if (isQuery) header = header.Substring(0, header.Length - 1);
            if (header.StartsWith("*"))
            {
                ProcessCommon(header.ToUpperInvariant() + (isQuery ? "?" : string.Empty), info);
                return;
            }
            string[] tokens = header.TrimStart(':').Split(':');

            SCommand headerMatch = null;
            foreach (SCommand command in commands)
            {
                int[] suffixes = command.MatchHeader(tokens, isQuery);
                if (suffixes == null) continue;
                if (headerMatch == null) headerMatch = command;
                ParameterInfo[] paramInfo = command.MatchParameters(values, units);
                if (paramInfo == null) continue;
                info.ParamInfo = paramInfo;
                info.Suffixes = suffixes;
                try
                {
                    command.Handler(info);
                }
                catch (Exception ex)
                {
                    if (LogError != null) LogError(typeof(ScpiListener), "SCPI handler failed: " + unit + " " + ex);
                    AddErrorToQueue(ExecutionError.ExecutionFailed, info);
                }
                return;
            }
            if (headerMatch == null)
            {
                AddErrorToQueue(CommandError.UndefinedHeader, info);
                return;
            }
            int least, most;
            headerMatch.CountParameters(out least, out most);
            if (values.Length > most) AddErrorToQueue(CommandError.ParameterNotAllowed, info);
            else if (values.Length < least) AddErrorToQueue(CommandError.MissingParameter, info);
            else AddErrorToQueue(CommandError.DataTypeError, info);
        }

        /// <summary>
        /// The common commands: *CLS clears the error queue and event status, *ESR? reads and
        /// clears the event status, *STB? reads the status byte, *ESE and *SRE set and *ESE? and
        /// *SRE? read the event status and service request enable registers, *OPC sets the
        /// operation complete bit and *OPC? answers 1 (each line is done before the next is read).
        /// </summary>
        private void ProcessCommon(string header, CommandInfo info)
        {
            switch (header)
            {
                case "*CLS":
                    lock (errors)
                    {
                        errors.Clear();
                        StandardEventStatus = StandardEventStatusRegister.None;
                    }
                    break;
                case "*ESR?":
                    WriteToOutBuffer(((int)StandardEventStatus).ToString(CultureInfo.InvariantCulture));
                    StandardEventStatus = StandardEventStatusRegister.None;
                    break;
                case "*STB?":
                    int status = 0;
                    lock (errors)
                    {
                        if (errors.Count > 0) status |= (int)StatusByteEnableRegister.ErrorQueueReady;
                    }
                    if (((int)StandardEventStatus & (int)StandardEventStatusEnable) != 0) status |= (int)StatusByteEnableRegister.EventStatusReady;
                    if ((status & (int)StatusByteEnable) != 0) status |= 0x40;
                    WriteToOutBuffer(status.ToString(CultureInfo.InvariantCulture));
                    break;
                case "*ESE":
                case "*SRE":
                    double number;
                    if (info.ParamInfo.Length != 1) AddErrorToQueue(info.ParamInfo.Length == 0 ? CommandError.MissingParameter : CommandError.ParameterNotAllowed, info);
                    else if (!double.TryParse(info.ParamInfo[0].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) AddErrorToQueue(CommandError.DataTypeError, info);
                    else if (DecimalRound(number) < 0 || DecimalRound(number) > 255) AddErrorToQueue(ExecutionError.DataOutOfRange, info);
                    else if (header == "*ESE") StandardEventStatusEnable = (StandardEventStatusEnableRegister)DecimalRound(number);
                    else StatusByteEnable = (StatusByteEnableRegister)(DecimalRound(number) & ~0x40);
                    break;
                case "*ESE?":
                    WriteToOutBuffer(((int)StandardEventStatusEnable).ToString(CultureInfo.InvariantCulture));
                    break;
                case "*SRE?":
                    WriteToOutBuffer(((int)StatusByteEnable).ToString(CultureInfo.InvariantCulture));
                    break;
                case "*OPC":
                    StandardEventStatus |= StandardEventStatusRegister.OperationComplete;
                    break;
                case "*OPC?":
                    WriteToOutBuffer("1");
                    break;
                default:
                    AddErrorToQueue(CommandError.UndefinedHeader, info);
                    break;
            }
        }

        /// <summary>
        /// Splits at a separator outside quotes, trimming the parts.
        /// </summary>
        private static IEnumerable<string> Split(string text, char separator)
        {
            StringBuilder part = new StringBuilder();
            char quote = '\0';
            foreach (char c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote) quote = '\0';
                }
                else if (c == '"' || c == '\'') quote = c;
                else if (c == separator)
                {
                    yield return part.ToString().Trim();
                    part.Clear();
                    continue;
                }
                part.Append(c);
            }
            yield return part.ToString().Trim();
        }
    }
}
