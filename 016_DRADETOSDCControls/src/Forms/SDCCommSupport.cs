/*
 * Holds the six communication callbacks that ISDCCommunicationSupport requires. They cover sending
 * a command, deciding on retries, and reporting communication error codes, device error replies,
 * missing host responses and abnormal device status. Each one is a plain read-write delegate
 * property over a private field, with no checks or logic, and nothing in this class invokes them.
 * Every callback is null until a caller assigns it, so code that reads a property must allow for
 * null.
 */
using System.Windows.Forms;
using SDCModule.SDCSupportModule;

namespace DRADETO.SDCControls.Forms
{
    public class SDCCommSupport : ISDCCommunicationSupport 
    {
        /// <summary>
        /// Backing field; each assignment through the property replaces the previous handler rather
        /// than combining with it.
        /// </summary>
        private SendCommandSyncEventHandler m_SendCommandSyncEvent;
        /// <summary>
        /// 命令發送委派事件 e.g. "dm.SendCommandString"
        /// </summary>
        public SendCommandSyncEventHandler SendCommandSyncEvent
        {
            get { return m_SendCommandSyncEvent; }
            set { m_SendCommandSyncEvent = value; }
        }

        /// <summary>
        /// Like the other fields, starts null and holds only the last handler assigned.
        /// </summary>
        private HandleCommRetrySyncEventHandler m_HandleCommRetrySyncEvent;
        /// <summary>
        /// 是否retry不回應的命令
        /// </summary>
        public HandleCommRetrySyncEventHandler HandleCommRetrySyncEvent
        {
            get { return m_HandleCommRetrySyncEvent; }
            set { m_HandleCommRetrySyncEvent = value; }
        }

        private NotifyCommErrorResponseCodeSyncEventHandler m_NotifyCommErrorResponseCodeSyncEvent;
        /// <summary>
        /// 通訊錯誤e.g 1024.NG -> call WRS.SendCommandString(1024.RS)
        /// </summary>
        public NotifyCommErrorResponseCodeSyncEventHandler NotifyCommErrorResponseCodeSyncEvent
        {
            get { return m_NotifyCommErrorResponseCodeSyncEvent; }
            set { m_NotifyCommErrorResponseCodeSyncEvent = value; }
        }

        private NotifyErrorResponseCodeSyncEventHandler m_NotifyErrorResponseCodeSyncEvent;
        /// <summary>
        /// SDC Reply Error e.g E1005A294
        /// </summary>
        public NotifyErrorResponseCodeSyncEventHandler NotifyErrorResponseCodeSyncEvent
        {
            get { return m_NotifyErrorResponseCodeSyncEvent; }
            set { m_NotifyErrorResponseCodeSyncEvent = value; }
        }

        private NotifyHostNoResponseSyncEventHandler m_NotifyHostNoResponseSyncEvent;
        /// <summary>
        /// 通訊錯誤 HostNoReponse
        /// </summary>
        public NotifyHostNoResponseSyncEventHandler NotifyHostNoResponseSyncEvent
        {
            get { return m_NotifyHostNoResponseSyncEvent; }
            set { m_NotifyHostNoResponseSyncEvent = value; }
        }

        private NotifyUIAbnormalDeviceStatusSyncEventHandler m_NotifyUIAbnormalDeviceStatusSyncEvent;
        /// <summary>
        /// 設備異常
        /// </summary>
        public NotifyUIAbnormalDeviceStatusSyncEventHandler NotifyUIAbnormalDeviceStatusSyncEvent
        {
            get { return m_NotifyUIAbnormalDeviceStatusSyncEvent; }
            set { m_NotifyUIAbnormalDeviceStatusSyncEvent = value; }
        }
    }
}
