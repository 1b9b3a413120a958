/*
 * Adapts an electrical SwitchChannel to the TestChannel interface. It exposes the channel's group
 * image, range text, unit name and switch status. The constructor subscribes to the channel's
 * switch-status event and forwards every change through TriggerSwitchStatusChangedEvent. The
 * subscription is removed only on Dispose(true).
 */
using System.Drawing;
using DRADETO.Documenting.Runtime;
using DRADETO.Module.Electric;
using DRADETO.Core.Module;
using DRADETO.Resources;

namespace DRADETO.UI.Documenting.Test.Channels
{
    /// <summary>
    /// 开关通道类
    /// </summary>
    internal class SwitchTestChannel:TestChannel
    {
        #region Properties

        /// <summary>
        /// 开关通道类
        /// </summary>
        public SwitchChannel Channel
        {
            get
            {
                return _Channel;
            }
        }

        /// <summary>
        /// 通道图片
        /// </summary>
        public override System.Drawing.Image Image
        {
            // Channels in the CHA group show the CH1 item image, and all other channels show the
            // CH2 image.
            get { return _Channel.IsInCHAGroup ? ImagesManager.Ch_CH1_Item : ImagesManager.Ch_CH2_Item; }
        }

        /// <summary>
        /// 通道选项文本
        /// </summary>
        public override string OptionsText
        {
            get { return _Channel.RangeText; }
        }

        /// <summary>
        /// 单位字符串描述，一般输出通道没有单位字符串
        /// </summary>
        public override string UnitText
        {
            get
            {
                return this.Channel.UnitName;
            }
        }

        /// <summary>
        /// 开关状态
        /// </summary>
        public SwitchStatus Status
        {
            get
            {
                return _Channel.SwichStatu;
            }
        }

        #endregion Properties

        #region Fields

        private SwitchChannel _Channel = null;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// 构造函数,传递类型
        /// </summary>
        public SwitchTestChannel(TRunningInfo runningInfo, ElectricalChannel ch)
            : base(runningInfo)
        {
            // ch must be a SwitchChannel. Otherwise the as cast gives null, and the subscription
            // below throws NullReferenceException.
            _Channel = ch as SwitchChannel;
            // Unsubscribing first means the += below always leaves exactly one copy of this
            // handler on the channel.
            this.RemoveAttachedEvents();

            _Channel.OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(Channel_OnSwitchStatusChanged);
        }

        #endregion Constructors

        #region Destructors

        /// <summary>
        /// The finalizer calls Dispose(false), which skips unsubscribing from the channel.
        /// </summary>
        ~SwitchTestChannel()
        {
            Dispose(false);
        }

        #endregion Destructors

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is detached only on an explicit Dispose. Until then the channel's
                // event holds a reference to this object.
                this.RemoveAttachedEvents();
            }
            base.Dispose(disposing);
        }

        private void RemoveAttachedEvents()
        {
            if (_Channel != null)
            {
                // A new delegate can remove the handler because delegates compare equal by target
                // and method.
                _Channel.OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(Channel_OnSwitchStatusChanged);
            }
        }

        private void Channel_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            // swAction is passed on by ref, so any change a downstream handler makes to it reaches
            // the code that raised the channel event.
            TriggerSwitchStatusChangedEvent(ref swAction);
        }

        #endregion
    }
}
