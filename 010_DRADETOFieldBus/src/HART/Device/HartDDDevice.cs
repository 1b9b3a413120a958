using System;
using System.Collections.Generic;
using System.Reflection;
using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.FieldBus.HARTDD.Parser.Xml;
using DRADETO.UI.HART;

namespace DRADETO.FieldBus.HART.Device
{
    /// <summary>
    /// A connected device with the parameters and commands of its XML device description (when
    /// the library has one). Property parameters are properties of the driver of the same name.
    /// </summary>
    public class HartDDDevice : HartCommonDevice
    {
        private readonly List<Param> _ParamList = new List<Param>();
        private readonly List<HARTCommand> _Commands = new List<HARTCommand>();

        public HartDDDevice(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            string file = XmlDDLibrary.FindFile(uniqIdentifier.ManufacturerId, uniqIdentifier.DeviceType, uniqIdentifier.DeviceRevision);
            if (file == null)
                return;

            Menu = XmlDDLibrary.Load(file, _ParamList, _Commands);
            foreach (Param p in _ParamList)
            {
                PropertyParam property = p as PropertyParam;
                if (property != null)
                {
                    property.ReadCommand = new HARTPropertyCommand(OperationTypes.Read, property);
                    property.WriteCommand = new HARTPropertyCommand(OperationTypes.Write, property);
                }
            }
        }

        /// <summary>
        /// Parameters of the device description.
        /// </summary>
        public List<Param> ParamList
        {
            get { return _ParamList; }
        }

        /// <summary>
        /// Root of the menu tree of the device description, or null when it has none.
        /// </summary>
        public HartMenu Menu { get; private set; }

        /// <summary>
        /// True when the device has a second sensor input.
        /// </summary>
        public virtual bool IsSecondSensorEnable
        {
            get { return false; }
        }

        /// <summary>
        /// The parameter of that name, or null.
        /// </summary>
        public Param FindParam(string name)
        {
            return Param.Find(_ParamList, name);
        }

        /// <summary>
        /// The command of that name, or null.
        /// </summary>
        public HARTCommand FindCommand(string name)
        {
            foreach (HARTCommand cmd in _Commands)
            {
                if (cmd.Name == name)
                    return cmd;
            }
            return null;
        }

        /// <summary>
        /// Marks every parameter as to be read again.
        /// </summary>
        public void ClearParamStatus()
        {
            foreach (Param p in _ParamList)
                p.Status = HValueStatus.Invalid;
        }

        /// <summary>
        /// Carries out a command of the description: a property command reads or writes the
        /// driver's property; any other is sent with the data (the request data when none is
        /// given) and its reply gives the reply items their values.
        /// </summary>
        public HartError SendCommand(HARTCommand command, byte[] data = null)
        {
            HARTPropertyCommand propertyCommand = command as HARTPropertyCommand;
            if (propertyCommand != null)
                return SendPropertyCommand(propertyCommand);

            if (data == null)
                data = command.GetRequestData();

            HartFrame reply;
            HartError err = SendCommand(command.Number, data, out reply);
            if (reply != null && reply.Data != null && (err.IsNoError || err.IsWarning))
                command.ParseReply(reply.Data);
            return err;
        }

        private HartError SendPropertyCommand(HARTPropertyCommand command)
        {
            PropertyParam param = command.PropertyParam;
            PropertyInfo property = GetType().GetProperty(param.Name);
            if (property == null)
                return new HartCommandError(0, 64);
            try
            {
                if (command.Operation == OperationTypes.Read)
                {
                    param.Value = property.GetValue(this, null);
                    param.Status = HValueStatus.Good;
                }
                else
                {
                    // A parameter written without a value (a command without data) sets the
                    // property's empty value.
                    object value = param.Value == null
                        ? (property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null)
                        : Convert.ChangeType(param.Value, property.PropertyType);
                    property.SetValue(this, value, null);
                }
                return HartError.NoError;
            }
            catch (TargetInvocationException e)
            {
                HartException he = e.InnerException as HartException;
                if (he == null)
                    throw;
                return he.Error;
            }
        }

        /// <summary>
        /// The description's response code that a command error stands for (or a plain one of
        /// the code's class), null when the error is no command error.
        /// </summary>
        public ResponseCode GetResponseCode(HartError error, HARTCommand command)
        {
            HartCommandError commandError = error as HartCommandError;
            if (commandError == null)
                return null;

            if (command != null && command.ResponseCodes != null)
            {
                foreach (ResponseCode rc in command.ResponseCodes)
                {
                    if (rc.Value == commandError.ResCode)
                        return rc;
                }
            }
            ResponseCodeClass codeClass = commandError.IsWarning ? ResponseCodeClass.Warning : ResponseCodeClass.Error;
            return new ResponseCode(commandError.ResCode, codeClass, HCommandResponseCodes.RC_Undefined_KEY, null);
        }
    }
}
