// Replacement of the maker's framework SelreFen.IO.Profile: iProfileContractAttribute, marking a
// class whose [iProfileKey] properties iProfile.Save/Load store.
using System;

namespace SelreFen.IO.Profile
{
    /// <summary>
    /// Marks a class stored in a profile file by its [iProfileKey] properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class iProfileContractAttribute : Attribute
    {
    }
}
