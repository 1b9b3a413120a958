namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 控制参数
    /// </summary>
    public class ControlParams
    {
        /// <summary>
        /// 控制状态
        /// </summary>
        public ControlStatus Status { get; private set; } = ControlStatus.Unkown;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ctrlStatus"></param>
        public ControlParams(ControlStatus ctrlStatus)
        {
            Status = ctrlStatus;
        }

        /// <summary>
        /// 转换为字节流
        /// </summary>
        public virtual byte[] ToTelegram
        {
            get
            {
                // The message is always exactly one byte: the status cast to byte.
                return new byte[] { (byte)Status };
            }
        }

        /// <summary>
        /// 解析传入的字节流
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static ControlParams Parse(byte[] buffer)
        {
            // Only the first byte is read and any further bytes are ignored. An empty buffer
            // throws, and a byte matching no defined status still becomes a status without any
            // check.
            ControlStatus status = (ControlStatus)buffer[0];

            ControlParams obj = new ControlParams(status);

            return obj;
        }

        /// <summary>
        /// 测量
        /// </summary>
        public static readonly ControlParams MeaureParams = new ControlParams(ControlStatus.Measure);
    }
}
