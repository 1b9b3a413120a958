/*
 * Lists the save choices, each tagged through EnumDescription with a string-resource key; AsFound
 * is zero and the others follow in order.
 */
using SelreFen.Application.Core;
namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public enum DataSaveAs
    {
        [EnumDescription("DRADETO_Task_AsFound")]
        AsFound = 0,
        [EnumDescription("DRADETO_Calibration_AsCalibration")]
        AsCalibration,
        [EnumDescription("DRADETO_Task_AsBoth")]
        Both
    }
}
