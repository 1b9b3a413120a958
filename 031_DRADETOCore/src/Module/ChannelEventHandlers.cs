using SelreFen.Application.Core;

namespace DRADETO.Core.Module
{
    /// <summary>
    /// Raised when the process values of a channel change; the first value is the PV.
    /// </summary>
    public delegate void OnPVValueChangedEventHandler(IChannel ch, params double[] value);

    /// <summary>
    /// Raised when the unit of a channel changes.
    /// </summary>
    public delegate void OnPVUnitChangedEventHandler(IChannel ch, Unit unit);

    /// <summary>
    /// Raised when a channel becomes stable or unstable.
    /// </summary>
    public delegate void OnPVStabledChangedEventHandler(IChannel ch, bool bStabled);

    /// <summary>
    /// Raised when the PV of a channel goes out of or back into its alarm limits.
    /// </summary>
    public delegate void OnPVValueOverrangedEventHandler(IChannel ch, bool isOverrange);

    /// <summary>
    /// Raised when the display digits or decimals of a channel change.
    /// </summary>
    public delegate void OnResolutionChangedEventHandler(IChannel ch, int digits, int decimials);

    /// <summary>
    /// Raised when the target value of a channel changes.
    /// </summary>
    public delegate void OnTargerValueChangedEventHandler(IChannel ch, double target);

    /// <summary>
    /// Raised when a channel reaches or leaves its target.
    /// </summary>
    public delegate void OnTargetArrivalChangedEventHandler(BaseChannel ch, bool isArrival);

    /// <summary>
    /// Raised when a switch channel opens or closes.
    /// </summary>
    public delegate void OnSwitchStatusChangedEventHandler(object sender, ref SwitchAction swAction);
}
