// Replacement of the maker's framework SelreFen.Application.ExceptionV2: DeviceType, the kind of
// dry block, which picks the main board's 24 V limits and fault code.
namespace SelreFen.Application.ExceptionV2
{
    public enum DeviceType
    {
        Unknown = 0,
        LowTemperatureDryBlock = 1,
        HighTemperatureDryBlock = 2
    }
}
