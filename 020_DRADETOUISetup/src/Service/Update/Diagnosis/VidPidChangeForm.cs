using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;

namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    /// <summary>
    /// Picks the USB vendor ID the instrument shows to a PC: Microsoft's (045E, 1118) or the
    /// instrument's own (2E19, 11801), as the service tools list names them. The product ID is
    /// kept.
    /// </summary>
    public class VidPidChangeForm : RadioListForm
    {
        private static readonly ushort[] Vids = new ushort[] { 1118, 11801 };

        public VidPidChangeForm(ushort vid)
            : base(StringsManager.GetString("DRADETO_Service_SystemVidPid"), new string[] { "Microsoft (045E)", "DRADETO (2E19)" },
                  System.Array.IndexOf(Vids, vid))
        {
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK && SelectedIndex >= 0 && SelectedIndex < Vids.Length)
            {
                ushort vid, pid;
                USBFn.GetVIDPID(out vid, out pid);
                USBFn.SetVIDPID(Vids[SelectedIndex], pid);
            }
            base.OnFormClosed(e);
        }
    }
}
