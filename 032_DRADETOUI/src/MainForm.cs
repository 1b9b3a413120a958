using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.UI
{
    /// <summary>The program's main window: it hosts the controller view over the UUT view.</summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "DRADETO";
            ClientSize = new Size(800, 480);
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
