using SelreFen.Application.Core;

namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// Units that are neither temperature nor electric, such as percent of range.
    /// </summary>
    public class UndefinedUnit : Unit
    {
        public static readonly UndefinedUnit percent = new UndefinedUnit(1342, "%");

        private UndefinedUnit(int id, string name)
            : base(id, name)
        {
        }

        /// <summary>
        /// The unit with the id: one of these, else a known unit, else Unit.Empty.
        /// </summary>
        public static Unit GetUnit(int id)
        {
            if (id == percent.Id) return percent;
            return Units.GetUnitById(id) ?? Unit.Empty;
        }
    }
}
