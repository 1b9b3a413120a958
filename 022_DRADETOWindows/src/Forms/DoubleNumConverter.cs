namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// The display style of numbers with many digits that the user picked on the sensor display
    /// settings.
    /// </summary>
    public static class DoubleNumConverter
    {
        public static DoubleDisplayStyle DoubleStyle { get; set; }
    }
}
