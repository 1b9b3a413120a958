namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// A response code of the device description: its value, class and text, and the commands it
    /// belongs to (null for all).
    /// </summary>
    public class ResponseCode
    {
        private readonly byte _Value;
        private readonly ResponseCodeClass _CodeType;
        private readonly string _Description;
        private readonly byte[] _Commands;

        public ResponseCode(byte value, ResponseCodeClass codeType, string description, byte[] commands)
        {
            _Value = value;
            _CodeType = codeType;
            _Description = description;
            _Commands = commands;
        }

        public byte Value
        {
            get { return _Value; }
        }

        public ResponseCodeClass CodeType
        {
            get { return _CodeType; }
        }

        public string Description
        {
            get { return _Description; }
        }

        public byte[] Commands
        {
            get { return _Commands; }
        }
    }
}
