/*
 * Holds the in-memory data of one test run. That data is the task, its running points, the
 * reference controller, the indicating channels, the connection image and the stability criteria,
 * plus per-instrument holders for process and contact results. The base constructor sizes those
 * holders from the task's instrument count. The other constructors chain to it and then replay
 * previously saved results into the holders through the two static Set...Data helpers.
 * ConvertToProcessResultPointLists and ConvertToContactResultPointLists turn the holders back into
 * storable lists, and the State setter raises OnRunningStateChanged whenever the run state
 * actually changes.
 */
#region 命名空间列表
using SelreFen.Application.Core;
using System.Collections.Generic;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;
using System.Drawing;
#endregion

namespace DRADETO.Documenting.Runtime
{
    //内存中的运行数据。

    public delegate void RunningStateChangedHandle(object sender, TRunningState newState, TRunningState oldState);

    public class TRunningInfo
    {
        /// <summary>
        /// Starts at None and changes only through the State setter, so every change passes through
        /// the change notification.
        /// </summary>
        private TRunningState _state = TRunningState.None;

        private Image _connectionGraph = null;
        private TTask _Task = null;
        private BaseChannel[] _IndicatingChannels = null;
        private Controller _RefController = null;
        private TRunningPointList _RunningPoints = null;
        /// <summary>
        /// Two process-result slots, read through FirstRunningResultPointList and
        /// SecondRunningResultPointList. Slot 0 belongs to instrument 0. Slot 1 belongs to
        /// instrument 1 in a two-instrument task, or to the second indicating channel of instrument
        /// 0 in a one-instrument task, and stays null otherwise.
        /// </summary>
        private TRunningProcessResultPointList[] _RunningResultPointListArray = new TRunningProcessResultPointList[2];
        /// <summary>
        /// Starts as an empty list with capacity 2. The ContactPoints setter ignores null, so this
        /// field is never null and IsContactExist can read Count directly.
        /// </summary>
        private List<TContactRunningPoint> _ContactPoints = new List<TContactRunningPoint>(2);
        /// <summary>
        /// Two contact-result slots. The constructor fills both only for a one-instrument task, and
        /// both are bound to instrument 0; for any other instrument count they stay null.
        /// </summary>
        private TRunningContactResultPointList[] _ContactRunningResultPointListArray = new TRunningContactResultPointList[2];

        /// <param name="indicatingChs">指示通道数组，如果不为空，至少有两个元素，第一元素表示CH1−CHA，第二元素表示CH2−CHB，如果数组为空，表示没有指示通道或没选择任何指示通道，</param>
        public TRunningInfo(Image connectionGraph, StabilityCriteria stabilityCriteria, TTask task,
            TRunningPointList runningPointList, Controller controller, BaseChannel[] indicatingChs)
        {
            this.ConnectionGraph = connectionGraph;
            this.StabilityCriteria = stabilityCriteria;
            this.Task = task;
            this._IndicatingChannels = indicatingChs;
            this._RefController = controller;
            this.RunningPoints = runningPointList;

            // task must not be null; its instrument count picks the slot layout. Example: one
            // instrument with two indicating channels gives process slots 0 and 1 plus both
            // contact slots, all for Instruments[0]. Two instruments give process slots for
            // Instruments[0] and Instruments[1] and no contact slots, and zero instruments
            // allocate nothing.
            int instrumentCnt = task.InstrumentsCount;

            if (instrumentCnt == 1)
            {
                _RunningResultPointListArray[0] = new TRunningProcessResultPointList(task.Instruments[0]);
                _ContactRunningResultPointListArray[0] = new TRunningContactResultPointList(task.Instruments[0]);
                _ContactRunningResultPointListArray[1] = new TRunningContactResultPointList(task.Instruments[0]);

                // The second process slot of a single instrument exists only when at least two
                // indicating channels were passed. With null or one channel,
                // SecondRunningResultPointList stays null and later restoring skips it.
                if (_IndicatingChannels != null && _IndicatingChannels.Length >= 2)
                {
                    _RunningResultPointListArray[1] = new TRunningProcessResultPointList(task.Instruments[0]);
                }
            }
            else if (instrumentCnt >= 2)
            {
                _RunningResultPointListArray[0] = new TRunningProcessResultPointList(task.Instruments[0]);
                _RunningResultPointListArray[1] = new TRunningProcessResultPointList(task.Instruments[1]);
            }
        }
        /// <param name="indicatingChs">指示通道数组，如果不为空，至少有两个元素，第一元素表示CH1−CHA，第二元素表示CH2−CHB，如果数组为空，表示没有指示通道或没选择任何指示通道，</param>
        public TRunningInfo(Image connectionGraph, StabilityCriteria stabilityCriteria, TTask task,
            TRunningPointList runningPointList, Controller controller, BaseChannel[] indicatingChs, List<TContactRunningPoint> contactPoints)
            : this(connectionGraph, stabilityCriteria, task, runningPointList, controller, indicatingChs)
        {
            // Because the ContactPoints setter ignores null, a null contactPoints keeps the empty
            // default list.
            this.ContactPoints = contactPoints;
        }

