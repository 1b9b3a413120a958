namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Base of the program's composite touch controls (views built from labels, buttons and list
    /// items): border, lock, Tapped and the UI-thread helpers come from ucBaseControl.
    /// </summary>
    public class ucUserControl : ucBaseControl
    {
    }
}
