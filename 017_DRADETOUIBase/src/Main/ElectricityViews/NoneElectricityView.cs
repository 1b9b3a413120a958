/*
 * View for the None mode: its layout pass only hides the electric control, so this mode displays
 * nothing.
 */
using DRADETO.Module.Electric;

namespace DRADETO.UI.Base.Main.ElectricityViews
{
    class NoneElectricityView : ElectricityView
    {
        public NoneElectricityView(ucElectricity uElectricity)
            : base(uElectricity, ElectricityViewMode.None)
        {

        }

        public override void RelayOut()
        {
            this.ElectricControl.Visible = false;
        }

    }
}
