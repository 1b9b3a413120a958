/*
 * NTC is 0 and the others follow implicitly, so PTC is 3.
 */
namespace DRADETO.Documenting.Types
{
    public enum ThermistorType
    {
        NTC = 0,
        NTC_SH2Sensor,
        NTC_SH1Sensor,
        PTC
    }
}
