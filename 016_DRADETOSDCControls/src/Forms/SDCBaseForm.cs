using DRADETO.Windows.Forms;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// Base of the HART communicator's screens: a full-screen form of the instrument.
    /// </summary>
    public class SDCBaseForm : ucForm
    {
    }
}
