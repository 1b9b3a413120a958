namespace DRADETO.UI.HART.Components
{
    partial class ucHartPV
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblValue = new DRADETO.Windows.Forms.ucNumericLabel();
            this.lblUnit = new DRADETO.Windows.Forms.ucLabel();
            this.btnRange = new DRADETO.Windows.Forms.ucLabel ();
            this.lblTargetValue = new DRADETO.Windows.Forms.ucLabel();
            this.btnControl = new DRADETO.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // lblValue
            // 
            this.lblValue.Font = new System.Drawing.Font("Arial Narrow", 36F, System.Drawing.FontStyle.Bold);
            this.lblValue.Location = new System.Drawing.Point(5, 95);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(200, 55);
            this.lblValue.TabIndex = 5;
            this.lblValue.Text = "0.0000";
            this.lblValue.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment =  DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.lblUnit.Location = new System.Drawing.Point(210, 95);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(55, 40);
            this.lblUnit.TabIndex = 4;
            this.lblUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // btnRange
            // 
            this.btnRange.Alignment =  DRADETO.Windows.Forms.Alignment.TopCenter;
            this.btnRange.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnRange.Location = new System.Drawing.Point(4, 2);
            this.btnRange.Name = "btnRange";
            this.btnRange.Size = new System.Drawing.Size(263, 30);
            this.btnRange.TabIndex = 3;
            this.btnRange.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextAboveImage;
            // 
            // lblTargetValue
            // 
            this.lblTargetValue.Alignment =  DRADETO.Windows.Forms.Alignment.TopCenter;
            this.lblTargetValue.Location = new System.Drawing.Point(5, 40);
            this.lblTargetValue.Name = "lblTargetValue";
            this.lblTargetValue.Size = new System.Drawing.Size(200, 40);
            this.lblTargetValue.TabIndex = 6;
            this.lblTargetValue.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextAboveImage;
            this.lblTargetValue.Visible = false;
            // 
            // btnControl
            // 
            this.btnControl.Location = new System.Drawing.Point(212, 40);
            this.btnControl.Name = "btnControl";
            this.btnControl.Size = new System.Drawing.Size(53, 50);
            this.btnControl.TabIndex = 7;
            this.btnControl.TransParent = false;
            this.btnControl.Visible = false;
            // 
            // ucHartPV
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnControl);
            this.Controls.Add(this.lblTargetValue);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.btnRange);
            this.Name = "ucHartPV";
            this.Size = new System.Drawing.Size(270, 155);
            this.ResumeLayout(false);
                }

        #endregion
        public Windows.Forms.ucNumericLabel lblValue;
        public Windows.Forms.ucLabel lblUnit;
        public Windows.Forms.ucLabel btnRange;
        public Windows.Forms.ucLabel lblTargetValue;
        public Windows.Forms.ucButton btnControl;
    }
}
