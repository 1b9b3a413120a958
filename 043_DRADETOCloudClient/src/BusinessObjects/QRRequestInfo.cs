namespace DRADETO.CloudClient.BusinessObjects
{
    /// <summary>
    /// A request to bind the device, made by a user who scanned its QR code.
    /// </summary>
    public class QRRequestInfo
    {
        public string RequestID { get; set; }

        public string UserAccount { get; set; }

        public string OrganizationName { get; set; }

        /// <summary>Seconds the request waits for an answer.</summary>
        public int TimeLimit { get; set; }
    }
}
