namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Texts shared by the numeric labels.
    /// </summary>
    public static class NumericLabel
    {
        /// <summary>
        /// Shown in place of a value while there is none (no reading, no sensor).
        /// </summary>
        public const string NULLText = "------";
    }
}
