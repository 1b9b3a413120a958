using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ElectricChannels
{
	partial class TCSensorSelectForm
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
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 0;
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // TCSensorSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TCSensorSelectForm";
            this.Text = "TCSensorSelectForm";
            this.ResumeLayout(false);

        }

		#endregion

        private UI.Components.ucToolBar toolBar;
        private UI.Components.ucTitleBar titleBar;

        private SelreFen.Formulae.Temperature.TemperatureSensor _sensor = null;
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        public SelreFen.Formulae.Temperature.TemperatureSensor Sensor
        {
            get
            {
                return _sensor;
            }
            private set
            {
                _sensor = value;
            }
        }


        System.Collections.Generic.List<object> sensors = new System.Collections.Generic.List<object>();
        DRADETO.Windows.Forms.ucGridView grid = new DRADETO.Windows.Forms.ucGridView();
	}
}
