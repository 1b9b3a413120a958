/*
 * Names the unit of a period, year, month or day, numbered from zero.
 */
namespace DRADETO.UI.Setup.Service.Maintenance
{
    public enum PeriodType
    {
        Year = 0,
        Month = 1,
        Day = 2
    }
}
