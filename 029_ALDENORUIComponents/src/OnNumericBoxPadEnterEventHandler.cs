namespace DRADETO.UI.Components
{
    /// <summary>
    /// Called with the number entered on a modeless numeric box.
    /// </summary>
    public delegate void OnNumericBoxPadEnterEventHandler(double value);
}
