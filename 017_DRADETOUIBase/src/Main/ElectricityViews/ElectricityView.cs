/*
 * Base class for electricity monitoring views. It holds the ucElectricity control and view mode
 * given at construction, and offers click registration, drawing and relayout hooks that do nothing
 * here, so subclasses supply that behaviour. Two static helpers turn an ElectricalChannelItem into
 * the matching channel A or channel B object and call Load on its ChannelParams before returning
 * it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using DRADETO.Windows;

using DRADETO.Module;
using DRADETO.Module.Electric;

namespace DRADETO.UI.Base.Main.ElectricityViews
{
    //电量监视 视图 基类
    abstract class ElectricityView
    {
        /// <summary>
        /// Height presets for subclasses to pick from. Only the constants are defined here.
        /// </summary>
        protected const int HEIGHT_VERY_HEIGH = 400;   //高度
        protected const int HEIGHT_NORMAL = 200;   //正常高度
        protected const int HEIGHT_LOW = 190;   //低高度
        protected const int HEIGHT_VERY_LOW = 150;   //很低高度

        protected ucElectricity ElectricControl
        {
            get { return electricControl; }
            private set { electricControl = value; }
        }

        /// <summary>
        /// Being private, this constructor cannot be chained to by subclasses, so every subclass
        /// must pass a control and a mode to the public constructor.
        /// </summary>
        private ElectricityView()
        { }

        private ucElectricity electricControl = null;
        private ElectricityViewMode viewMode = ElectricityViewMode.None;

        /// <summary>
        /// Both values can be set only here, because the property setters are private. They stay
        /// fixed for the life of the view.
        /// </summary>
        public ElectricityView(ucElectricity uElectricity, ElectricityViewMode elecViewMode)
        {
            ElectricControl = uElectricity;
            ViewMode = elecViewMode;


        }

        public ElectricityViewMode ViewMode                  //当前视图模式
        {
            get { return viewMode; }
            private set { viewMode = value; }
        }

        /// <summary>
        /// With zero as the default, a subclass that does not override this reports no sub-windows.
        /// </summary>
        public virtual int SubWndCount { get { return 0; } }     //子画面数 初始化为0个子画面


        /// <summary>
        /// Subclasses can change this directly through the field or through the protected IsLoad
        /// setter. Outside code can only read it.
        /// </summary>
        protected bool _isLoad = false; //标记是否加载子控件

        public bool IsLoad //标记是否加载子控件
        {
            get { return _isLoad; }
            protected set
            {

                _isLoad = value;
            }
        }


        //-----------------------------------------------------------
        //注册点击判断
        public virtual void RegisterClicks(bool isRegister)
        {
        }

        //重绘
        public virtual void OnDraw(Graphics g)
        {
        }

        //子控件重新布局
        public virtual void RelayOut()
        {
        }




        //  由电量界面 类型 获得 模块电量通道
        protected static ElectricalChannel GetChannelAFromItem(ElectricalChannelItem item)
        {
            ElectricalChannel channelA = ElectricalChannel.CHA_mA;

            // Each case maps to the channel A object with the same suffix. For example, V gives
            // CHA_V and TC gives CHA_TC.
            switch (item)
            {
                case ElectricalChannelItem.V:
                    channelA = ElectricalChannel.CHA_V;
                    break;
                case ElectricalChannelItem.I:
                    channelA = ElectricalChannel.CHA_mA;
                    break;
                case ElectricalChannelItem.Switch:
                    channelA = ElectricalChannel.CHA_Switch;
                    break;
                case ElectricalChannelItem.HART:
                    channelA = ElectricalChannel.CHA_HART;
                    break;
                case ElectricalChannelItem.RTD:
                    channelA = ElectricalChannel.CHA_RTD;
                    break;
                case ElectricalChannelItem.TC:
                    channelA = ElectricalChannel.CHA_TC;
                    break;
                default:
                    break;
            }

            // Load runs on every call, including repeated calls for the same item.
            channelA.ChannelParams.Load();

            return channelA;
        }

        //  由电量界面 类型 获得 模块电量通道
        protected static ElectricalChannel GetChannelBFromItem(ElectricalChannelItem item)
        {
            // This mirrors the channel A lookup but uses CHB objects. For example, V gives CHB_V,
            // and any unlisted value gives CHB_mA.
            ElectricalChannel channelA = ElectricalChannel.CHB_mA;

            switch (item)
            {
                case ElectricalChannelItem.V:
                    channelA = ElectricalChannel.CHB_V;
                    break;
                case ElectricalChannelItem.I:
                    channelA = ElectricalChannel.CHB_mA;
                    break;
                case ElectricalChannelItem.Switch:
                    channelA = ElectricalChannel.CHB_Switch;
                    break;
                case ElectricalChannelItem.HART:
                    channelA = ElectricalChannel.CHB_HART;
                    break;
                case ElectricalChannelItem.RTD:
                    channelA = ElectricalChannel.CHB_RTD;
                    break;
                case ElectricalChannelItem.TC:
                    channelA = ElectricalChannel.CHB_TC;
                    break;
                default:
                    break;
            }

            channelA.ChannelParams.Load();

            return channelA;
        }

    }
}
