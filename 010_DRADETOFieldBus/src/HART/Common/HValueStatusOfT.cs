namespace DRADETO.FieldBus.HART.Common
{
    /// <summary>
    /// A cached device value with the state of its last read or write.
    /// </summary>
    public class HValueStatus<T>
    {
        private T _Value;
        private HValueStatus _Status = HValueStatus.UnInitialized;

        public HValueStatus()
        {
        }

        public HValueStatus(T value)
        {
            _Value = value;
        }

        public T Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public HValueStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// True when the value came from the device and has not been invalidated since.
        /// </summary>
        public bool IsGood
        {
            get
            {
                return _Status == HValueStatus.Good || _Status == HValueStatus.Valid
                    || _Status == HValueStatus.IsGood || _Status == HValueStatus.UpdateSucceed;
            }
        }
    }
}
