/*
 * Keeps one shared table of simulated electricity-meter fault codes 301 to 313, all switched off
 * when the table is built. Callers reach it through the lazily created Entity instance and can
 * switch a known code on or off. Start then sends each code that is switched on to the Electricity
 * instance as live data, so only codes enabled before Start take effect.
 */
using SDCModule;
using System.Collections.Generic;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// 电量计异常仿真类
    /// </summary>
    public class ElectricityExceptionSimulate
    {
        static ElectricityExceptionSimulate _entity = null;
        static readonly object _entityLock = new object();
        public static ElectricityExceptionSimulate Entity
        {
            get {
                // The outer check skips the lock once the instance exists; the inner check stops
                // two threads that both passed the outer check from each creating an instance.
                if (_entity == null)
                {
                    lock (_entityLock)
                    {
                        if (_entity == null)
                            _entity = new ElectricityExceptionSimulate();
                    }
                }
                return _entity;
            }
        }

        private ElectricityExceptionSimulate() 
        {
            // These keys are the only codes SetExceptiomItemEnable will accept, and each starts
            // disabled.
            exceptionDir.Add(301, false);
            exceptionDir.Add(302, false);
            exceptionDir.Add(303, false);
            exceptionDir.Add(304, false);
            exceptionDir.Add(305, false);

            exceptionDir.Add(306, false);
            exceptionDir.Add(307, false);
            exceptionDir.Add(308, false);
            exceptionDir.Add(309, false);
            exceptionDir.Add(310, false);

            exceptionDir.Add(311, false);
            exceptionDir.Add(312, false);
            exceptionDir.Add(313, false);
        }

        /// <summary>
        /// 异常没设置
        /// </summary>
        Dictionary<ushort, bool> exceptionDir = new Dictionary<ushort, bool>();

        /// <summary>
        /// 设置运行时是否对该子项进行异常仿真
        /// </summary>
        /// <param name="itemIndex"></param>
        /// <param name="itemActive"></param>
        /// <returns></returns>
        public bool SetExceptiomItemEnable(ushort itemIndex, bool itemActive)
        {
            // An unknown code such as 314 returns false and is not added, so the table keeps
            // exactly the 13 keys set in the constructor.
            if (!exceptionDir.ContainsKey(itemIndex))
            {
                return false;
            }

            exceptionDir[itemIndex] = itemActive;
            return true;
        }
       
        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            foreach (var item in exceptionDir)
            {
                if (item.Value)
                { //开启了运行时的异常仿真
                    // Every registered key is above 300, so with this table only the enabled flag
                    // decides whether a code is sent.
                    if (item.Key > 300)
                    {
                        Electricity.Entity.SetElectricityLiveData(item.Key);
                    }
                }
            }
        }
    }
}
