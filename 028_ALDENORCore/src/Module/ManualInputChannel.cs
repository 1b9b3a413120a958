using System;
using SelreFen.Application.Core;
using SelreFen.Comm;

namespace DRADETO.Core.Module
{
    /// <summary>
    /// 通道类
    /// </summary>
    public class ManualInputChannel : BaseChannel
    {

        /// <summary>
        /// 获取通道能否测量
        /// </summary>
        public override bool IsCanMeasure
        {
            // These three overrides together keep the channel consistent with the
            // ChannelType.Indication type passed to the base constructor; changing one without the
            // others would let a read-only channel offer measure, source or zero operations.
            get
            {
                // The value is entered by hand rather than read from hardware, so measuring is
                // always reported as unavailable.
                return false;
            }
        }

        /// <summary>
        /// 获取通道能否输出
        /// </summary>
        public override bool IsCanSource
        {
            get
            {
                // A read-only channel drives no output, so sourcing is always reported as
                // unavailable.
                return false;
            }
        }

        /// <summary>
        /// 获取通道能否清零
        /// </summary>
        public override bool ZeroEnabled
        {
            get
            {
                // There is no measured reading to offset, so zeroing is always reported as
                // unavailable.
                return false;
            }
        }

        /// <summary>
        /// 设置PV值
        /// </summary>
        /// <param name="pv">PV值</param>
        /// <returns>设置是否成功</returns>
        public override bool SetPVValue(double pv)
        {
            // The typed-in value is stored as PV with no check against LRV/URV or the alarm
            // limits, and the call always reports success, so callers cannot use the return value
            // to reject out-of-range input.
            PV = pv;
            return true;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">通道名称</param>
        /// <param name="unitId">通道的单位ID</param>
        /// <param name="lrv">测量下限</param>
        /// <param name="urv">测量上限</param>
        /// <param name="lowerLimit">报警下限</param>
        /// <param name="upperLimit">报警上限</param>
        /// <param name="digits">显示位数</param>
        /// <param name="minDigits">最小显示位数</param>
        /// <param name="maxDigits">最大显示位数</param>
        /// <param name="deciamls">小数点位数</param>
        public ManualInputChannel(string name, int unitId, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int deciamls)
            : base(Guid.Empty, name, ChannelType.Indication, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">通道名称</param>
        /// <param name="unit">通道的单位</param>
        /// <param name="lrv">测量下限</param>
        /// <param name="urv">测量上限</param>
        /// <param name="lowerLimit">报警下限</param>
        /// <param name="upperLimit">报警上限</param>
        /// <param name="digits">显示位数</param>
        /// <param name="minDigits">最小显示位数</param>
        /// <param name="maxDigits">最大显示位数</param>
        /// <param name="deciamls">小数点位数</param>
        public ManualInputChannel(string name, Unit unit, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int deciamls)
            : base(Guid.Empty, name, ChannelType.Indication, unit, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">通道名称</param>
        /// <param name="unit">通道的单位</param>
        /// <param name="lrv">测量下限</param>
        /// <param name="urv">测量上限</param>
        /// <param name="digits">显示位数</param>
        /// <param name="deciamls">小数点位数</param>
        public ManualInputChannel(string name, Unit unit, double lrv, double urv, int digits, int deciamls)
            : this(name, unit, lrv, urv, lrv, urv, digits, 4, 6, deciamls)
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="channel">已有通道</param>
        public ManualInputChannel(IChannel channel)
            : this(channel.Name, channel.Unit, channel.LRV, channel.URV, channel.LowerLimit, channel.UpperLimit, channel.Digits, channel.DigitsLowerLimit, channel.DigitsUpperLimit, channel.Decimals)
        {

        }
    }
}
