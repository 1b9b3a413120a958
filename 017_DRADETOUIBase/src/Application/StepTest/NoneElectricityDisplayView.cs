/*
 * A display view for the None mode that hides the electricity control whenever its layout is
 * recomputed.
 */
namespace DRADETO.UI.Base.Application.StepTest
{
    class NoneElectricityDisplayView : ElectricityDisplayView
    {
        public NoneElectricityDisplayView(ucElectricityDisplay uElectricity) : base(uElectricity, ElectricityDisplayViewMode.None)
        {
        }
        public override void RelayOut()
        {
            ElectricControl.Visible = false;
        }
    }
}
