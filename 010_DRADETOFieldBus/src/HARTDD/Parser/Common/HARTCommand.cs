using System.Collections.Generic;
using DRADETO.FieldBus.HART;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// A command of the device description: number, read or write, the data items of request
    /// and reply and its response codes.
    /// </summary>
    public class HARTCommand
    {
        private readonly string _Name;
        private readonly ushort _Number;
        private readonly OperationTypes _Operation;
        private readonly LogicTypes _LogicType;
        private readonly List<DataItem> _Request;
        private readonly List<DataItem> _Reply;
        private readonly List<ResponseCode> _ResponseCodes;

        public HARTCommand(string name, ushort number, OperationTypes operation, LogicTypes logicType,
            List<DataItem> request, List<DataItem> reply, List<ResponseCode> responseCodes)
        {
            _Name = name;
            _Number = number;
            _Operation = operation;
            _LogicType = logicType;
            _Request = request;
            _Reply = reply;
            _ResponseCodes = responseCodes;
        }

        public string Name
        {
            get { return _Name; }
        }

        public ushort Number
        {
            get { return _Number; }
        }

        public OperationTypes Operation
        {
            get { return _Operation; }
        }

        public LogicTypes LogicType
        {
            get { return _LogicType; }
        }

        public List<DataItem> Request
        {
            get { return _Request; }
        }

        public List<DataItem> Reply
        {
            get { return _Reply; }
        }

        public List<ResponseCode> ResponseCodes
        {
            get { return _ResponseCodes; }
        }

        /// <summary>
        /// This command for a clone of one of its request parameters: the clone's value is sent in
        /// that parameter's place.
        /// </summary>
        internal virtual HARTCommand ForClone(Param original, Param clone)
        {
            if (_Request == null)
                return this;
            List<DataItem> request = new List<DataItem>();
            foreach (DataItem item in _Request)
                request.Add(item.DataParam == original && item.GetType() == typeof(DataItem) ? new DataItem(clone) : item);
            return new HARTCommand(_Name, _Number, _Operation, _LogicType, request, _Reply, _ResponseCodes);
        }

        /// <summary>
        /// The request data: the bytes of the request items in order.
        /// </summary>
        public byte[] GetRequestData()
        {
            List<byte> data = new List<byte>();
            if (_Request != null)
            {
                foreach (DataItem item in _Request)
                {
                    byte[] bytes = item.ToBuffer();
                    if (bytes != null)
                        data.AddRange(bytes);
                }
            }
            return data.ToArray();
        }

        /// <summary>
        /// Gives each reply item its value from the reply data, item after item.
        /// </summary>
        public void ParseReply(byte[] data)
        {
            if (_Reply == null || data == null)
                return;
            int index = 0;
            foreach (DataItem item in _Reply)
            {
                if (index + item.Size > data.Length)
                    break;
                item.SetValue(data, index);
                index += item.Size;
            }
        }
    }
}
