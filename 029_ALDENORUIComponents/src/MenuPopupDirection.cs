namespace DRADETO.UI.Components
{
    /// <summary>
    /// Where a popup menu opens relative to the control that opens it.
    /// </summary>
    public enum MenuPopupDirection
    {
        Bottom,
        PopupAtRightBottom,
    }
}
