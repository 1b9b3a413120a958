using System.Windows.Forms;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Raised by a key pad for a tapped key: the text the key types ("\b" for back space, "\u007f"
    /// for clear) and the key.
    /// </summary>
    public delegate void OnKeyboardClickEventHander(string value, Keys key);
}
