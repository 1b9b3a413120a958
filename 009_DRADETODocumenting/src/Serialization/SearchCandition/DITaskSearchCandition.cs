namespace DRADETO.Documenting.Serialization.SearchCandition
{
    /// <summary>
    /// 表示搜索DITask的条件
    /// </summary>
    public class DITaskSearchCandition
    {
         /// <summary>
        /// 名称
        /// </summary>
        private string _name = string.Empty;

        /// <summary>
        /// Starts as an empty string, while DeviceName and DeviceSN start as null.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// 设备名称
        /// </summary>
        private string _deviceName;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; }
        }
        /// <summary>
        /// 设备序列号
        /// </summary>
        private string _deviceSN;
        /// <summary>
        /// 设备序列号
        /// </summary>

        public string DeviceSN
        {
            get { return _deviceSN; }
            set { _deviceSN = value; }
        }
        /// <summary>
        /// 是否已经计量
        /// </summary>
        private bool? _isExecuted;
        /// <summary>
        /// 是否已经计量
        /// </summary>
        public bool? IsExecuted
        {
            // Nullable, so null is a third state apart from true and false.
            get { return _isExecuted; }
            set { _isExecuted = value; }
        }
        /// <summary>
        /// 任务的创建起始时间
        /// </summary>
        private System.DateTime? _createStartTime;
        /// <summary>
        /// 任务的创建起始时间
        /// </summary>
        public System.DateTime? CreateStartTime
        {
            // Create times and update times each form a pair of optional bounds, and either end of
            // a pair may be null on its own.
            get { return _createStartTime; }
            set { _createStartTime = value; }
        }
        /// <summary>
        /// 任务的创建终止时间
        /// </summary>
        private System.DateTime? _createEndTime;
        /// <summary>
        /// 任务的创建终止时间
        /// </summary>
        public System.DateTime? CreateEndTime
        {
            get { return _createEndTime; }
            set { _createEndTime = value; }
        }
        /// <summary>
        /// 任务的开始时间
        /// </summary>
        private System.DateTime? _updateStartTime;
        /// <summary>
        /// 任务的开始时间
        /// </summary>
        public System.DateTime? UpdateStartTime
        {
            get { return _updateStartTime; }
            set { _updateStartTime = value; }
        }
        /// <summary>
        /// 任务的结束时间
        /// </summary>
        private System.DateTime? _updateEndTime;
        /// <summary>
        /// 任务的结束时间
        /// </summary>
        public System.DateTime? UpdateEndTime
        {
            get { return _updateEndTime; }
            set { _updateEndTime = value; }
        }
        /// <summary>
        /// 获取最近的Task数量
        /// </summary>
        private int _latestCount = -1;
        /// <summary>
        /// Defaults to -1 rather than 0, so an unset count can be told apart from a request for
        /// zero tasks.
        /// </summary>
        public int LatestCount
        {
            get { return _latestCount; }
            set { _latestCount = value; }
        }
        /// <summary>
        /// 构造一个搜索条件类对象
        /// </summary>
        public DITaskSearchCandition()
        {

        }
    }
}
