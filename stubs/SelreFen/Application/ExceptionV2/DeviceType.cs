// Replacement of the maker's framework SelreFen.Application.ExceptionV2: DeviceType, the kind of
// dry block, which picks the main board's 24 V limits and fault code. The values are those of the
// program's controller type (SelfTestManager casts the controller type's number to it).
namespace SelreFen.Application.ExceptionV2
{
    public enum DeviceType
    {
        HighTemperatureDryBlock = 0,
        LowTemperatureDryBlock = 1,
        Unknown = 255
    }
}
