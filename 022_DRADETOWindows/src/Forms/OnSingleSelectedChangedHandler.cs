namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Raised by a ucGridView when the user taps an item: the tapped item and the one selected before.
    /// </summary>
    public delegate void OnSingleSelectedChangedHandler(ucGridView sender, GVItem selItem, GVItem prevItem);
}
