using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ChannelChange
{
	partial class RTDAttachSetupForm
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

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liWires = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liRTDSensor1 = new DRADETO.Windows.Forms.ucListItem();
            this.liRTDSensor2 = new DRADETO.Windows.Forms.ucListItem();
            this.btnAttach = new DRADETO.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liWires
            // 
            this.liWires.Border = true;
            this.liWires.HeadText = "Wires";
            this.liWires.LocalizableHeadTextKeyword = "DRADETO_Sensor_Wires";
            this.liWires.LocalizeableOptionsTextKeywords = null;
            this.liWires.Location = new System.Drawing.Point(5, 170);
            this.liWires.Name = "liWires";
            this.liWires.OptionCount = 3;
            this.liWires.OptionsTexts = new string[]
    {
        "2",
        "3",
        "4"};
            this.liWires.Size = new System.Drawing.Size(530, 55);
            this.liWires.TabIndex = 8;
            this.liWires.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.lstWires_OnOptionsSelectedChanged);
            // 
            // liRTDSensor1
            // 
            this.liRTDSensor1.HeadImageVisible = true;
            this.liRTDSensor1.HeadText = "Sensor type";
            this.liRTDSensor1.LocalizableHeadTextKeyword = "DRADETO_Sensor_SensorType";
            this.liRTDSensor1.Location = new System.Drawing.Point(5, 60);
            this.liRTDSensor1.Name = "liRTDSensor1";
            this.liRTDSensor1.Size = new System.Drawing.Size(466, 55);
            this.liRTDSensor1.TabIndex = 7;
            this.liRTDSensor1.Tapped += new System.EventHandler(this.liRTDSensor1_Click);
            // 
            // liRTDSensor2
            // 
            this.liRTDSensor2.HeadImageVisible = true;
            this.liRTDSensor2.HeadText = "Sensor type";
            this.liRTDSensor2.LocalizableHeadTextKeyword = "DRADETO_Sensor_SensorType";
            this.liRTDSensor2.Location = new System.Drawing.Point(5, 115);
            this.liRTDSensor2.Name = "liRTDSensor2";
            this.liRTDSensor2.Size = new System.Drawing.Size(466, 55);
            this.liRTDSensor2.TabIndex = 7;
            this.liRTDSensor2.Tapped += new System.EventHandler(this.liRTDSensor2_Click);
            // 
            // btnAttach
            // 
            this.btnAttach.Location = new System.Drawing.Point(472, 60);
            this.btnAttach.Name = "btnAttach";
            this.btnAttach.Size = new System.Drawing.Size(63, 110);
            this.btnAttach.TabIndex = 10;
            this.btnAttach.TransParent = true;
            this.btnAttach.Tapped += new System.EventHandler(this.btnAttach_Click);
            // 
            // RTDAttachSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnAttach);
            this.Controls.Add(this.liRTDSensor2);
            this.Controls.Add(this.liRTDSensor1);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liWires);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RTDAttachSetupForm";
            this.Text = "RTDAttachSetupForm";
            this.ResumeLayout(false);

        }

		#endregion

        private UI.Components.ucTitleBar titleBar;
        private UI.Components.ucToolBar toolBar;
		public string Title
		{
			get { return titleBar.Title; }
			set { titleBar.Title = value; }
		}
        private DRADETO.Windows.Forms.ucListItem liRTDSensor1;
        private DRADETO.Windows.Forms.ucListItem liRTDSensor2;
        private DRADETO.Windows.Forms.ucListOptionsItem liWires;
        private DRADETO.Module.Electric.Parameters.RTDParams _rConfiguragion1 = null;
        public DRADETO.Module.Electric.Parameters.RTDParams RTDConfiguration1
        {
            get
            {
                return _rConfiguragion1;
            }
            private set
            {
                _rConfiguragion1 = value;
            }
        }
        private DRADETO.Module.Electric.Parameters.RTDParams _rConfiguragion2 = null;
        public DRADETO.Module.Electric.Parameters.RTDParams RTDConfiguration2
        {
            get
            {
                return _rConfiguragion2;
            }
            private set
            {
                _rConfiguragion2 = value;
            }
        }
        private SelreFen.Formulae.Temperature.TemperatureSensor sensor1 = null;
        public SelreFen.Formulae.Temperature.TemperatureSensor Sensor1
        {
            get { return sensor1; }
            private set { sensor1 = value; }
        }
        private SelreFen.Formulae.Temperature.TemperatureSensor sensor2 = null;
        public SelreFen.Formulae.Temperature.TemperatureSensor Sensor2
        {
            get { return sensor2; }
            private set { sensor2 = value; }
        }
        private string sn1 = string.Empty;
        private string sn2 = string.Empty;
        private DRADETO.Windows.Forms.ucButton btnAttach;
        private DRADETO.Module.Electric.Wires wire = DRADETO.Module.Electric.Wires.Two;
    }
}
