using DRADETO.Module.Electric.Parameters;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// Raised when the parameters of an electrical channel change.
    /// </summary>
    public delegate void OnChannelParamsChangedEventHandler(ElectricalChannel sender, ElectricChannelParams config);
}
