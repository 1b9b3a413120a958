namespace DRADETO.Module.Controller
{
    /// <summary>
    /// Where the external reference temperature comes from.
    /// </summary>
    public enum ExtRefSource
    {
        /// <summary>No external reference.</summary>
        None = 0,
        /// <summary>An external reference (a probe, or a virtual reference writing its value).</summary>
        External = 1,
    }
}
