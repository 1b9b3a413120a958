namespace DRADETO.UI.HART
{
    /// <summary>
    /// One row of a HART list screen: a submenu or a parameter, with the object it stands for in
    /// Tag.
    /// </summary>
    public class HartItemInfo
    {
        public HartItemInfo(string name, string label, bool isMenu)
        {
            Name = name;
            Label = label;
            IsMenu = isMenu;
        }

        public string Name { get; private set; }

        public string Label { get; private set; }

        public bool IsMenu { get; private set; }

        /// <summary>
        /// True when the row is a parameter that can be written.
        /// </summary>
        public bool IsCanEdit { get; set; }

        public object Tag { get; set; }
    }
}
