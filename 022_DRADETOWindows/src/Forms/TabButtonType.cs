namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Which end of a row of tab buttons a tab button stands at (its open side).
    /// </summary>
    public enum TabButtonType
    {
        Left,
        Right,
    }
}
