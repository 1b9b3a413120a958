using DRADETO.Core.Module;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.UI.Documenting.Test.Channels;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Test.Methods
{
    /// <summary>
    /// One unit under test with a hand-read indication and one or two contacts (a thermometer
    /// with switches). Process points are read as in <see cref="SingleUUTTestMethod"/>; at a contact
    /// point the block ramps across the contact's range and a reading records the actions the
    /// switch channel caught.
    /// </summary>
    internal class SingleUUTWithContactTestMethod : SingleUUTTestMethod
    {
        public SingleUUTWithContactTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, runningInfo, refChannel, uutChannel)
        {
            RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
        }

        protected override bool ReadingCurrentTestPoint(bool isSkipped)
        {
            TContactRunningPoint point = RunningInfo.RunningPoints.Current as TContactRunningPoint;
            if (point == null)
                return base.ReadingCurrentTestPoint(isSkipped);

            SwitchChannel channel = point.SWChannel as SwitchChannel;
            TRunningContactResultPointList results = RunningInfo.ContactRunningResultPointListArray[point.ProcessIndex == 1 ? 1 : 0];
            if (!isSkipped && channel != null && results != null)
            {
                int count = channel.GetSwitchValueCount();
                if (count >= 1)
                    RecordAction(results, point, channel.GetSwitchActionFirst());
                if (count >= 2)
                    RecordAction(results, point, channel.GetSwitchActionSecond());
                RecordResultCache();
            }
            point.ReadingIndex = point.ReadingCount;
            return true;
        }

        private void RecordAction(TRunningContactResultPointList results, TContactRunningPoint point, SwitchAction action)
        {
            int decimals = RunningInfo.Task.Instruments[0].InputInfo.Decimals;
            results[point.RepeatIndex, action.Status] = new TRunningContactResultPoint(point, action.Status, new TValue(action.Value, decimals), point.ErrorInfo);
        }

        /// <summary>
        /// At a contact point: forgets the actions caught before and ramps toward the far limit in
        /// the point's direction at its slew rate (per minute).
        /// </summary>
        private void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            TContactRunningPoint point = curPoint as TContactRunningPoint;
            if (point == null || point.IsAutoSkipped)
                return;
            SwitchChannel channel = point.SWChannel as SwitchChannel;
            if (channel != null)
                channel.ClearSwitchAction();
            double target = point.ProcessDirection == ProcessDirection.DOWN ? point.LowLimit : point.HighLimit;
            Controller.Entity.SetAutoControlParam(ControlStatus.Control, target, 0, Controller.Entity.TemperatureUnit, point.SlewRate / 60.0);
        }
    }
}
