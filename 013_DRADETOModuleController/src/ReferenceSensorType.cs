namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 外部参考传感器类型: the kind of sensor the external reference input takes.
    /// </summary>
    public enum ReferenceSensorType
    {
        /// <summary>标准铂电阻 (and CVD sensors)</summary>
        SPRT,
        /// <summary>标准热电偶</summary>
        TC,
        /// <summary>表面温度传感器</summary>
        SAT,
    }
}
