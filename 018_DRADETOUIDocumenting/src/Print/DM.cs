namespace DRADETO.UI.Documenting.Print
{
    /// <summary>
    /// The DEVMODE.dmFields flags: which members of the structure the driver takes.
    /// </summary>
    public static class DM
    {
        public const int ORIENTATION = 0x00000001;
        public const int PAPERSIZE = 0x00000002;
        public const int PRINTQUALITY = 0x00000400;
        public const int COLOR = 0x00000800;
    }
}
