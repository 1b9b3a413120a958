/*
 * Shows a voltage channel's range row on the parent and writes the chosen range straight into the
 * VoltageParams it was given. The option index and the VoltageType value are used interchangeably.
 * Dispose removes the row from the parent before freeing it.
 */
using System;
using System.Windows.Forms;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ElectricChannels
{
    /// <summary>
    /// The voltage section of the channel settings: the range, 12 V or 30 V.
    /// </summary>
    class VoltageParamSettingComponent : ParamSettingComponent
    {
        ucListOptionsItem liRange = null;
        VoltageParams voltageParams;

        public override ElectricChannelParams CHParams
        {
            // Edits go straight into the VoltageParams object passed in.
            get { return voltageParams; }
        }

        public VoltageParamSettingComponent(Control parent, int left, int top, VoltageParams chParams)
            : base(parent, left, top)
        {
            voltageParams = chParams;

            this.liRange = new ucListOptionsItem()
            {
                LocalizableHeadTextKeyword = "DRADETO_Range",
                Location = new System.Drawing.Point(this.Left, this.Top),
                Name = "liRange",
                Size = new System.Drawing.Size(530, 55),
                OptionsTexts = new string[] { "12V", "30V" },
                OptionCount = 2,
            };
            // The option index follows the VoltageType order: 12 V, then 30 V.
            this.liRange.SelectedIndex = (int)voltageParams.Type;
            // Attached after SelectedIndex is set, so showing the stored range does not fire a
            // write.
            this.liRange.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liRange_OnOptionsSelectedChanged);
            this.liRange.Parent = Parent;
        }

        void liRange_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Index 0 becomes the first VoltageType value and 1 the second, matching the 12V and
            // 30V texts.
            voltageParams.Type = (VoltageType)liRange.SelectedIndex;
        }

        public override void Dispose()
        {
            if (this.liRange != null)
            {
                // Clearing Parent first takes the row off the settings form before it is disposed.
                this.liRange.Parent = null;
                this.liRange.Dispose();
                this.liRange = null;
            }
            base.Dispose();
        }
    }
}
