/*
 * Describes one electrical calibration item (millivolt, resistance or AC voltage) with its display
 * unit, range, decimals, base calibration points and current raw reading. Every value is chosen by
 * a switch on Item. Any other CalItem value gets a NaN range and reading, a null unit, the
 * controller's decimals and three zero points. Reading and writing calibration info goes through
 * Controller.Commands with the role given at construction, and is implemented only for AC voltage.
 */
using DRADETO.UI.Components;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.Module.Controller;
using static DRADETO.Module.Controller.LiveData;
using DRADETO.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.Application.Core;
using DRADETO.Core.Settings;

namespace DRADETO.UI.Setup.Service
{
    public class ControllerItemClass
    {
        const string NONUMBER = "------";

        CalItem item = CalItem.mV;
        CalibrationRole role = CalibrationRole.None;
        public CalItem Item
        {
            get { return item; }
            private set { item = value; }
        }

        /// <summary>
        /// Read once, when the class is first used, and shared by all instances.
        /// </summary>
        private static Controller _controller = Controller.Entity;

        public SelreFen.Application.Core.Unit Unit
        {
            get { return unit; }
        }
        SelreFen.Application.Core.Unit unit = null;

        /// <summary>
        /// Raw reading of the selected quantity from CalibrationData; NaN marks an item without
        /// one.
        /// </summary>
        public double TV
        {
            get
            {
                switch (Item)
                {
                    case CalItem.mV: return CalibrationData.MilliVoltageRaw;
                    case CalItem.Resistance: return CalibrationData.ResistanceRaw;
                    case CalItem.AC_V: return CalibrationData.ACVoltRaw;
                    default: return double.NaN;
                }
            }
        }

        public string TVText
        {
            get
            {
                // A NaN reading shows as the dash placeholder instead of a formatted number.
                return double.IsNaN(TV) ? NONUMBER : TextConverter.Format(TV, Decimals);
            }
        }


        /// <summary>
        /// Fixed limits per item, in the item's own unit: mV from -10 to 75 (see URV), ohms from 0
        /// to 400, and V from 90 to 250.
        /// </summary>
        public double LRV
        {
            get
            {
                switch (Item)
                {
                    case CalItem.mV: return -10;
                    case CalItem.Resistance: return 0;
                    case CalItem.AC_V: return 90;
                    default: return double.NaN;
                }
            }
        }

        public double URV
        {
            get
            {
                switch (Item)
                {
                    case CalItem.mV: return 75;
                    case CalItem.Resistance: return 400;
                    case CalItem.AC_V: return 250;
                    default: return double.NaN;
                }
            }
        }

        public int Decimals
        {
            get
            {
                switch (Item)
                {
                    case CalItem.mV: return 4;
                    case CalItem.Resistance: return 3;
                    case CalItem.AC_V: return 4;
                    default: return _controller.Decimals;
                }
            }
        }

        public int Digits
        {
            get { return _controller.Digits; }
        }

        /// <summary>
        /// Starts as three zeros, which is what is returned for an unknown item or for resistance
        /// on a controller that is neither Basic nor Pro. AC voltage has a single point at 220.
        /// </summary>
        public float[] BaseCalPoints
        {
            get
            {
                float[] pointList = new float[3];
                if (Item == CalItem.mV)
                {
                    pointList = new float[] { -5f, 0.0f, 5f };
                }
                else if (Item == CalItem.Resistance)
                {
                    if (_controller.ControllerType == Module.Controller.ControllerType.Basic)
                        pointList = new float[] { 80f, 100f, 200f };
                    else if (_controller.ControllerType == Module.Controller.ControllerType.Pro)
                        pointList = new float[] { 100f, 200f, 400f };
                }
                else if (Item == CalItem.AC_V)
                {
                    pointList = new float[] { 220f };
                }
                return pointList;
            }

        }

        /// <summary>
        /// Unit stays null for items the switch does not cover.
        /// </summary>
        public ControllerItemClass(CalItem item, CalibrationRole _role)
        {
            this.Item = item;
            role = _role;
            switch (item)
            {
                case CalItem.mV:
                    unit = SelreFen.Application.Core.ElectricUnit.mV;
                    break;
                case CalItem.Resistance:
                    unit = SelreFen.Application.Core.ElectricUnit.ohm;
                    break;
                case CalItem.AC_V:
                    unit = SelreFen.Application.Core.ElectricUnit.V;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only AC voltage queries the controller; other items get an empty data object and false.
        /// </summary>
        public bool GetCalInfo(out ControllerCalibrationData data)
        {
            switch (Item)
            {
                case CalItem.AC_V:
                    return Controller.Commands.GetACVoltCalibrationInfo(out data, role);
                default:
                    break;
            }
            data = new ControllerCalibrationData();
            return false;
        }

        /// <summary>
        /// Returns false without sending anything for items other than AC voltage.
        /// </summary>
        public bool SetCalInfo(ControllerCalibrationData data)
        {
            switch (Item)
            {
                case CalItem.AC_V:
                    return Controller.Commands.SetACVoltCalibrationInfo(data, role);
                default:
                    break;
            }
            return false;
        }

    }
}
