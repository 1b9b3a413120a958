/*
 * Keeps a switchable set of simulated board faults, keyed by diagnosis code. Each call to Start
 * passes every switched-on code below 200 to SelfTestManager.SetMainboardLiveData, which
 * overwrites the matching live reading with an out-of-range value. Entity creates the single
 * instance lazily. SelfTestManager's timer callback calls Start after each refresh of the
 * readings, so a fault that is switched off is gone by the next tick.
 */
using System.Collections.Generic;

namespace DRADETO.Diagnosis
{
    /// <summary>
    /// 异常模拟测试
    /// </summary>
    public class ExceptionSimluateTest
    {
        /// <summary>
        /// 异常字典
        /// </summary>
        private Dictionary<ushort, bool> exceptionDir = new Dictionary<ushort, bool>();

        /// <summary>
        /// 单例子
        /// </summary>
        private static ExceptionSimluateTest _entity = null;
        /// <summary>
        /// 异常模拟测试单例属性
        /// </summary>
        public static ExceptionSimluateTest Entity
        {
            get
            {
                if (_entity == null)
                {
                    lock (new object())
                    {
                        if (_entity == null)
                            _entity = new ExceptionSimluateTest();
                    }
                }
                return _entity;
            }
        }

        /// <summary>
        /// 构造子
        /// </summary>
        private ExceptionSimluateTest()
        {
            #region 初始化异常字典

            // Only the codes added here can be switched, and all of them start off.
            exceptionDir.Add(101, false);  //配电板 24V输入
            exceptionDir.Add(103, false);  //配电板   12V输入
            exceptionDir.Add(104, false);  //配电板     5V输入
            exceptionDir.Add(105, false);  //配电板   3.3V输入
            exceptionDir.Add(106, false);  //控制板     2.5V输出
            exceptionDir.Add(107, false);  //控制板       1V输出
            exceptionDir.Add(108, false);  //调温机温度为0℃
            exceptionDir.Add(109, false);  //调温机温度没有变化
            #endregion
        }

        /// <summary>
        /// 设置异常项状态
        /// </summary>
        public bool SetExceptiomItemEnable(ushort itemIndex, bool itemActive)
        {
            // An unknown code such as 102 is refused with false and is not added.
            if (!exceptionDir.ContainsKey(itemIndex))
                return false;
            exceptionDir[itemIndex] = itemActive;
            return true;
        }

        /// <summary>
        /// 开始模拟异常
        /// </summary>
        public void Start()
        {
            foreach (KeyValuePair<ushort, bool> keyValuePair in exceptionDir)
            {
                if (keyValuePair.Value)
                {
                    // SetMainboardLiveData acts only on 101, 103, 104 and 105, so the other codes
                    // listed here reach it and leave the readings unchanged.
                    if (keyValuePair.Key < 200)
                        SelfTestManager.SetMainboardLiveData(keyValuePair.Key);
                }
            }
        }
    }
}
