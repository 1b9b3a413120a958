using DRADETO.CloudClient.BusinessObjects;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// The live data DATA:LIVe? sends.
        /// </summary>
        private static readonly LiveDataInfo _liveData = new LiveDataInfo();

        /// <summary>
        /// The device information DATA:DEViceinfo? sends.
        /// </summary>
        private static readonly DeviceInfo _deviceInfo = new DeviceInfo();
    }
}
