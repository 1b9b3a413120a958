/*
 * Abstract base for views that draw on a ucElectricityDisplay control in a fixed
 * ElectricityDisplayViewMode; both are set once through the constructor and can't be changed
 * afterwards. Subclasses supply drawing through OnDraw, layout through RelayOut and their own
 * SubWndCount, since the base versions do nothing or return zero. The static helpers turn an
 * ElectricalChannelItem into the matching channel A or channel B value and load that channel's
 * parameters before returning it.
 */
using System.Drawing;

using DRADETO.Module.Electric;

namespace DRADETO.UI.Base.Application.StepTest
{
    abstract class ElectricityDisplayView
    {
        #region Field

        /// <summary>
        /// return Concrete Control
        /// </summary>
        protected ucElectricityDisplay ElectricControl
        {
            get;
            private set;
        }

        /// <summary>
        /// return Disp View Mode 
        /// </summary>
        public ElectricityDisplayViewMode ViewMode
        {
            get;
            private set;
        }
        /// <summary>
        /// WIDTH_STANDARD is exactly twice WIDTH_SIMPLE (540 against 270).
        /// </summary>
        protected const int WIDTH_STANDARD = 540;
        protected const int WIDTH_SIMPLE = 270;
        #endregion

        /// <summary>
        /// The base returns 0; subclasses override this to report their own SubWndCount.
        /// </summary>
        virtual public int SubWndCount
        {
            get
            {
                return 0;
            }
        }

        #region Constructor
        /// <summary>
        /// Being private, this constructor can't be chained to by subclasses, so each must call the
        /// two-argument constructor and set the control and mode.
        /// </summary>
        ElectricityDisplayView()
        {
        }

        public ElectricityDisplayView(ucElectricityDisplay uElectricity, ElectricityDisplayViewMode elecViewMode)
        {
            //Control
            ElectricControl = uElectricity;
            ViewMode = elecViewMode;
        }
        #endregion

        #region Paint
        /// <summary>
        /// Empty by default; the Graphics comes from the caller and subclasses draw with it.
        /// </summary>
        virtual public void OnDraw(Graphics g)
        {
        }
        #endregion

        public virtual void RelayOut()
        {
        }

        protected static ElectricalChannel GetChannelAFromItem(ElectricalChannelItem item)
        {
            // CHA_mA is the fallback, so an item outside the six cases maps to channel A mA.
            ElectricalChannel result = ElectricalChannel.CHA_mA;

            switch (item)
            {
                case ElectricalChannelItem.SourceV:
                    result = ElectricalChannel.CHA_V;
                    break;
                case ElectricalChannelItem.SourceMA:
                    result = ElectricalChannel.CHA_mA;
                    break;
                case ElectricalChannelItem.Switch:
                    result = ElectricalChannel.CHA_Switch;
                    break;
                case ElectricalChannelItem.HART:
                    result = ElectricalChannel.CHA_HART;
                    break;
                case ElectricalChannelItem.SimRTD:
                    result = ElectricalChannel.CHA_RTD;
                    break;
                case ElectricalChannelItem.SimTC:
                    result = ElectricalChannel.CHA_TC;
                    break;
            }
            // Runs on every call, so the parameters are loaded again each time a channel is
            // resolved, whichever case was taken.
            result.ChannelParams.Load();
            return result;
        }

        protected static ElectricalChannel GetChannelBFromItem(ElectricalChannelItem item)
        {
            // Mirrors GetChannelAFromItem for channel B, with CHB_mA as the fallback for unlisted
            // items.
            ElectricalChannel result = ElectricalChannel.CHB_mA;

            switch (item)
            {
                case ElectricalChannelItem.SourceV:
                    result = ElectricalChannel.CHB_V;
                    break;
                case ElectricalChannelItem.SourceMA:
                    result = ElectricalChannel.CHB_mA;
                    break;
                case ElectricalChannelItem.Switch:
                    result = ElectricalChannel.CHB_Switch;
                    break;
                case ElectricalChannelItem.HART:
                    result = ElectricalChannel.CHB_HART;
                    break;
                case ElectricalChannelItem.SimRTD:
                    result = ElectricalChannel.CHB_RTD;
                    break;
                case ElectricalChannelItem.SimTC:
                    result = ElectricalChannel.CHB_TC;
                    break;
            }
            result.ChannelParams.Load();
            return result;
        }
    }
}
