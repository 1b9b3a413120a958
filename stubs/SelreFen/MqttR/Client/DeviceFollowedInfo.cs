// Replacement of the maker's framework SelreFen.MqttR.Client: a user following this device on
// the cloud service, as the cloud client's device relation lists it.

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// A user related to the device.
    /// </summary>
    public class DeviceFollowedInfo
    {
        /// <summary>User name (may be empty).</summary>
        public string UserName { get; set; }

        /// <summary>E-mail address.</summary>
        public string Email { get; set; }

        /// <summary>True when the user follows the device.</summary>
        public bool Follow { get; set; }
    }
}
