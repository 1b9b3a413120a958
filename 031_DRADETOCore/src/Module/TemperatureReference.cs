namespace DRADETO.Core.Module
{
    /// <summary>
    /// 控制系统的参考温度类型: the sensor the controller regulates on. The value is the byte sent
    /// to the controller board.
    /// </summary>
    public enum TemperatureReference
    {
        /// <summary>
        /// 内部参考
        /// </summary>
        Internal = 0,
        /// <summary>
        /// 外部参考
        /// </summary>
        External = 1,
        /// <summary>
        /// 外部参考与差值 (the second external input)
        /// </summary>
        Diff = 2,
    }
}
