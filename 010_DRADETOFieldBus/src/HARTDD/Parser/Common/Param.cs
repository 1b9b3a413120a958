using System;
using System.Collections.Generic;
using DRADETO.FieldBus.HART.Common;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// A parameter of the device description: name, label, wire size, how it is kept, its limits
    /// and the commands that read and write it. The kinds convert the value to and from its
    /// big-endian bytes.
    /// </summary>
    public abstract class Param
    {
        private readonly string _Name;
        private readonly string _Label;
        private readonly StoreType _Storeage;
        protected ushort size;
        private string _ConstantUnit;
        private int _Resolution = -1;
        private float _Upper = float.NaN;
        private float _Lower = float.NaN;
        private string _Tag;
        private HARTCommand _ReadCommand;
        private HARTCommand _WriteCommand;
        private HValueStatus _Status = HValueStatus.UnInitialized;
        private List<Param> _RefreshRelatedParams = new List<Param>();
        private List<Param> _UnitRelatedParams = new List<Param>();

        protected Param(string name, string label, ushort size, StoreType storeage)
        {
            _Name = name;
            _Label = label;
            this.size = size;
            _Storeage = storeage;
        }

        public string Name
        {
            get { return _Name; }
        }

        public string Label
        {
            get { return _Label; }
        }

        /// <summary>
        /// Bytes the value takes on the wire.
        /// </summary>
        public virtual ushort Size
        {
            get { return size; }
        }

        public StoreType Storeage
        {
            get { return _Storeage; }
        }

        /// <summary>
        /// Name of the unit the value always has, or null.
        /// </summary>
        public string ConstantUnit
        {
            get { return _ConstantUnit; }
            set { _ConstantUnit = value; }
        }

        /// <summary>
        /// Decimals shown, -1 when not given.
        /// </summary>
        public int Resolution
        {
            get { return _Resolution; }
            set { _Resolution = value; }
        }

        public float Upper
        {
            get { return _Upper; }
            set { _Upper = value; }
        }

        public float Lower
        {
            get { return _Lower; }
            set { _Lower = value; }
        }

        /// <summary>
        /// True when an upper or lower limit is given.
        /// </summary>
        public bool HasLimit
        {
            get { return !float.IsNaN(_Upper) || !float.IsNaN(_Lower); }
        }

        public string Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        public HARTCommand ReadCommand
        {
            get { return _ReadCommand; }
            set { _ReadCommand = value; }
        }

        public HARTCommand WriteCommand
        {
            get { return _WriteCommand; }
            set { _WriteCommand = value; }
        }

        public bool IsCanWrite
        {
            get { return _WriteCommand != null; }
        }

        public HValueStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// True when the value was read from the device and is still valid.
        /// </summary>
        public bool IsGood
        {
            get { return _Status == HValueStatus.Good; }
        }

        /// <summary>
        /// Parameters to read again when this one changes.
        /// </summary>
        public List<Param> RefreshRelatedParams
        {
            get { return _RefreshRelatedParams; }
            set { _RefreshRelatedParams = value; }
        }

        /// <summary>
        /// Parameters whose unit this one is.
        /// </summary>
        public List<Param> UnitRelatedParams
        {
            get { return _UnitRelatedParams; }
            set { _UnitRelatedParams = value; }
        }

        /// <summary>
        /// Marks the parameters to refresh as to be read again.
        /// </summary>
        public void ResetRelatedParamsStatus()
        {
            if (_RefreshRelatedParams == null)
                return;
            foreach (Param p in _RefreshRelatedParams)
            {
                if (p != null)
                    p.Status = HValueStatus.Invalid;
            }
        }

        public abstract byte[] ToBigEndianBytes();

        /// <summary>
        /// Bytes of a value (text or number) in this parameter's kind, or null when it does not
        /// convert.
        /// </summary>
        public abstract byte[] ToBigEndianBytes(object valObj);

        /// <summary>
        /// Takes the value from the bytes at startIndex: 1 when taken, -1 when they hold the
        /// current value, 0 when there were not enough bytes.
        /// </summary>
        public abstract int SetValue(byte[] bigEndianBytes, int startIndex);

        /// <summary>
        /// Takes a value (text or number) of this parameter's kind; as SetValue of its bytes.
        /// </summary>
        public virtual int SetValue(object value)
        {
            return SetValue(ToBigEndianBytes(value), 0);
        }

        /// <summary>
        /// A copy to change without changing this parameter; its write command sends the copy's
        /// value.
        /// </summary>
        public Param Clone()
        {
            Param clone = (Param)MemberwiseClone();
            if (_WriteCommand != null)
                clone._WriteCommand = _WriteCommand.ForClone(this, clone);
            return clone;
        }

        public abstract string ToString(string format);

        public abstract string ToString(string format, IFormatProvider formatProvider);

        /// <summary>
        /// True when the bytes at startIndex are those of the current value.
        /// </summary>
        public virtual bool Equals(byte[] bigEndianBytes, int startIndex)
        {
            byte[] current = ToBigEndianBytes();
            if (current == null || bigEndianBytes == null || startIndex + current.Length > bigEndianBytes.Length)
                return false;
            for (int i = 0; i < current.Length; i++)
            {
                if (current[i] != bigEndianBytes[startIndex + i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The parameter of that name in the list, or null.
        /// </summary>
        public static Param Find(List<Param> paramList, string name)
        {
            if (paramList == null)
                return null;
            foreach (Param p in paramList)
            {
                if (p != null && p.Name == name)
                    return p;
            }
            return null;
        }
    }
}
