namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 控制器类型: the kind of temperature source the controller board drives.
    /// </summary>
    public enum ControllerType
    {
        /// <summary>高温干体炉</summary>
        HighTemperatureDryBlock = 0,
        /// <summary>高温干体炉</summary>
        HT = HighTemperatureDryBlock,
        /// <summary>低温干体炉</summary>
        LowTemperatureDryBlock = 1,
        /// <summary>低温干体炉</summary>
        LT = LowTemperatureDryBlock,
        /// <summary>高温中型炉</summary>
        HTM = 2,
        /// <summary>微型炉</summary>
        MicroTemp = 3,
        /// <summary>恒温槽</summary>
        Bath = 4,
        /// <summary>开关控制</summary>
        OnOff = 5,
        /// <summary>压力(气压)</summary>
        Pneu = 6,
        /// <summary>压力(液压)</summary>
        Hydr = 7,
        /// <summary>环境</summary>
        Amb = 8,
        /// <summary>电网电能质量</summary>
        PowerQualityController = 9,
        /// <summary>电网</summary>
        PowerGrid = 10,
        /// <summary>双区</summary>
        DualType = 11,
        /// <summary>R200</summary>
        R200 = 12,
        /// <summary>H2</summary>
        H2 = 13,
        /// <summary>MC4S</summary>
        MC4S = 14,
        /// <summary>A型</summary>
        TypeA = 15,
        /// <summary>基本型</summary>
        Basic = 16,
        /// <summary>标准型</summary>
        Standard = 17,
        /// <summary>专业型</summary>
        Pro = 18,
        /// <summary>680</summary>
        DRADETO680 = 19,
        /// <summary>通用</summary>
        DRADETO = 20,
        /// <summary>高温双区设备</summary>
        DRADETO_HighTemperatureDualZoneEquip = 21,
        /// <summary>低温单区设备</summary>
        DRADETO_LowTemperatureSingleZoneEquip = 22,
        /// <summary>ATCDLM303</summary>
        ATCDLM303 = 23,
    }
}
