namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public partial class CalibrationDataSelectForm : DRADETO.Windows.Forms.ucForm
    {
    }
}
