namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// A unit code parameter: an enumeration whose table gives the unit names; the parameters
    /// it is the unit of are in UnitRelatedParams.
    /// </summary>
    public class UnitEnumParam : EnumParam
    {
        public UnitEnumParam(string name, string label, ushort size, StoreType storeage)
            : base(name, label, size, storeage)
        {
        }
    }
}
