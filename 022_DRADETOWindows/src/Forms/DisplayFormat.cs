namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// How a ucProgressBar shows its value.
    /// </summary>
    public enum DisplayFormat
    {
        /// <summary>The value itself.</summary>
        Number,
        /// <summary>The value as a percentage of the range.</summary>
        Percent,
    }
}
