/*
 * Lists three calibration quantities with explicit numeric values starting at two.
 */
namespace DRADETO.UI.Setup.Service
{
    public enum CalItem
    {
        Resistance = 2,
        mV = 3,
        AC_V = 4
    }
}
