namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A paged list of data objects of one type; callers use it for the list boxes' text formats.
    /// </summary>
    public class ucGenericPageList<TItem, TData> : ucListBox
    {
    }
}
