// Replacement of the maker's framework SelreFen.Application.Core: PressureUnit, the kind of the
// pressure units, told apart from temperature and electric units.
using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A pressure unit.
    /// </summary>
    public class PressureUnit : Unit
    {
        public PressureUnit(int id, string name)
            : base(id, name)
        {
        }
    }
}
