#pragma warning disable 1591

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    partial class ucManualInputIndicationChannelControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Create all objects and setup the initial state of the widget. 
        /// </summary> 
        private void InitializeComponent()
        {
            this.lblChOptions = new DRADETO.Windows.Forms.ucLabel();
            this.lblUnit = new DRADETO.Windows.Forms.ucLabel();
            this.lblDUT = new DRADETO.Windows.Forms.ucLabel();
            this.textPV = new DRADETO.Windows.Forms.ucTextBox();

            this.SuspendLayout();
            // 
            // lblChOptions
            // 
            this.lblChOptions.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblChOptions.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblChOptions.Location = new System.Drawing.Point(1, 1);
            this.lblChOptions.Name = "lblChOptions";
            this.lblChOptions.Size = new System.Drawing.Size(160, 30);
            this.lblChOptions.TabIndex = 1;
            this.lblChOptions.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblUnit 
            // 
            this.lblUnit.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblUnit.Location = new System.Drawing.Point(335, 44);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(60, 30);
            this.lblUnit.TabIndex = 2;
            this.lblUnit.Text = "Unit";
            this.lblUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextOnly;

            // 
            // lblDUT
            // 
            this.lblDUT.Alignment = DRADETO.Windows.Forms.Alignment.BottomLeft;
            this.lblDUT.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblDUT.Location = new System.Drawing.Point(375, 1);
            this.lblDUT.Name = "lblDUT";
            this.lblDUT.Size = new System.Drawing.Size(160, 30);
            this.lblDUT.TabIndex = 1;
            this.lblDUT.Text = "Range";
            this.lblDUT.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextOnly;

            // 
            // textPV
            // 
            this.textPV.InputIndex = -1;
            this.textPV.Location = new System.Drawing.Point(110, 50);
            this.textPV.MaxLength = 20;
            this.textPV.Name = "textPV";
            this.textPV.Size = new System.Drawing.Size(220, 60);
            this.textPV.TabIndex = 3;
            //
            // ucManualInputIndicationChannelControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.textPV);
            this.Controls.Add(this.lblDUT);
            this.Controls.Add(this.lblChOptions);
            this.Controls.Add(this.lblUnit);
            this.Name = "ucManualInputIndicationChannelControl";
            this.Size = new System.Drawing.Size(538, 150);
            this.ResumeLayout(false);
        }
        #region Private Variables
        protected DRADETO.Windows.Forms.ucLabel lblUnit;
        protected DRADETO.Windows.Forms.ucLabel lblDUT;
        public DRADETO.Windows.Forms.ucTextBox textPV;
        protected DRADETO.Windows.Forms.ucLabel lblChOptions;
        #endregion

        #endregion

        public new System.Drawing.Size Size
        {
            get { return base.Size; }
            set
            {
                if (base.Size == value)
                    return;

                base.Size = value;

                if (base.Size.Height <= 150)
                {
                    this.textPV.Top = 50;
                    this.lblUnit.Top = 45;
                }
                else
                {
                    this.textPV.Top = 75;
                    this.lblUnit.Top = 70;
                }
            }
        }

        public override string DUTName
        {
            get { return this.lblDUT.Text; }
            set { this.lblDUT.Text = value; }
        }
    }
}
