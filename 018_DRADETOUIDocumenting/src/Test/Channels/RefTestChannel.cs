/*
 * Presents the shared Controller.Entity instance as the reference test channel. Its display
 * properties read straight from the controller. Its PV-change and overrange events are re-raised
 * through the base channel's triggers, and Stabled follows the controller's target-arrival event.
 * When the running point list moves to a process point that is not auto-skipped, the channel
 * programs the controller from the point's set value and the task's standard settings. When the
 * list ends or a point is removed, it stops the source, and Dispose(true) detaches the handlers it
 * added.
 */
using System;
using DRADETO.Documenting.Types;
using SelreFen.Conversion;
using DRADETO.Module.Controller;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Runtime;
using System.Drawing;
using DRADETO.Core.Module;
using SelreFen.Application.Core;
using SelreFen.IO.Log;

namespace DRADETO.UI.Documenting.Test.Channels
{
    /// <summary>
    /// 寄存器标准通道
    /// </summary>
    class RefTestChannel : TestChannel
    {
        /// <summary>
        /// Each property below reads the controller at call time, so nothing is cached between
        /// readings.
        /// </summary>
        public override System.Drawing.Image Image
        {
            get { return _Controller.RefImage; }
        }


        public override TValue IndicatingValue
        {
            get { return new TValue(_Controller.PV, _Controller.Decimals); }
        }

        public DRADETO.Module.Controller.Controller Controller
        {
            get { return _Controller; }
        }

        public override string PVText
        {
            get { return _Controller.PVText; }
        }

        public override string UnitText
        {
            get { return _Controller.UnitName; }
        }
        public override bool IsOverRange { get { return _Controller.IsPVOverRange; } }

        /// <summary>
        /// Set once in the constructor to Controller.Entity; the handlers below assume it is
        /// non-null.
        /// </summary>
        private DRADETO.Module.Controller.Controller _Controller = null;

        /// <summary>
        /// After subscribing, the handlers are called directly once so that overrange listeners and
        /// Stabled start from the controller's present state instead of waiting for the next
        /// change.
        /// </summary>
        public RefTestChannel(TRunningInfo runningInfo)
            : base(runningInfo)
        {
            _Controller = DRADETO.Module.Controller.Controller.Entity;

            // Removing before adding keeps each handler attached at most once; removing a handler
            // that was never added does nothing.
            RemoveAttachedEvents();

            _Controller.OnPVValueChanged += new OnPVValueChangedEventHandler(Channel_OnPVValueChanged);
            _Controller.OnPVValueOverranged += new OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);

            // Overrange has two sources: the external reference channel's event is forwarded only
            // when the controller is not on its internal reference, and the controller's own event
            // only when it is, so exactly one source drives the overrange trigger.
            ExternalReferenceChannel.Entity.OnPVValueOverranged+=new OnPVValueOverrangedEventHandler(Ext_OnPVValueOverranged);
            //触发值变化，以初化量程状态
            Channel_OnPVValueOverranged(_Controller, _Controller.IsPVOverRange);

            //触发一次目标接收
            _Controller_OnTargetArrivalChanged(_Controller, _Controller.TargetArrived);

            // The target-arrival event is not attached here; it is attached only when a process
            // point is programmed.
            RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
        }

        ~RefTestChannel()
        {
            // Finalizer path: Dispose(false) skips handler removal and only calls the base.
            Dispose(false);
        }

        #region IDisposable 成员

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveAttachedEvents();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 一些自定义的附加方法
        /// <summary>
        /// Controller and external-reference handlers are removed only when a controller was set;
        /// the running-point handler is removed in every case.
        /// </summary>
        private void RemoveAttachedEvents()
        {
            if (_Controller != null)
            {
                _Controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(Channel_OnPVValueChanged);
                _Controller.OnPVValueOverranged -= new OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);
                _Controller.OnTargetArrivalChanged -= new OnTargetArrivalChangedEventHandler(_Controller_OnTargetArrivalChanged);
                
                ExternalReferenceChannel.Entity.OnPVValueOverranged -= new OnPVValueOverrangedEventHandler(Ext_OnPVValueOverranged);
            }

            RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
        }

        private void Ext_OnPVValueOverranged(IChannel ch, bool isOverrange)
        {
            if (!_Controller.IsInternalReference) TriggerPVOverRangedEvent(isOverrange);
        }

        //通道数值改变
        void Channel_OnPVValueChanged(DRADETO.Core.Module.IChannel ch, params double[] value)
        {
            TriggerPVTextChangedEvent(PVText);
        }

        void Channel_OnPVValueOverranged(IChannel ch, bool isOverrange)
        {
            if (_Controller.IsInternalReference) TriggerPVOverRangedEvent(isOverrange);
        }

        /// <summary>
        /// A null current point or a removal ends the test and stops the source; auto-skipped
        /// points change nothing, and contact points leave the controller as it is.
        /// </summary>
        void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            if (curPoint == null || changedType == RunningPointChangedType.OnRemoved)
            {//结束测试
                StopSource();
            }
            else if (curPoint.IsAutoSkipped == false)
            {
                if (curPoint is TProcessRunningPoint)
                {
                    float ctrlF = (float)((TProcessRunningPoint)curPoint).SetValue;

                    //需要注销该事件，因为当调用 SetTargetValue 时会触发一次目标值改变时间，要过数秒钟后才能再触发目标值改变事件
                    _Controller.OnTargetArrivalChanged-=new OnTargetArrivalChangedEventHandler(_Controller_OnTargetArrivalChanged);
                    // Detaching first keeps a single subscription however many points are
                    // programmed.
                    _Controller.OnTargetArrivalChanged += new OnTargetArrivalChangedEventHandler(_Controller_OnTargetArrivalChanged);

                    // ControllerTargetDeviation is converted as a temperature difference into the
                    // controller's unit, and ControllerSlewRateCelsius is divided by 60, so a
                    // setting of 1.2 is passed as 0.02.
                    TStandardSettings standardSettings = RunningInfo.Task.TestInfo.StandardSettings;

                    // The controller judges arrival with its own tolerance; the point's dwell time
                    // is waited by the test method. The slew rate is set per minute.
                    _Controller.SetAutoControlParam(DRADETO.Module.Controller.ControlStatus.Control, ctrlF,
                        TemperatureUnit.ConvertDiffFromCelsius((double)standardSettings.ControllerTargetDeviation, _Controller.TemperatureUnit),
                        _Controller.TemperatureUnit, standardSettings.ControllerSlewRateCelsius / 60.0);

                    // Dwell time and the stability time and tolerance are only logged here; they
                    // are not passed to the controller.
                    LogHelper.WriteDebug(typeof(RefTestChannel), string.Format("SetTargetValue: {0}, {1}, {2}, {3}, {4}, {5}", ctrlF,
                        standardSettings.ControllerSlewRateCelsius,
                        curPoint.DwellTimeSeconds,
                        standardSettings.ControllerStabilityTimeSeconds,
                        standardSettings.ControllerStabilityTolerance,
                        standardSettings.ControllerTargetDeviation));
                }
                else if (curPoint is TContactRunningPoint)
                {                  

                }
            }
        }

        void _Controller_OnTargetArrivalChanged(DRADETO.Core.Module.BaseChannel ch, bool isArrival)
        {
            // Stabled mirrors target arrival directly, with no extra settling delay in this class.
            Stabled = isArrival;
        }

        /// <summary>
        /// 停止输出标准源
        /// </summary>
        public void StopSource()
        {
            _Controller.StopSource();
        }
        #endregion

    }
}
