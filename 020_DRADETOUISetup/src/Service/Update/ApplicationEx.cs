using System.Windows.Forms;

namespace DRADETO.UI.Setup.Service.Update
{
    /// <summary>
    /// Leaves the program for the operating system (the factory's "Exit to WinCE").
    /// </summary>
    public static class ApplicationEx
    {
        /// <summary>
        /// Closes the program; toSystem asks the device to show the system's own desktop again,
        /// which on this machine is there anyway.
        /// </summary>
        public static void Exit(bool toSystem)
        {
            Application.Exit();
        }
    }
}
