// Replacement of the maker's framework SelreFen.Application.Core: TextualUnit, a unit known only
// by its text (e.g. a unit read from a device), not convertible.
using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A unit known only by its text.
    /// </summary>
    public class TextualUnit : Unit
    {
        public TextualUnit(string text)
            : base(0, text)
        {
        }
    }
}
