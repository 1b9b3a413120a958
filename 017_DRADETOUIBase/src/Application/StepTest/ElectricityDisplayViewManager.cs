/*
 * Maps a display mode to a view bound to the given electricity control. Modes that pair two
 * readings (AWithB, AWithRef, BWithRef) get the dual view, single-reading modes get the single
 * view with their mode passed through, Three gets the three-reading view, and None gets the empty
 * view. Each call builds a new view object.
 */
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric;

namespace DRADETO.UI.Base.Application.StepTest
{
    static class ElectricityDisplayViewManager
    { 
        public static ElectricityDisplayView GetView(ElectricityDisplayViewMode
            viewMode, ucElectricityDisplay uElectricity)
        {
            switch(viewMode)
            {
                case ElectricityDisplayViewMode.AWithB:
                    return new DualElectricyDisplayView(uElectricity, ElectricityDisplayViewMode.AWithB);

                case ElectricityDisplayViewMode.AWithRef:
                    return new DualElectricyDisplayView(uElectricity, ElectricityDisplayViewMode.AWithRef);

                case ElectricityDisplayViewMode.BWithRef:
                    return new DualElectricyDisplayView(uElectricity, ElectricityDisplayViewMode.BWithRef);

                case ElectricityDisplayViewMode.SingleA:
                    return new SingleElectricityDisplayView(uElectricity, ElectricityDisplayViewMode.SingleA);

                case ElectricityDisplayViewMode.SingleB:
                    return new SingleElectricityDisplayView(uElectricity, ElectricityDisplayViewMode.SingleB);

                case ElectricityDisplayViewMode.SingleRef:
                    return new SingleElectricityDisplayView(uElectricity, ElectricityDisplayViewMode.SingleRef);

                case ElectricityDisplayViewMode.Three:
                    return new ThreeElectricityDisplayView(uElectricity);

                case ElectricityDisplayViewMode.None:
                    return new NoneElectricityDisplayView(uElectricity);

                // Any value not listed above, such as an unlisted flag combination cast to the
                // enum, falls back to the empty view instead of failing.
                default:

                    return new NoneElectricityDisplayView(uElectricity);
            }
        }
    }
}
