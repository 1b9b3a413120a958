/*
 * Identifies one of two channels, with CHA as zero and CHB as one.
 */
namespace DRADETO.UI.Setup.Service.ElectricalCalibration
{
    public  enum CjcChType
    {
        CHA = 0,
        CHB = 1,
    }
}
