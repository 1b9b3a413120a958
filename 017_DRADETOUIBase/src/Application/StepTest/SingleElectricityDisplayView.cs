using System.Drawing;

namespace DRADETO.UI.Base.Application.StepTest
{
    /// <summary>
    /// Shows one reading: CH1, CH2 or the reference, as the view mode says.
    /// </summary>
    class SingleElectricityDisplayView : ElectricityDisplayView
    {
        public override int SubWndCount
        {
            get { return 1; }
        }

        public SingleElectricityDisplayView(ucElectricityDisplay uElectricity, ElectricityDisplayViewMode viewMode)
            : base(uElectricity, viewMode)
        {
        }

        /// <summary>
        /// The control is made visible first, because another view mode may have hidden it.
        /// </summary>
        public override void RelayOut()
        {
            ElectricControl.Visible = true;
            ElectricityDisplayLayout.Show(ElectricControl, ViewMode, 1);
        }
    }
}
