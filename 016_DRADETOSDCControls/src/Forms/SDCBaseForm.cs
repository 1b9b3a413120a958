using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.Windows.Forms;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// Base of the HART communicator's screens: a full-screen form of the instrument.
    /// </summary>
    public class SDCBaseForm : ucForm
    {
        /// <summary>
        /// The device the communicator is connected to, or null.
        /// </summary>
        public static HartCommonDevice Device { get; set; }

        /// <summary>
        /// The two status bytes (communication status or response code, field device status) of
        /// the connected device's reply to a read of its identity (command 0); null when it does
        /// not answer.
        /// </summary>
        protected static byte[] ReadStatus()
        {
            HartCommonDevice device = Device;
            if (device == null)
                return null;
            try
            {
                HartFrame reply;
                device.Hart.SendCommand(device.IdentifierInfo.LongAddress, 0, null, out reply);
                return reply != null && reply.Status != null && reply.Status.Length >= 2 ? reply.Status : null;
            }
            catch (HartException)
            {
                return null;
            }
        }
    }
}
