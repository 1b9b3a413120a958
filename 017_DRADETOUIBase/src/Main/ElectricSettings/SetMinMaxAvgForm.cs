/*
 * Lets the user choose a sample count for averaging, shown as the tail text of a list item.
 * Tapping the item opens a NumericBox that accepts whole numbers from 1 to 100. OK writes the
 * result back through SampleCount, while cancel leaves it unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Core;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using SelreFen.Application.Core;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Module.Electric;

namespace DRADETO.UI.Base.Main.ElectricSettings
{
    public partial class SetMinMaxAvgForm : ucForm
    {
        #region

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public int SampleCount
        {
            get { return sampleCount; }
            set
            {
                sampleCount = value;
                // Assigning SampleCount before the form is shown also fills the displayed count,
                // because the setter updates the list item text.
                liCountItem.TailText = value.ToString();
            }
        }

        #endregion

        #region Fields

        private int sampleCount = 0;

        #endregion

        public SetMinMaxAvgForm()
        {
            InitializeComponent();
            liAvgHead.BackColor = ThemesManager.Theme.ListDarkBackClr;
            liAvgHead.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
        }

        #region Event
        private void liCountItem_Click(object sender, EventArgs e)
        {
            // The using block disposes the input box once its dialog returns, whether or not OK
            // was pressed.
            using (NumericBox inputBox = new NumericBox())
            {
                inputBox.Value = SampleCount;

                inputBox.Decimals = 0;
                inputBox.Style = TextStyle.Integer;
                inputBox.HighLimit = 100;
                inputBox.LowLimit = 1;
                inputBox.Title = liCountItem.HeadText;
                // The hint is built from the limits set just above, giving "(1~100)".
                inputBox.Message
                     = string.Format("({0}~{1})", inputBox.LowLimit, inputBox.HighLimit);

                if (inputBox.ShowDialog() == DialogResult.OK)
                {
                    this.SampleCount = (int)inputBox.Value;
                    liCountItem.TailText = inputBox.ValueText;
                }
            }
        }
        #endregion
    }
}
