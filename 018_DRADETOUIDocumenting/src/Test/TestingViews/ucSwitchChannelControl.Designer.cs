using System.Drawing;
using System.Windows.Forms;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    partial class ucSwitchChannelControl
    {
        protected ucLabel lblSwStatus;
        protected ucLabel lblDUT;
        internal ucLabel lblSwitchValue2;
        internal ucLabel lblSwitchValue1;
        protected ucLabel lblChOptions;

        private void InitializeComponent()
        {
            this.lblChOptions = new ucLabel();
            this.lblSwStatus = new ucLabel();
            this.lblDUT = new ucLabel();
            this.lblSwitchValue2 = new ucLabel();
            this.lblSwitchValue1 = new ucLabel();
            this.SuspendLayout();
            // 
            // lblChOptions
            // 
            this.lblChOptions.Alignment = Alignment.MiddleLeft;
            this.lblChOptions.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lblChOptions.Location = new Point(1, 1);
            this.lblChOptions.Name = "lblChOptions";
            this.lblChOptions.Size = new Size(160, 30);
            this.lblChOptions.TabIndex = 1;
            this.lblChOptions.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            // 
            // lblSwStatus
            // 
            this.lblSwStatus.Alignment = Alignment.MiddleRight;
            this.lblSwStatus.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lblSwStatus.Location = new Point(134, 64);
            this.lblSwStatus.Name = "lblSwStatus";
            this.lblSwStatus.Size = new Size(248, 60);
            this.lblSwStatus.TabIndex = 4;
            this.lblSwStatus.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            // 
            // lblDUT
            // 
            this.lblDUT.Alignment = Alignment.MiddleRight;
            this.lblDUT.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lblDUT.Location = new Point(375, 1);
            this.lblDUT.Name = "lblDUT";
            this.lblDUT.Size = new Size(160, 30);
            this.lblDUT.TabIndex = 3;
            this.lblDUT.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblSwitchValue2
            // 
            this.lblSwitchValue2.Alignment = Alignment.BottomLeft;
            this.lblSwitchValue2.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lblSwitchValue2.IsForwardingClickToParent = true;
            this.lblSwitchValue2.Location = new Point(397, 70);
            this.lblSwitchValue2.Name = "lblSwitchValue2";
            this.lblSwitchValue2.Size = new Size(130, 28);
            this.lblSwitchValue2.TabIndex = 7;
            this.lblSwitchValue2.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            // 
            // lblSwitchValue1
            // 
            this.lblSwitchValue1.Alignment = Alignment.BottomLeft;
            this.lblSwitchValue1.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lblSwitchValue1.IsForwardingClickToParent = true;
            this.lblSwitchValue1.Location = new Point(397, 40);
            this.lblSwitchValue1.Name = "lblSwitchValue1";
            this.lblSwitchValue1.Size = new Size(130, 28);
            this.lblSwitchValue1.TabIndex = 6;
            this.lblSwitchValue1.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            // 
            // ucSwitchChannelControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.lblSwStatus);
            this.Controls.Add(this.lblDUT);
            this.Controls.Add(this.lblChOptions);
            this.Controls.Add(this.lblSwitchValue2);
            this.Controls.Add(this.lblSwitchValue1);
            this.Name = "ucSwitchChannelControl";
            this.Size = new Size(538, 150);
            this.ResumeLayout(false);
        }
    }
}
