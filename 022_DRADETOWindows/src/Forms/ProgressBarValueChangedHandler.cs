namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Raised by a ucProgressBar when its value changes.
    /// </summary>
    public delegate void ProgressBarValueChangedHandler(float value);
}
