namespace DRADETO.UI.Base.Main
{
    partial class ucElectricity
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary> 
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary> 
        /// <param name="disposing">true if managed resources should be
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                RegisterEvents(false);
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
            this.lblCHAPV = new DRADETO.Windows.Forms.ucNumericLabel();
            this.lblCHAOptions = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHAUnit = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHBPV = new DRADETO.Windows.Forms.ucNumericLabel();
            this.lblCHBOptions = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHBUnit = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHASV = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHBSV = new DRADETO.Windows.Forms.ucLabel();
            this.btnCHAMenu = new DRADETO.Windows.Forms.ucButton();
            this.lblCHACJC = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHBCJC = new DRADETO.Windows.Forms.ucLabel();
            this.btnCHBMenu = new DRADETO.Windows.Forms.ucButton();
            this.lblCHAMin = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHAMax = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHAAvg = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHBMin = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHBMax = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHBAvg = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHASwitchValue1 = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHASwitchValue2 = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHBSwitchValue1 = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHBSwitchValue2 = new DRADETO.Windows.Forms.ucLabel();
            this.btnItem = new DRADETO.Windows.Forms.ucToolButton();
            this.lblCHAStabled = new DRADETO.Windows.Forms.ucLabel();
            this.lblCHBStabled = new DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // lblCHAPV
            // 
            this.lblCHAPV.Alignment = DRADETO.Windows.Forms.Alignment.CenterMiddle;
            this.lblCHAPV.IsForwardingClickToParent = true;
            this.lblCHAPV.Location = new System.Drawing.Point(170, 37);
            this.lblCHAPV.Name = "lblCHAPV";
            this.lblCHAPV.Size = new System.Drawing.Size(280, 45);
            this.lblCHAPV.TabIndex = 1;
            this.lblCHAPV.Text = "0.0000";
            this.lblCHAPV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblCHAOptions
            // 
            this.lblCHAOptions.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHAOptions.IsEllipsis = true;
            this.lblCHAOptions.IsForwardingClickToParent = true;
            this.lblCHAOptions.Location = new System.Drawing.Point(110, 2);
            this.lblCHAOptions.Name = "lblCHAOptions";
            this.lblCHAOptions.Size = new System.Drawing.Size(200, 30);
            this.lblCHAOptions.TabIndex = 2;
            this.lblCHAOptions.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblCHAOptions.Wrapped = false;
            // 
            // lblCHAUnit
            // 
            this.lblCHAUnit.Alignment = DRADETO.Windows.Forms.Alignment.RightMiddle;
            this.lblCHAUnit.Location = new System.Drawing.Point(455, 37);
            this.lblCHAUnit.Name = "lblCHAUnit";
            this.lblCHAUnit.Size = new System.Drawing.Size(55, 30);
            this.lblCHAUnit.TabIndex = 2;
            this.lblCHAUnit.Text = "°C";
            this.lblCHAUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblCHBPV
            // 
            this.lblCHBPV.Alignment = DRADETO.Windows.Forms.Alignment.CenterMiddle;
            this.lblCHBPV.IsForwardingClickToParent = true;
            this.lblCHBPV.Location = new System.Drawing.Point(171, 152);
            this.lblCHBPV.Name = "lblCHBPV";
            this.lblCHBPV.Size = new System.Drawing.Size(280, 45);
            this.lblCHBPV.TabIndex = 1;
            this.lblCHBPV.Text = "0.0000";
            this.lblCHBPV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblCHBOptions
            // 
            this.lblCHBOptions.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHBOptions.IsEllipsis = true;
            this.lblCHBOptions.IsForwardingClickToParent = true;
            this.lblCHBOptions.Location = new System.Drawing.Point(110, 114);
            this.lblCHBOptions.Name = "lblCHBOptions";
            this.lblCHBOptions.Size = new System.Drawing.Size(200, 30);
            this.lblCHBOptions.TabIndex = 2;
            this.lblCHBOptions.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblCHBUnit
            // 
            this.lblCHBUnit.Alignment = DRADETO.Windows.Forms.Alignment.RightMiddle;
            this.lblCHBUnit.Location = new System.Drawing.Point(455, 152);
            this.lblCHBUnit.Name = "lblCHBUnit";
            this.lblCHBUnit.Size = new System.Drawing.Size(55, 30);
            this.lblCHBUnit.TabIndex = 2;
            this.lblCHBUnit.Text = "°C";
            this.lblCHBUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblCHASV
            // 
            this.lblCHASV.Alignment = DRADETO.Windows.Forms.Alignment.CenterMiddle;
            this.lblCHASV.IsForwardingClickToParent = true;
            this.lblCHASV.Location = new System.Drawing.Point(440, 2);
            this.lblCHASV.Name = "lblCHASV";
            this.lblCHASV.Size = new System.Drawing.Size(120, 30);
            this.lblCHASV.TabIndex = 2;
            this.lblCHASV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblCHBSV
            // 
            this.lblCHBSV.Alignment = DRADETO.Windows.Forms.Alignment.CenterMiddle;
            this.lblCHBSV.IsForwardingClickToParent = true;
            this.lblCHBSV.Location = new System.Drawing.Point(441, 114);
            this.lblCHBSV.Name = "lblCHBSV";
            this.lblCHBSV.Size = new System.Drawing.Size(120, 30);
            this.lblCHBSV.TabIndex = 2;
            this.lblCHBSV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // btnCHAMenu
            // 
            this.btnCHAMenu.Location = new System.Drawing.Point(575, 2);
            this.btnCHAMenu.Name = "btnCHAMenu";
            this.btnCHAMenu.Size = new System.Drawing.Size(55, 55);
            this.btnCHAMenu.TabIndex = 3;
            this.btnCHAMenu.TransParent = true;
            this.btnCHAMenu.Tapped += new System.EventHandler(this.btnMenu_Click);
            // 
            // lblCHACJC
            // 
            this.lblCHACJC.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHACJC.IsForwardingClickToParent = true;
            this.lblCHACJC.Location = new System.Drawing.Point(310, 2);
            this.lblCHACJC.Name = "lblCHACJC";
            this.lblCHACJC.Size = new System.Drawing.Size(140, 25);
            this.lblCHACJC.TabIndex = 2;
            this.lblCHACJC.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblCHBCJC
            // 
            this.lblCHBCJC.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHBCJC.IsForwardingClickToParent = true;
            this.lblCHBCJC.Location = new System.Drawing.Point(310, 114);
            this.lblCHBCJC.Name = "lblCHBCJC";
            this.lblCHBCJC.Size = new System.Drawing.Size(140, 25);
            this.lblCHBCJC.TabIndex = 2;
            this.lblCHBCJC.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // btnCHBMenu
            // 
            this.btnCHBMenu.Location = new System.Drawing.Point(576, 114);
            this.btnCHBMenu.Name = "btnCHBMenu";
            this.btnCHBMenu.Size = new System.Drawing.Size(55, 55);
            this.btnCHBMenu.TabIndex = 3;
            this.btnCHBMenu.TransParent = true;
            this.btnCHBMenu.Tapped += new System.EventHandler(this.btnMenu_Click);
            // 
            // lblCHAMin
            // 
            this.lblCHAMin.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHAMin.IsForwardingClickToParent = true;
            this.lblCHAMin.Location = new System.Drawing.Point(105, 35);
            this.lblCHAMin.Name = "lblCHAMin";
            this.lblCHAMin.Size = new System.Drawing.Size(115, 20);
            this.lblCHAMin.TabIndex = 4;
            this.lblCHAMin.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            this.lblCHAMin.Visible = false;
            // 
            // lblCHAMax
            // 
            this.lblCHAMax.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHAMax.IsForwardingClickToParent = true;
            this.lblCHAMax.Location = new System.Drawing.Point(105, 55);
            this.lblCHAMax.Name = "lblCHAMax";
            this.lblCHAMax.Size = new System.Drawing.Size(115, 20);
            this.lblCHAMax.TabIndex = 4;
            this.lblCHAMax.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            this.lblCHAMax.Visible = false;
            // 
            // lblCHAAvg
            // 
            this.lblCHAAvg.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHAAvg.IsForwardingClickToParent = true;
            this.lblCHAAvg.Location = new System.Drawing.Point(105, 75);
            this.lblCHAAvg.Name = "lblCHAAvg";
            this.lblCHAAvg.Size = new System.Drawing.Size(115, 20);
            this.lblCHAAvg.TabIndex = 4;
            this.lblCHAAvg.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            this.lblCHAAvg.Visible = false;
            // 
            // lblCHBMin
            // 
            this.lblCHBMin.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHBMin.IsForwardingClickToParent = true;
            this.lblCHBMin.Location = new System.Drawing.Point(105, 145);
            this.lblCHBMin.Name = "lblCHBMin";
            this.lblCHBMin.Size = new System.Drawing.Size(115, 20);
            this.lblCHBMin.TabIndex = 4;
            this.lblCHBMin.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            this.lblCHBMin.Visible = false;
            // 
            // lblCHBMax
            // 
            this.lblCHBMax.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHBMax.IsForwardingClickToParent = true;
            this.lblCHBMax.Location = new System.Drawing.Point(105, 165);
            this.lblCHBMax.Name = "lblCHBMax";
            this.lblCHBMax.Size = new System.Drawing.Size(115, 20);
            this.lblCHBMax.TabIndex = 4;
            this.lblCHBMax.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            this.lblCHBMax.Visible = false;
            // 
            // lblCHBAvg
            // 
            this.lblCHBAvg.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHBAvg.IsForwardingClickToParent = true;
            this.lblCHBAvg.Location = new System.Drawing.Point(105, 185);
            this.lblCHBAvg.Name = "lblCHBAvg";
            this.lblCHBAvg.Size = new System.Drawing.Size(115, 20);
            this.lblCHBAvg.TabIndex = 4;
            this.lblCHBAvg.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            this.lblCHBAvg.Visible = false;
            // 
            // lblCHASwitchValue1
            // 
            this.lblCHASwitchValue1.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHASwitchValue1.IsForwardingClickToParent = true;
            this.lblCHASwitchValue1.Location = new System.Drawing.Point(505, 29);
            this.lblCHASwitchValue1.Name = "lblCHASwitchValue1";
            this.lblCHASwitchValue1.Size = new System.Drawing.Size(130, 28);
            this.lblCHASwitchValue1.TabIndex = 5;
            this.lblCHASwitchValue1.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblCHASwitchValue1.Visible = false;
            // 
            // lblCHASwitchValue2
            // 
            this.lblCHASwitchValue2.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHASwitchValue2.IsForwardingClickToParent = true;
            this.lblCHASwitchValue2.Location = new System.Drawing.Point(505, 60);
            this.lblCHASwitchValue2.Name = "lblCHASwitchValue2";
            this.lblCHASwitchValue2.Size = new System.Drawing.Size(130, 28);
            this.lblCHASwitchValue2.TabIndex = 5;
            this.lblCHASwitchValue2.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblCHASwitchValue2.Visible = false;
            // 
            // lblCHBSwitchValue1
            // 
            this.lblCHBSwitchValue1.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHBSwitchValue1.IsForwardingClickToParent = true;
            this.lblCHBSwitchValue1.Location = new System.Drawing.Point(506, 141);
            this.lblCHBSwitchValue1.Name = "lblCHBSwitchValue1";
            this.lblCHBSwitchValue1.Size = new System.Drawing.Size(130, 28);
            this.lblCHBSwitchValue1.TabIndex = 5;
            this.lblCHBSwitchValue1.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblCHBSwitchValue1.Visible = false;
            // 
            // lblCHBSwitchValue2
            // 
            this.lblCHBSwitchValue2.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;
            this.lblCHBSwitchValue2.IsForwardingClickToParent = true;
            this.lblCHBSwitchValue2.Location = new System.Drawing.Point(506, 169);
            this.lblCHBSwitchValue2.Name = "lblCHBSwitchValue2";
            this.lblCHBSwitchValue2.Size = new System.Drawing.Size(130, 28);
            this.lblCHBSwitchValue2.TabIndex = 5;
            this.lblCHBSwitchValue2.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblCHBSwitchValue2.Visible = false;
            // 
            // btnItem
            // 
            this.btnItem.IsRightBorder = true;
            this.btnItem.Location = new System.Drawing.Point(0, 2);
            this.btnItem.Name = "btnItem";
            this.btnItem.Size = new System.Drawing.Size(100, 226);
            this.btnItem.TabIndex = 6;
            this.btnItem.TransParent = true;
            this.btnItem.Tapped += new System.EventHandler(this.btnItem_Click);
            // 
            // lblCHAStabled
            // 
            this.lblCHAStabled.Location = new System.Drawing.Point(457, 67);
            this.lblCHAStabled.Name = "lblCHAStabled";
            this.lblCHAStabled.Size = new System.Drawing.Size(22, 18);
            this.lblCHAStabled.TabIndex = 12;
            this.lblCHAStabled.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblCHBStabled
            // 
            this.lblCHBStabled.Location = new System.Drawing.Point(457, 182);
            this.lblCHBStabled.Name = "lblCHBStabled";
            this.lblCHBStabled.Size = new System.Drawing.Size(22, 18);
            this.lblCHBStabled.TabIndex = 12;
            this.lblCHBStabled.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // ucElectricity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnItem);
            this.Controls.Add(this.lblCHBSwitchValue2);
            this.Controls.Add(this.lblCHBSwitchValue1);
            this.Controls.Add(this.lblCHASwitchValue2);
            this.Controls.Add(this.lblCHASwitchValue1);
            this.Controls.Add(this.lblCHBAvg);
            this.Controls.Add(this.lblCHBMax);
            this.Controls.Add(this.lblCHAAvg);
            this.Controls.Add(this.lblCHBMin);
            this.Controls.Add(this.lblCHAMax);
            this.Controls.Add(this.lblCHAMin);
            this.Controls.Add(this.btnCHBMenu);
            this.Controls.Add(this.btnCHAMenu);
            this.Controls.Add(this.lblCHBUnit);
            this.Controls.Add(this.lblCHBOptions);
            this.Controls.Add(this.lblCHAUnit);
            this.Controls.Add(this.lblCHBPV);
            this.Controls.Add(this.lblCHBCJC);
            this.Controls.Add(this.lblCHBSV);
            this.Controls.Add(this.lblCHACJC);
            this.Controls.Add(this.lblCHASV);
            this.Controls.Add(this.lblCHAOptions);
            this.Controls.Add(this.lblCHAPV);
            this.Controls.Add(this.lblCHBStabled);
            this.Controls.Add(this.lblCHAStabled);
            this.Name = "ucElectricity";
            this.Size = new System.Drawing.Size(640, 230);
            this.ResumeLayout(false);
        }

        #endregion
        internal DRADETO.Windows.Forms.ucNumericLabel lblCHAPV;
        internal DRADETO.Windows.Forms.ucLabel lblCHAOptions;
        internal DRADETO.Windows.Forms.ucLabel lblCHAUnit;
        internal DRADETO.Windows.Forms.ucNumericLabel lblCHBPV;
        internal DRADETO.Windows.Forms.ucLabel lblCHBOptions;
        internal DRADETO.Windows.Forms.ucLabel lblCHBUnit;
        internal DRADETO.Windows.Forms.ucLabel lblCHASV;
        internal DRADETO.Windows.Forms.ucLabel lblCHBSV;
        internal DRADETO.Windows.Forms.ucButton btnCHAMenu;
        internal DRADETO.Windows.Forms.ucLabel lblCHACJC;
        internal DRADETO.Windows.Forms.ucLabel lblCHBCJC;
        internal DRADETO.Windows.Forms.ucButton btnCHBMenu;
        internal DRADETO.Windows.Forms.ucLabel lblCHAMin;
        internal DRADETO.Windows.Forms.ucLabel lblCHAMax;
        internal DRADETO.Windows.Forms.ucLabel lblCHAAvg;
        internal DRADETO.Windows.Forms.ucLabel lblCHBMin;
        internal DRADETO.Windows.Forms.ucLabel lblCHBMax;
        internal DRADETO.Windows.Forms.ucLabel lblCHBAvg;
        internal DRADETO.Windows.Forms.ucLabel lblCHASwitchValue1;
        internal DRADETO.Windows.Forms.ucLabel lblCHASwitchValue2;
        internal DRADETO.Windows.Forms.ucLabel lblCHBSwitchValue1;
        internal DRADETO.Windows.Forms.ucLabel lblCHBSwitchValue2;
        internal DRADETO.Windows.Forms.ucToolButton btnItem;
        internal DRADETO.Windows.Forms.ucLabel lblCHAStabled;
        internal DRADETO.Windows.Forms.ucLabel lblCHBStabled;
    }
}
