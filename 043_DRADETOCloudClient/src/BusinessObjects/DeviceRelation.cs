using SelreFen.MqttR.Client;

namespace DRADETO.CloudClient.BusinessObjects
{
    /// <summary>
    /// Who the device is bound to on the cloud service: the organization and its users.
    /// </summary>
    public class DeviceRelation
    {
        public string OrganizationName { get; set; }

        public DeviceFollowedInfo[] FollowInfo { get; set; }
    }
}
