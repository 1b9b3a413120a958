/*
 * Shows one radio button for each channel passed in, stacked in the channel panel, and records the
 * tapped button's channel as the selection while setting the dialog result to OK. Callers read
 * SelectedChannel after the dialog returns; it stays null when no button was tapped.
 */
using DRADETO.Core.Module;
using DRADETO.Windows.Forms;
namespace DRADETO.UI.HART
{
	/// <summary>
	/// Channel Selection Form.
	/// </summary>
	public partial class ChannelSelectionForm : ucForm
	{
		private DRADETO.Core.Module.IChannel _SelectedChannel = null;

		/// <summary>
		/// Initializes a new instance of the ChannelSelectionForm class.
		/// </summary>
		/// <param name="channels">Channel collection.</param>
		public ChannelSelectionForm(params DRADETO.Core.Module.IChannel[] channels)
			: base()
		{
			InitializeComponent();

			this.SuspendLayout();

			int i_y = 5;
			int i_Count = 0 ;
			foreach (DRADETO.Core.Module.IChannel channel in channels )
			{
				ucRadioButton btn = new ucRadioButton();
				// Buttons are 55 pixels high and stacked without gaps from y=5; i_Count is
				// post-incremented, so the third channel (count 2) lands at y=115.
				btn.Location = new System.Drawing.Point(5, i_y + 55 * i_Count++);
				btn.Size = new System.Drawing.Size(530, 55);
				btn.Tapped += new System.EventHandler(btnItem_Click);
				btn.Image        = channel.Image ;
				btn.Text         = channel.RangeText ;
				btn.Tag          = channel ;
				btn.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
				btn.Parent = this.pnlChannels;
			}

			this.ResumeLayout();
		}


		public DRADETO.Core.Module.IChannel SelectedChannel
		{
			get
			{
				return this._SelectedChannel;
			}
		}

		private void btnItem_Click(object sender, System.EventArgs e)
		{
			if (sender is ucRadioButton)
			{
				// Tag holds the channel set in the constructor; the `as` cast yields null for any
				// other Tag.
				this._SelectedChannel = ((ucRadioButton)sender).Tag as DRADETO.Core.Module.IChannel ;
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}
	}
}
