using System.Drawing;
using DRADETO.Module.Electric.Enums;
using DRADETO.Resources;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// PRT通道: the reference input of the electrical board, a 4-wire platinum resistance
    /// thermometer on the 400 Ω range, read beside CH1 and CH2.
    /// </summary>
    public class PRTChannel : RTDChannel
    {
        public PRTChannel()
            : base(ElectricalChannelItem.PRT, ChannelGroup.CHRef, "PRT", -200, 850, -200, 850, 6, 5, 7, 3, string.Empty)
        {
        }

        /// <summary>
        /// What the reference input measures: a temperature (RTD) or the plain resistance (R400,
        /// e.g. while it is calibrated).
        /// </summary>
        public ElectricalChannelItem RefItem { get; set; } = ElectricalChannelItem.RTD;

        /// <summary>
        /// Name of the reference input among the calibration items.
        /// </summary>
        public string ExtCalibrationStr
        {
            get { return StringsManager.GetString("DRADETO_Calibration_TempField_ExtRef"); }
        }

        /// <summary>
        /// Image of the reference input among the calibration items.
        /// </summary>
        public Image ExtCalibrationImg
        {
            get { return ImagesManager.Ch_Ext_Item; }
        }
    }
}
