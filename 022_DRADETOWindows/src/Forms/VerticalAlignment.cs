namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Vertical place of a list item's head text.
    /// </summary>
    public enum VerticalAlignment
    {
        Top,
        Center,
        Middle = Center,
    }
}
