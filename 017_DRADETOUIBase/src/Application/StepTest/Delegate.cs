
/*
 * Callback signatures for StepTest events: a channel attachment change and per-channel scale
 * changes, each passing one flag.
 */
namespace DRADETO.UI.Base.Application.StepTest
{       
    /// <summary>
    /// 有第一个通道连接的改变事件
    /// </summary>
    /// <param name="isAttached">是否已连接</param>
    public delegate void AppElectricChannelsAttachedChangedHandler(bool isAttached);

    public delegate void CH1ScaleChangedHandler(bool isScaled);

    public delegate void CH2ScaleChangedHandler(bool isScaled);

}
