namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Which characters a text box or numeric key pad takes.
    /// </summary>
    public enum TextStyle
    {
        /// <summary>Any text.</summary>
        Normal,
        /// <summary>Digits only.</summary>
        Integer,
        /// <summary>A signed decimal number.</summary>
        Number,
        /// <summary>Any text shown as stars.</summary>
        PASSWORD,
        /// <summary>A time of day, digits and ':'.</summary>
        Clock,

        None = Normal,
        INT = Integer,
        IntegerOnly = Integer,
        ShortInt = Integer,
        Numberic = Number,
        Decimal = Number,
        Digital = Number,
        Percent = Number,
    }
}
