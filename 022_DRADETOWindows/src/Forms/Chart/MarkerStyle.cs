namespace DRADETO.Windows.Forms.Chart
{
    /// <summary>
    /// How a marker is drawn on a chart.
    /// </summary>
    public enum MarkerStyle
    {
        /// <summary>An arrow pointing at the marked point.</summary>
        Arrow,
    }
}
