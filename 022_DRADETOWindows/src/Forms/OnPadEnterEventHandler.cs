using System;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Raised by a key pad when its Enter key is tapped.
    /// </summary>
    public delegate void OnPadEnterEventHandler(object sender, EventArgs e);
}
