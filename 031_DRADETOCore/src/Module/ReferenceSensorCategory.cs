namespace DRADETO.Core.Module
{
    /// <summary>
    /// The kind of sensor connected as the external reference.
    /// </summary>
    public enum ReferenceSensorCategory
    {
        /// <summary>
        /// Not known yet.
        /// </summary>
        Unknown,
        /// <summary>
        /// A smart sensor that carries its own data.
        /// </summary>
        Smart,
        /// <summary>
        /// A sensor on the external reference input.
        /// </summary>
        ExtReference,
        /// <summary>
        /// The reference of the source.
        /// </summary>
        SourceReference,
    }
}
