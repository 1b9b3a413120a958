/*
 * Switch input channel. Its parameters must be SwitchParams, its reading is shown in kohm with
 * fixed digits, and its open or closed state is derived from PV. It keeps a rolling history of at
 * most two switch actions, which callers add, read as first and second, and clear. The constructor
 * creates and loads two-wire switch params only at run time. The members that read SwitchParams
 * depend on that having happened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRADETO.Core.Module;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// Switch Channel
    /// </summary>
    public class SwitchChannel : ElectricalChannel {
        public override ElectricChannelParams ChannelParams {
            get {
                return base.ChannelParams;
            }
            set {
                // Any value that is not SwitchParams, including null, is ignored, and the previous
                // params stay.
                if (value is SwitchParams) {
                    base.ChannelParams = value;
                }
            }
        }

        /// <summary>
        /// Gets the switch params.
        /// </summary>
        /// <value>The switch params.</value>
        public SwitchParams SwitchParams {
            get {
                // Returns null when no SwitchParams were set, as at design time. SwitchTypeName,
                // SwitchType and RangeText all read through it.
                return this.ChannelParams as SwitchParams;
            }
        }

        public override ElectricalChannelCode ChannelCode {
            get {
                // The code comes from the params, so it follows the switch params' own mapping.
                return ChannelParams.ChannelCode;
            }
        }
        public override int TVDigits {
            get {
                // This always reports 4, whatever the protected setter stored in the base.
                return 4;
            }
            protected set {
                base.TVDigits = value;
            }
        }

        public override int TVDecimals {
            get {
                // This always reports 1 decimal, for the same reason as TVDigits.
                return 1;
            }
            protected set {
                base.TVDecimals = value;
            }
        }

        public override string RangeText {
            get { return this.SwitchTypeName; }
        }

        #region Switch Action

        /// <summary>
        /// Holds at most two actions, oldest first. AddSwitchAction keeps that limit.
        /// </summary>
        List<SwitchAction> _switchValue = new List<SwitchAction>();

        /// <summary>
        /// 获取开关动作个数
        /// </summary>
        /// <returns>当前开关动作个数</returns>
        public int GetSwitchValueCount() {
            return this._switchValue.Count;
        }

        /// <summary>
        /// 获得开关动作
        /// </summary>
        /// <returns>开关动作</returns>
        public SwitchAction GetSwitchActionFirst() {
            if (this._switchValue.Count >= 1) {
                return this._switchValue[0];
            }
            else {
                // With no actions stored, this returns default(SwitchAction).
                return default(SwitchAction);
            }
        }


        /// <summary>
        /// 获得开关动作
        /// </summary>
        /// <returns>开关动作</returns>
        public SwitchAction GetSwitchActionSecond() {
            // Only a full list of two has a second action. With one action, this returns default.
            if (this._switchValue.Count == 2) {
                return this._switchValue[1];
            }
            else {
                return default(SwitchAction);
            }
        }

        /// <summary>
        /// 添加开关动作
        /// </summary>
        /// <param name="status">开关状态</param>
        /// <param name="value">开关值</param>
        /// <param name="decimals">开关值小数点后位数</param>
        /// <param name="unit">开关值单位</param>
        public void AddSwitchAction(SwitchStatus status, double value, int decimals, TemperatureUnit unit) {
            this.AddSwitchAction(new SwitchAction(status, value, decimals, unit));
        }

        /// <summary>
        /// 添加开关动作
        /// </summary>
        /// <param name="sw"></param>
        public void AddSwitchAction(SwitchAction sw) {
            // Works as a sliding window. After A and B, adding C drops A and leaves B, C, so first
            // is B and second is C.
            if (this._switchValue.Count == 2)
                this._switchValue.RemoveAt(0);
            this._switchValue.Add(sw);
        }
        /// <summary>
        /// 清除开关动作
        /// </summary>
        public void ClearSwitchAction() {
            this._switchValue.Clear();
        }
        #endregion

        #region Switch Type
        /// <summary>
        /// 开关类型名称
        /// </summary>
        public string SwitchTypeName {
            get {
                return this.SwitchParams.SwitchTypeName;
            }
        }

        /// <summary>
        /// 开关类型
        /// </summary>
        public SwitchCategory SwitchType {
            get {
                return this.SwitchParams.SwitchType;
            }
        }
        #endregion

        /// <summary>
        /// 开关状态
        /// </summary>
        public SwitchStatus SwichStatu {
            get {
                SwitchStatus status = SwitchStatus.Close;
                // A PV of 0, NaN or either infinity reads as Close. Any other value, including a
                // negative one, reads as Open.
                if (PV == 0 || double.IsNaN(PV) || double.IsNegativeInfinity(PV) || double.IsPositiveInfinity(PV)) {
                    status = SwitchStatus.Close;
                }
                else {
                    status = SwitchStatus.Open;
                }
                return status;
            }
        }

        public Image SwitchStatusImage {
            get {
                return GetSwitchStatusImage(this.SwichStatu);
            }
        }

        public SwitchChannel(ChannelGroup isCHAGroup, string name, short unitId, double lrv, double urv, double lowerLimit, double upperLimit,
            int digits, int minDigits, int maxDigits, int deciamls, string accuracy,
            System.Drawing.Image img, System.Drawing.Image smallImg)
            : base(ElectricalChannelItem.Switch, isCHAGroup, name, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls, accuracy, img, smallImg) {
            this.TVUnit = this.SVUnit = ElectricUnit.kohm;
            // In the designer no params are created, so ChannelParams stays as the base left it.
            if (!Utility.IsDesignTime) {
                this.ChannelParams = new SwitchParams(isCHAGroup, Wires.Two);
                this.SwitchParams.Load();
            }
            this.FVUnit = Unit.Empty;
        }

        public static Image GetSwitchStatusImage(SwitchStatus status) {
            return status == SwitchStatus.Open ? ImagesManager.MainScreen_SwitchClosed : ImagesManager.MainScreen_SwitchOpen;
        }

        public static Image GetSwitchActionStatusImage(SwitchStatus status) {
            return status == SwitchStatus.Open ? ImagesManager.MainScreen_SwitchClosedAction : ImagesManager.MainScreen_SwitchOpenAction;
        }
    }
}
