namespace DRADETO.Core.ControllerCalibration
{
    /// <summary>
    /// 校准数据类型: what a controller calibration record or calibration item holds.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// 示值自校准
        /// </summary>
        SelfCalibration,
        /// <summary>
        /// 控制器自校准
        /// </summary>
        ControllerSelfCalibration,
        /// <summary>
        /// 示值(PV)校准
        /// </summary>
        PV,
        /// <summary>
        /// PV修正
        /// </summary>
        PVCorrect,
        /// <summary>
        /// 出厂与用户校准
        /// </summary>
        FactoryAndUser,
        /// <summary>
        /// 校准
        /// </summary>
        Calibration,
        /// <summary>
        /// 温度校准
        /// </summary>
        TemperatureCalibration,
        /// <summary>
        /// 控制器校准数据
        /// </summary>
        ControllerCalibrationData,
        /// <summary>
        /// 温场
        /// </summary>
        Field,
        /// <summary>
        /// 温场校准
        /// </summary>
        TempField,
        /// <summary>
        /// 温场校准数据
        /// </summary>
        TempFieldCal,
        /// <summary>
        /// 自动温场校准
        /// </summary>
        AutomaticTempField,
        /// <summary>
        /// 温场增量校准
        /// </summary>
        TemperatureFieldIncrease,
        /// <summary>
        /// 浮动温场用户校准
        /// </summary>
        FloatingTempFieldCalUserCal,
        /// <summary>
        /// 温场校准数据
        /// </summary>
        TempCalibrationData,
        /// <summary>
        /// 自校准数据与轴向温度修正
        /// </summary>
        SelfCalDataAndAxialTempCorr,
        /// <summary>
        /// 回读
        /// </summary>
        ReadBack,
    }
}
