namespace DRADETO.UI.Base.Main.ElectricChannels
{
    partial class ChannelSelectForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.btnRTD = new DRADETO.Windows.Forms.ucRadioButton();
            this.btnTC = new DRADETO.Windows.Forms.ucRadioButton();
            this.btnmA = new DRADETO.Windows.Forms.ucRadioButton();
            this.btnV = new DRADETO.Windows.Forms.ucRadioButton();
            this.btnSwitch = new DRADETO.Windows.Forms.ucRadioButton();
            this.btnHART = new DRADETO.Windows.Forms.ucRadioButton();
            this.btnNone = new DRADETO.Windows.Forms.ucRadioButton();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // titleBar
            // 
            this.titleBar.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.titleBar.ForeColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(540, 55);
            this.titleBar.TabIndex = 9;
            this.titleBar.Title = "";
            // 
            // btnRTD
            // 
            this.btnRTD.Image = null;
            this.btnRTD.ImageAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnRTD.LocalizableTextKeyword = "DRADETO_Electricity_Item_RTD";
            this.btnRTD.Location = new System.Drawing.Point(5, 55);
            this.btnRTD.Name = "btnRTD";
            this.btnRTD.Size = new System.Drawing.Size(530, 55);
            this.btnRTD.TabIndex = 10;
            this.btnRTD.TextAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnRTD.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnRTD.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnTC
            // 
            this.btnTC.Image = null;
            this.btnTC.ImageAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnTC.LocalizableTextKeyword = "DRADETO_Electricity_Item_TC";
            this.btnTC.Location = new System.Drawing.Point(5, 110);
            this.btnTC.Name = "btnTC";
            this.btnTC.Size = new System.Drawing.Size(530, 55);
            this.btnTC.TabIndex = 10;
            this.btnTC.TextAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnTC.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnTC.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnmA
            // 
            this.btnmA.Image = null;
            this.btnmA.ImageAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnmA.LocalizableTextKeyword = "DRADETO_Electricity_Item_mA";
            this.btnmA.Location = new System.Drawing.Point(5, 165);
            this.btnmA.Name = "btnmA";
            this.btnmA.Size = new System.Drawing.Size(530, 55);
            this.btnmA.TabIndex = 10;
            this.btnmA.TextAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnmA.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnmA.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnV
            // 
            this.btnV.Image = null;
            this.btnV.ImageAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnV.LocalizableTextKeyword = "DRADETO_Electricity_Item_V";
            this.btnV.Location = new System.Drawing.Point(5, 220);
            this.btnV.Name = "btnV";
            this.btnV.Size = new System.Drawing.Size(530, 55);
            this.btnV.TabIndex = 10;
            this.btnV.TextAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnV.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnSwitch
            // 
            this.btnSwitch.Image = null;
            this.btnSwitch.ImageAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnSwitch.LocalizableTextKeyword = "DRADETO_Electricity_Item_Switch";
            this.btnSwitch.Location = new System.Drawing.Point(5, 275);
            this.btnSwitch.Name = "btnSwitch";
            this.btnSwitch.Size = new System.Drawing.Size(530, 55);
            this.btnSwitch.TabIndex = 10;
            this.btnSwitch.TextAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnSwitch.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnSwitch.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnHART
            // 
            this.btnHART.Image = null;
            this.btnHART.ImageAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnHART.LocalizableTextKeyword = "DRADETO_Electricity_Item_HART";
            this.btnHART.Location = new System.Drawing.Point(5, 330);
            this.btnHART.Name = "btnHART";
            this.btnHART.Size = new System.Drawing.Size(530, 55);
            this.btnHART.TabIndex = 10;
            this.btnHART.TextAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnHART.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnHART.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btnNone
            // 
            this.btnNone.Image = null;
            this.btnNone.ImageAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnNone.LocalizableTextKeyword = "DRADETO_Electricity_Item_None";
            this.btnNone.Location = new System.Drawing.Point(5, 385);
            this.btnNone.Name = "btnNone";
            this.btnNone.Size = new System.Drawing.Size(530, 55);
            this.btnNone.TabIndex = 10;
            this.btnNone.TextAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.btnNone.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.btnNone.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // ChannelSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnNone);
            this.Controls.Add(this.btnHART);
            this.Controls.Add(this.btnSwitch);
            this.Controls.Add(this.btnV);
            this.Controls.Add(this.btnmA);
            this.Controls.Add(this.btnTC);
            this.Controls.Add(this.btnRTD);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ChannelSelectForm";
            this.Text = "ChannelSelectForm";
            this.ResumeLayout(false);
        }

        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucRadioButton btnRTD;
        private DRADETO.Windows.Forms.ucRadioButton btnTC;
        private DRADETO.Windows.Forms.ucRadioButton btnmA;
        private DRADETO.Windows.Forms.ucRadioButton btnV;
        private DRADETO.Windows.Forms.ucRadioButton btnSwitch;
        private DRADETO.Windows.Forms.ucRadioButton btnHART;
        private DRADETO.Windows.Forms.ucRadioButton btnNone;
    }
}
