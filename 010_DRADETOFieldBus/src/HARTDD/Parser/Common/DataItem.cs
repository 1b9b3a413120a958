using DRADETO.FieldBus.HART.Common;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// One parameter's place in the data of a command's request or reply.
    /// </summary>
    public class DataItem
    {
        private readonly Param _Param;

        public DataItem(Param param)
        {
            _Param = param;
        }

        public virtual Param DataParam
        {
            get { return _Param; }
        }

        /// <summary>
        /// Bytes the item takes in the frame.
        /// </summary>
        public virtual int Size
        {
            get { return _Param != null ? _Param.Size : 0; }
        }

        /// <summary>
        /// The big-endian bytes of the parameter's value.
        /// </summary>
        public virtual byte[] ToBuffer()
        {
            return _Param != null ? _Param.ToBigEndianBytes() : null;
        }

        /// <summary>
        /// Takes the parameter's value from the reply bytes at startIndex; false when it could not.
        /// </summary>
        public virtual bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            if (_Param == null)
                return false;
            int taken = _Param.SetValue(bigEndianBytes, startIndex);
            if (taken == 0)
                return false;
            // A unit that changed leaves the values given in it to be read again.
            if (taken == 1)
            {
                foreach (Param related in _Param.UnitRelatedParams)
                    related.Status = HValueStatus.Invalid;
            }
            _Param.Status = HValueStatus.Good;
            return true;
        }
    }
}
