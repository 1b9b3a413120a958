using System.Threading;

using Laird.BLE;
using DRADETO.CloudClient.BusinessObjects;
using DRADETO.CloudClient.LinkToServer;
using SelreFen.Application.Core;
using SelreFen.MqttR.Client.Serialization;

namespace DRADETO.BTLE
{
    /// <summary>
    /// The Bluetooth low energy module (Laird): its start-up and versions, its bonded phones, and
    /// the periodic live-data upload.
    /// </summary>
    public class BLE
    {
        private static readonly BLE entity = new BLE();

        private readonly object sync = new object();
        private Timer uploadTimer;
        private volatile bool isInitialize;

        /// <summary>
        /// Starts the module in the background.
        /// </summary>
        private BLE()
        {
            ThreadPool.QueueUserWorkItem(delegate { isInitialize = BleModule.Initialize(); });
        }

        /// <summary>
        /// The one BLE module.
        /// </summary>
        public static BLE Entity
        {
            get { return entity; }
        }

        /// <summary>
        /// True once the module has started.
        /// </summary>
        public bool IsInitialize
        {
            get { return isInitialize; }
        }

        public string FwVersion
        {
            get { return BleModule.FirmwareVersion; }
        }

        public string HwVersion
        {
            get { return BleModule.HardwareVersion; }
        }

        /// <summary>
        /// Forgets the phones bonded with the module (factory restore, any role).
        /// </summary>
        public void ClearRegistryInfo(Roles role)
        {
            BleModule.ClearBondings();
        }

        /// <summary>
        /// Starts (upload true) or stops the live-data upload every interval milliseconds; false
        /// when the module has not started.
        /// </summary>
        public bool DataLiveUpLoadStatusChanged(bool upload, int interval)
        {
            if (!isInitialize)
                return false;
            lock (sync)
            {
                if (uploadTimer != null)
                {
                    uploadTimer.Dispose();
                    uploadTimer = null;
                }
                if (upload)
                    uploadTimer = new Timer(delegate { UploadLiveData(); }, null, 0, interval);
            }
            return true;
        }

        private static void UploadLiveData()
        {
            LiveDataInfo data = new LiveDataInfo();
            data.InitialData();
            ClientWrapper.UploadLiveData(new ProtobufSerializer().Serialize(data));
        }
    }
}
