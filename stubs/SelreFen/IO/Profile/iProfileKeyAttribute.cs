// Replacement of the maker's framework SelreFen.IO.Profile: iProfileKeyAttribute, marking a
// property stored by iProfile.Save/Load, under its own name or the given Key.
using System;

namespace SelreFen.IO.Profile
{
    /// <summary>
    /// Marks a property stored in the profile file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class iProfileKeyAttribute : Attribute
    {
        /// <summary>
        /// The key in the file; the property's name when empty.
        /// </summary>
        public string Key { get; set; }
    }
}
