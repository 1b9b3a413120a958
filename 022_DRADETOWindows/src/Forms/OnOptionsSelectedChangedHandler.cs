using System;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Raised by a list options item when the user selects another option.
    /// </summary>
    public delegate void OnOptionsSelectedChangedHandler(object sender, EventArgs e);
}