        public TRunningInfo(Image connectionGraph, StabilityCriteria stabilityCriteria, TTask task,
            TRunningPointList runningPointList, Controller controller, BaseChannel[] indicatingChs,
            List<TProcessResultPointList> processResultsPointLists)
            : this(connectionGraph, stabilityCriteria, task, runningPointList, controller, indicatingChs)
        {
            // Restores saved process results after the base constructor has allocated the slots. A
            // null list loads nothing, each Count check lets a shorter list fill only the first
            // slot, and the null checks on the slot properties skip any slot that was not
            // allocated.
            if (processResultsPointLists != null)
            {
                int instrumentCnt = task.InstrumentsCount;
                if (instrumentCnt == 1)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    // In a one-instrument task both slots belong to the same device, so the second
                    // list is also looked up with instrument index 0 and instrument 0's error
                    // info.
                    if (SecondRunningResultPointList != null && processResultsPointLists.Count >= 2)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[1]);
                    }
                }
                else if (instrumentCnt >= 2)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    // With two instruments the second list belongs to instrument 1, so its running
                    // points are looked up with index 1 and instrument 1's error info.
                    if (SecondRunningResultPointList != null && processResultsPointLists.Count >= 2)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 1, task.Instruments[1].ErrorInfo, runningPointList, processResultsPointLists[1]);
                    }
                }
            }
        }

        public TRunningInfo(Image connectionGraph, StabilityCriteria stabilityCriteria, TTask task,
            TRunningPointList runningPointList, Controller controller, BaseChannel[] indicatingChs,
            List<TProcessResultPointList> processResultsPointLists, List<TProcessResultPointList> otherProcessResultsPointLists)
            : this(connectionGraph, stabilityCriteria, task, runningPointList, controller, indicatingChs)
        {
            // Loads nothing unless both lists are non-null. For one instrument both slots come
            // from processResultsPointLists, as in the other constructors. For two instruments the
            // second device's results come from the first entry of otherProcessResultsPointLists
            // rather than from processResultsPointLists[1].
            if (processResultsPointLists != null && otherProcessResultsPointLists != null)
            {
                int instrumentCnt = task.InstrumentsCount;
                if (instrumentCnt == 1)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    if (SecondRunningResultPointList != null && processResultsPointLists.Count >= 2)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[1]);
                    }
                }
                else if (instrumentCnt >= 2)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    if (SecondRunningResultPointList != null && otherProcessResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 1, task.Instruments[1].ErrorInfo, runningPointList, otherProcessResultsPointLists[0]);
                    }
                }
            }
        }

        public TRunningInfo(Image connectionGraph, StabilityCriteria stabilityCriteria, TTask task,
            TRunningPointList runningPointList, Controller controller, BaseChannel[] indicatingChs,
            List<TProcessResultPointList> processResultsPointLists, List<TContactResultPointList> contactResultPointList, List<TContactRunningPoint> contactPoints)
            : this(connectionGraph, stabilityCriteria, task, runningPointList, controller, indicatingChs, contactPoints)
        {
            // Chaining through the contact-point constructor sets ContactPoints before contact
            // results are matched to it; process results are restored the same way as in the
            // single-list constructor.
            if (processResultsPointLists != null)
            {
                int instrumentCnt = task.InstrumentsCount;
                if (instrumentCnt == 1)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    if (SecondRunningResultPointList != null && processResultsPointLists.Count >= 2)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[1]);
                    }
                }
                else if (instrumentCnt >= 2)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    if (SecondRunningResultPointList != null && processResultsPointLists.Count >= 2)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 1, task.Instruments[1].ErrorInfo, runningPointList, processResultsPointLists[1]);
                    }
                }
            }
            // Contact results go into the contact slots, which exist only for a one-instrument
            // task, and contactPoints entries are paired with contactResultPointList entries by
            // index.
            if (contactResultPointList != null)
            {
                SetRunningContactResultPointListData(ContactRunningResultPointListArray, contactPoints, contactResultPointList);
            }
        }

        /// <summary>
        /// 连接图，位图格式。
        /// </summary>
        public Image ConnectionGraph
        {
            get { return _connectionGraph; }
            set { _connectionGraph = value; }
        }

        /// <summary>
        /// 稳定度标准。
        /// </summary>
        public StabilityCriteria StabilityCriteria
        {
            get;
            set;
        }

        /// <summary>
        /// 是否需要待检仪器稳定化。
        /// </summary>
        public bool IsDUTStabilityNeeded
        {
            get
            {
                // Any criteria other than Reference needs DUT stabilization, so this returns false
                // only for Reference.
                return StabilityCriteria != StabilityCriteria.Reference;
            }
        }

        /// <summary>
        /// 相关联的任务。
        /// </summary>
        public TTask Task
        {
            get { return _Task; }
            set { _Task = value; }
        }


        /// <summary>
        /// 指示是否是单机运行。
        /// </summary>
        public bool IsSingleUUT
        {
            // Returns false whatever the task holds.
            get { return false; }
        }

        /// <summary>
        /// 指示通道。
        /// </summary>
        public BaseChannel[] IndicatingChannels
        {
            get
            {
                return _IndicatingChannels;
            }
        }

        /// <summary>
        /// 标准源。
        /// </summary>
        public Controller RefController
        {
            get
            {
                return _RefController;
            }
        }

        /// <summary>
        /// 运行点列表。
        /// </summary>
        public TRunningPointList RunningPoints
        {
            get
            {
                return _RunningPoints;
            }
            // Private, so the running point list that restored results are keyed against is fixed
            // at construction.
            private set
            {
                _RunningPoints = value;
            }
        }

        public TRunningState State
        {
            get
            {
                return _state;
            }
            set
            {
                // Assigning the current value does nothing and raises no event.
                if (_state != value)
                {
                    TRunningState oldState = _state;

                    // The field is updated before the event fires, so a handler reading State sees
                    // the new value while oldState carries the previous one.
                    _state = value;

                    if (OnRunningStateChanged != null)
                    {
                        OnRunningStateChanged(this, _state, oldState);
                    }
                }
            }
        }

        public event RunningStateChangedHandle OnRunningStateChanged = null;

        public bool IsAutoRunning
        {
            get
            {
                return State == TRunningState.AutoRunning;
            }
        }

        public List<TContactRunningPoint> ContactPoints
        {
            get { return _ContactPoints; }
            set
            {
                // A null assignment is ignored and the previous list stays in place.
                if (value != null)
                    _ContactPoints = value;
            }
        }

        public bool IsContactExist
        {
            get
            {
                // Cannot hit a null list, because ContactPoints never holds null.
                return ContactPoints.Count > 0;
            }
        }

        public TRunningProcessResultPointList FirstRunningResultPointList
        {
            get
            {
                return _RunningResultPointListArray[0];
            }
        }

        public TRunningProcessResultPointList SecondRunningResultPointList
        {
            get
            {
                // Null when the base constructor did not allocate slot 1, that is for a single
                // instrument with fewer than two indicating channels or a task with no
                // instruments.
                return _RunningResultPointListArray[1];
            }
        }

        public TRunningContactResultPointList[] ContactRunningResultPointListArray
        {
            get
            {
                return _ContactRunningResultPointListArray;
            }
        }

        /// <summary>
        /// Collects each point's SetValue in input order; an empty input gives an empty list.
        /// </summary>
        private List<TValue> CalpointToTValue(List<TPoint> cals)
        {
            List<TValue> values = new List<TValue>();
            for (int i = 0; i < cals.Count; i++)
            {
                values.Add(cals[i].SetValue);
            }
            return values;
        }

        /// <summary>
        /// 将FirstRunningResultPointList和SecondRunningResultPointList转换为TProcessResultPointList列表。
        /// </summary>
        /// <param name="uutInstrumentIndex">UUT的索引。</param>
        /// <returns>TProcessResultPointList列表。</returns>
        public List<TProcessResultPointList> ConvertToProcessResultPointLists(int uutInstrumentIndex)
        {
            // The result holds between zero and two lists, because any converted list with no
            // points is skipped.
            List<TProcessResultPointList> resultArr = new List<TProcessResultPointList>(2);

            TProcessResultPointList resultPointList;
            // In a one-instrument task slot 0 is always allocated, so it is converted without a
            // null check, and slot 1 is converted only if it exists. Example: one instrument whose
            // first slot has data and whose second slot converts to an empty list returns a list
            // of one.
            if (Task.InstrumentsCount == 1)
            {
                //仅一台设备。

                //如果非空或有数据则添加。
                resultPointList = FirstRunningResultPointList.ConvertToResultPointList();
                if (resultPointList.Count > 0)
                {
                    resultArr.Add(resultPointList);
                }
                if (SecondRunningResultPointList != null)
                {
                    resultPointList = SecondRunningResultPointList.ConvertToResultPointList();
                    if (resultPointList.Count > 0)
                        resultArr.Add(resultPointList);
                }
            }
            else
            {
                //有2台设备。
                if (uutInstrumentIndex == 0)
                {
                    // With more than one instrument only the device chosen by uutInstrumentIndex
                    // is returned: 0 picks slot 0 and any other value picks slot 1.
                    resultPointList = this.FirstRunningResultPointList.ConvertToResultPointList();
                    if (resultPointList.Count > 0)
                        resultArr.Add(resultPointList);
                }
                else
                {
                    resultPointList = this.SecondRunningResultPointList.ConvertToResultPointList();
                    if (resultPointList.Count > 0)
                        resultArr.Add(resultPointList);
                }
            }
            return resultArr;
        }

        /// <summary>
        /// 检测是否有过程测试数据。
        /// </summary>
        /// <returns>true表示有，false表示没有。</returns>
        public bool IsProcessResultPointListsHadPoints()
        {
            // Returns true as soon as any allocated slot reports at least one actual running
            // point; unallocated slots are skipped.
            if (_RunningResultPointListArray != null)
            {
                foreach (TRunningProcessResultPointList current in _RunningResultPointListArray)
                {
                    if (current != null && current.ActualRunningResultPointCount > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 将列表转换为TContactResultPointList列表。
        /// </summary>
        /// <returns>TContactResultPointList列表。</returns>
        public List<TContactResultPointList> ConvertToContactResultPointLists()
        {
            // Keeps slot order and skips null slots and null conversions. A two-instrument task,
            // whose contact slots are null, therefore yields an empty list.
            List<TContactResultPointList> resultArr = new List<TContactResultPointList>(2);

            TContactResultPointList resultPointList;
            if (ContactRunningResultPointListArray != null)
            {
                foreach (TRunningContactResultPointList current in ContactRunningResultPointListArray)
                {
                    if (current != null)
                    {
                        resultPointList = current.ConvertToContactResultPointList();
                        if (resultPointList != null)
                            resultArr.Add(resultPointList);
                    }
                }
            }

            return resultArr;
        }

        /// <summary>
        /// 检测是否有接触测试数据。
        /// </summary>
        /// <returns>true表示有，false表示没有。</returns>
        public bool IsContactResultPointListsHadPoints()
        {
            if (ContactRunningResultPointListArray != null)
            {
                // Same scan as IsProcessResultPointListsHadPoints, applied to the contact slots.
                foreach (TRunningContactResultPointList current in ContactRunningResultPointListArray)
                {
                    if (current != null && current.ActualRunningResultPointCount > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获取指示通道。
        /// </summary>
        /// <returns>指示通道。</returns>
        public ElectricalChannel[] GetElectricalChannels()
        {
            // Null or empty indicating channels give null rather than an empty array.
            if (IndicatingChannels != null && IndicatingChannels.Length > 0)
            {
                // The result is a fixed two-slot array: slot 0 takes an electrical channel in the
                // CHA group and slot 1 takes any other electrical channel. Non-electrical channels
                // are ignored, a later channel in the same group replaces an earlier one, and a
                // slot with no match stays null.
                ElectricalChannel[] electricChArr = new ElectricalChannel[2];
                foreach (BaseChannel current in IndicatingChannels)
                {
                    ElectricalChannel electricCh = current as ElectricalChannel;
                    if (electricCh != null)
                    {
                        if (electricCh.IsInCHAGroup)
                            electricChArr[0] = electricCh;
                        else electricChArr[1] = electricCh;
                    }
                }
                return electricChArr;
            }
            else return null;
        }

        /// <summary>
        /// 获取接触检测通道。
        /// </summary>
        /// <returns>接触检测通道。</returns>
        public List<SwitchChannel> GetContactChannels()
        {
            // Only contact points whose SWChannel is a SwitchChannel contribute, in ContactPoints
            // order; the is test also skips null channels.
            List<SwitchChannel> resultChs = new List<SwitchChannel>(2);
            if (ContactPoints != null)
            {
                foreach (TContactRunningPoint current in ContactPoints)
                {
                    if (current != null && current.SWChannel is SwitchChannel)
                    {
                        resultChs.Add(current.SWChannel as SwitchChannel);
                    }
                }
            }

            return resultChs;
        }

        /// <summary>
        /// 获取BaseChannel数组，忽略uutIndex。
        /// </summary>
        /// <param name="uutIndex">UUT的索引</param>
        /// <returns>BaseChannel数组。</returns>
        public BaseChannel[] GetStandardInputChannels(int uutIndex)
        {
            //即使指示通道为空也返回。DocTest软件会强制要求选择指示通道。
            return IndicatingChannels;
        }

        #region public static methods

        /// <summary>
        /// Restores one process-result holder from saved results. It does nothing unless both lists
        /// are non-null and instrumentIndex is 0 or 1. Every item of every non-null inner list is
        /// matched to its running point by instrument index, repeat index, direction and process
        /// index, and items with no matching point are dropped.
        /// </summary>
        public static void SetRunningProcessResultPointListData(TRunningProcessResultPointList runningProcessResultPointList,
            int instrumentIndex, TErrorInfo errorInfo, TRunningPointList runningPoints, TProcessResultPointList processResultPointList)
        {
            if (processResultPointList != null && runningPoints != null && instrumentIndex >= 0 && instrumentIndex <= 1)
            {
                int count = processResultPointList.Count;
                for (int i = 0; i < count; i++)
                {
                    if (processResultPointList[i] != null)
                    {
                        foreach (var item in processResultPointList[i])
                        {
                            TProcessRunningPoint processRunningPoint = runningPoints.
                                GetProcessRunningPoint(instrumentIndex, item.RepeatIndex,
                                 item.ProcessDirection, item.ProcessIndex);

                            if (processRunningPoint != null)
                            {
                                // A composite running point covers both devices, so the per-device
                                // point for instrumentIndex is taken, and that per-device point
                                // becomes the key of the stored result.
                                TCompositionRunningPoint compionRunningPoint = processRunningPoint as TCompositionRunningPoint;
                                if (compionRunningPoint != null)
                                    processRunningPoint = instrumentIndex == 0 ? compionRunningPoint.FirstDevicePoint :
                                          compionRunningPoint.SecondDevicePoint;

                                // Results are keyed by running point, so a later item that
                                // resolves to the same point replaces the earlier result.
                                runningProcessResultPointList[processRunningPoint] = new TRunningProcessResultPoint(processRunningPoint, item, errorInfo); ;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the contact-result slots from saved lists. Entry i of contactResultPointLists
        /// goes into slot i and is paired with contactPoints[i], so contactPoints needs a matching
        /// entry for each non-null result list and the array slots must be allocated. Null or empty
        /// input does nothing.
        /// </summary>
        public static void SetRunningContactResultPointListData(TRunningContactResultPointList[] contactRunningResultPointListArray,
            List<TContactRunningPoint> contactPoints, List<TContactResultPointList> contactResultPointLists)
        {
            if (contactResultPointLists != null && contactResultPointLists.Count > 0)
            {
                for (int i = 0; i < contactResultPointLists.Count; i++)
                {
                    TContactResultPointList contactResultPoints = contactResultPointLists[i];
                    if (contactResultPoints != null)
                    {
                        contactRunningResultPointListArray[i].Instrument = contactResultPoints.Instrument; //可以不赋值，因为本例已经指定Instrument

                        for (int j = 0; j < contactResultPoints.Count; j++)
                        {
                            foreach (var item in contactResultPoints[j])
                            {
                                // Each saved item becomes a result built from contact point i, the
                                // item's switch state and action value, and the contact point's
                                // error info. It is stored under that point's repeat index and
                                // switch state, so a later item with the same state replaces the
                                // earlier one.
                                TRunningContactResultPoint pt = new TRunningContactResultPoint(contactPoints[i], item.Value.SWState, item.Value.ActionValue,
                                    contactPoints[i].ErrorInfo);
                                contactRunningResultPointListArray[i][contactPoints[i].RepeatIndex, item.Value.SWState] = pt;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
