using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A label for a measured or set value; its text is the value as the caller formatted it
    /// (NumericLabel.NULLText when there is none), right-aligned by default.
    /// </summary>
    public class ucNumericLabel : ucLabel
    {
        public ucNumericLabel()
        {
            Alignment = Alignment.MiddleRight;
            ForeColor = ThemesManager.Theme.NumericLabelForeClr;
        }
    }
}
