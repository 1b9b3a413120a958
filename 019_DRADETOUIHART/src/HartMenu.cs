using System;
using System.Collections.Generic;

namespace DRADETO.UI.HART
{
    /// <summary>
    /// One node of a device's HART menu tree: a submenu with child nodes, or an entry whose Tag
    /// holds the parameter it shows.
    /// </summary>
    public class HartMenu
    {
        private readonly List<HartMenu> _ChildMenuList = new List<HartMenu>();

        public HartMenu(string name, string label, MenuType menuType)
        {
            Name = name;
            Label = label;
            MenuType = menuType;
        }

        /// <summary>
        /// Name of the node in the device description, e.g. "SetupMenu".
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Label; the screens show the text under "DRADETO_HART_" plus the label.
        /// </summary>
        public string Label { get; private set; }

        public MenuType MenuType { get; private set; }

        /// <summary>
        /// The parameter of a non-menu entry.
        /// </summary>
        public object Tag { get; set; }

        public List<HartMenu> ChildMenuList
        {
            get { return _ChildMenuList; }
        }

        /// <summary>
        /// The first node of that name (case ignored) below the given menu, searched depth first,
        /// or null.
        /// </summary>
        public static HartMenu FindChildMenu(string name, HartMenu menu)
        {
            if (menu == null)
                return null;
            foreach (HartMenu child in menu.ChildMenuList)
            {
                if (string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase))
                    return child;
                HartMenu found = FindChildMenu(name, child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
