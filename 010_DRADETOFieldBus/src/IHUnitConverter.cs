namespace DRADETO.FieldBus
{
    /// <summary>
    /// Marks a unit that converts values into other units of its kind.
    /// </summary>
    public interface IHUnitConverter
    {
    }
}
