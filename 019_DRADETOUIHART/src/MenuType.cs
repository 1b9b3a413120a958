namespace DRADETO.UI.HART
{
    /// <summary>
    /// Kind of a HART menu node: a submenu or a variable (parameter) entry.
    /// </summary>
    public enum MenuType
    {
        ditMenu,
        ditVariable
    }
}
