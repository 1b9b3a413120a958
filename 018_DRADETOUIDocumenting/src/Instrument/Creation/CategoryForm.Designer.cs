namespace DRADETO.UI.Documenting.Instrument.Creation
{
    partial class CategoryForm
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.pnlCategory = new DRADETO.Windows.Forms.ucPanel();
            this.liDigitalThermometer = new DRADETO.Windows.Forms.ucListItem();
            this.liThermistor = new DRADETO.Windows.Forms.ucListItem();
            this.liSurfaceThermometer = new DRADETO.Windows.Forms.ucListItem();
            this.liThermometersForTransformerWindings = new DRADETO.Windows.Forms.ucListItem();
            this.liTransmitter = new DRADETO.Windows.Forms.ucListItem();
            this.liFilledSystemThermometer = new DRADETO.Windows.Forms.ucListItem();
            this.liBimetallicThermometer = new DRADETO.Windows.Forms.ucListItem();
            this.liTemperatureController = new DRADETO.Windows.Forms.ucListItem();
            this.liLiquidInGlassThermometer = new DRADETO.Windows.Forms.ucListItem();
            this.liSwitch = new DRADETO.Windows.Forms.ucListItem();
            this.liTC = new DRADETO.Windows.Forms.ucListItem();
            this.liRTD = new DRADETO.Windows.Forms.ucListItem();
            this.pnlCategory.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.NONE;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_Instrument_New1";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "New\r\nSelect Task Category";
            // 
            // pnlCategory
            // 
            this.pnlCategory.AutoScroll = true;
            this.pnlCategory.Controls.Add(this.liDigitalThermometer);
            this.pnlCategory.Controls.Add(this.liThermistor);
            this.pnlCategory.Controls.Add(this.liSurfaceThermometer);
            this.pnlCategory.Controls.Add(this.liThermometersForTransformerWindings);
            this.pnlCategory.Controls.Add(this.liTransmitter);
            this.pnlCategory.Controls.Add(this.liFilledSystemThermometer);
            this.pnlCategory.Controls.Add(this.liBimetallicThermometer);
            this.pnlCategory.Controls.Add(this.liTemperatureController);
            this.pnlCategory.Controls.Add(this.liLiquidInGlassThermometer);
            this.pnlCategory.Controls.Add(this.liSwitch);
            this.pnlCategory.Controls.Add(this.liTC);
            this.pnlCategory.Controls.Add(this.liRTD);
            this.pnlCategory.Location = new System.Drawing.Point(0, 55);
            this.pnlCategory.Name = "pnlCategory";
            this.pnlCategory.Size = new System.Drawing.Size(540, 425);
            // 
            // liDigitalThermometer
            // 
            this.liDigitalThermometer.HeadImageVisible = true;
            this.liDigitalThermometer.HeadText = "Digital Thermometer";
            this.liDigitalThermometer.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_DigitalThermometer";
            this.liDigitalThermometer.Location = new System.Drawing.Point(4, 665);
            this.liDigitalThermometer.Name = "liDigitalThermometer";
            this.liDigitalThermometer.Size = new System.Drawing.Size(530, 60);
            this.liDigitalThermometer.TabIndex = 15;
            this.liDigitalThermometer.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liThermistor
            // 
            this.liThermistor.HeadImageVisible = true;
            this.liThermistor.HeadText = "Thermistor";
            this.liThermistor.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_Thermistor";
            this.liThermistor.Location = new System.Drawing.Point(4, 125);
            this.liThermistor.Name = "liThermistor";
            this.liThermistor.Size = new System.Drawing.Size(530, 60);
            this.liThermistor.TabIndex = 14;
            this.liThermistor.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liSurfaceThermometer
            // 
            this.liSurfaceThermometer.HeadImageVisible = true;
            this.liSurfaceThermometer.HeadText = "Surface Thermometer";
            this.liSurfaceThermometer.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_SurfaceThermometer";
            this.liSurfaceThermometer.Location = new System.Drawing.Point(4, 605);
            this.liSurfaceThermometer.Name = "liSurfaceThermometer";
            this.liSurfaceThermometer.Size = new System.Drawing.Size(530, 60);
            this.liSurfaceThermometer.TabIndex = 13;
            this.liSurfaceThermometer.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liThermometersForTransformerWindings
            // 
            this.liThermometersForTransformerWindings.HeadImageVisible = true;
            this.liThermometersForTransformerWindings.HeadText = "Thermometers For Transformer Windings";
            this.liThermometersForTransformerWindings.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_ThermometersForTransformerWindings";
            this.liThermometersForTransformerWindings.Location = new System.Drawing.Point(4, 545);
            this.liThermometersForTransformerWindings.Name = "liThermometersForTransformerWindings";
            this.liThermometersForTransformerWindings.Size = new System.Drawing.Size(530, 60);
            this.liThermometersForTransformerWindings.TabIndex = 12;
            this.liThermometersForTransformerWindings.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liTransmitter
            // 
            this.liTransmitter.HeadImageVisible = true;
            this.liTransmitter.HeadText = "Transmitter";
            this.liTransmitter.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_Transmitter";
            this.liTransmitter.Location = new System.Drawing.Point(4, 185);
            this.liTransmitter.Name = "liTransmitter";
            this.liTransmitter.Size = new System.Drawing.Size(530, 60);
            this.liTransmitter.TabIndex = 11;
            this.liTransmitter.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liFilledSystemThermometer
            // 
            this.liFilledSystemThermometer.HeadImageVisible = true;
            this.liFilledSystemThermometer.HeadText = "Filled System Thermometer";
            this.liFilledSystemThermometer.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_FilledSystemThermometer";
            this.liFilledSystemThermometer.Location = new System.Drawing.Point(4, 485);
            this.liFilledSystemThermometer.Name = "liFilledSystemThermometer";
            this.liFilledSystemThermometer.Size = new System.Drawing.Size(530, 60);
            this.liFilledSystemThermometer.TabIndex = 10;
            this.liFilledSystemThermometer.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liBimetallicThermometer
            // 
            this.liBimetallicThermometer.HeadImageVisible = true;
            this.liBimetallicThermometer.HeadText = "Bimetallic Thermometer";
            this.liBimetallicThermometer.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_BimetallicThermometer";
            this.liBimetallicThermometer.Location = new System.Drawing.Point(4, 425);
            this.liBimetallicThermometer.Name = "liBimetallicThermometer";
            this.liBimetallicThermometer.Size = new System.Drawing.Size(530, 60);
            this.liBimetallicThermometer.TabIndex = 9;
            this.liBimetallicThermometer.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liTemperatureController
            // 
            this.liTemperatureController.HeadImageVisible = true;
            this.liTemperatureController.HeadText = "Temperature Controller";
            this.liTemperatureController.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_TemperatureController";
            this.liTemperatureController.Location = new System.Drawing.Point(4, 365);
            this.liTemperatureController.Name = "liTemperatureController";
            this.liTemperatureController.Size = new System.Drawing.Size(530, 60);
            this.liTemperatureController.TabIndex = 8;
            this.liTemperatureController.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liLiquidInGlassThermometer
            // 
            this.liLiquidInGlassThermometer.HeadImageVisible = true;
            this.liLiquidInGlassThermometer.HeadText = "Liquid in Glass Thermometer";
            this.liLiquidInGlassThermometer.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_LiquidInGlassThermometer";
            this.liLiquidInGlassThermometer.Location = new System.Drawing.Point(4, 305);
            this.liLiquidInGlassThermometer.Name = "liLiquidInGlassThermometer";
            this.liLiquidInGlassThermometer.Size = new System.Drawing.Size(530, 60);
            this.liLiquidInGlassThermometer.TabIndex = 7;
            this.liLiquidInGlassThermometer.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liSwitch
            // 
            this.liSwitch.HeadImageVisible = true;
            this.liSwitch.HeadText = "Switch";
            this.liSwitch.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_Switch";
            this.liSwitch.Location = new System.Drawing.Point(4, 245);
            this.liSwitch.Name = "liSwitch";
            this.liSwitch.Size = new System.Drawing.Size(530, 60);
            this.liSwitch.TabIndex = 6;
            this.liSwitch.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liTC
            // 
            this.liTC.HeadImageVisible = true;
            this.liTC.HeadText = "TC";
            this.liTC.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_TC";
            this.liTC.Location = new System.Drawing.Point(4, 65);
            this.liTC.Name = "liTC";
            this.liTC.Size = new System.Drawing.Size(530, 60);
            this.liTC.TabIndex = 5;
            this.liTC.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liRTD
            // 
            this.liRTD.HeadImageVisible = true;
            this.liRTD.HeadText = "RTD";
            this.liRTD.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_RTD";
            this.liRTD.Location = new System.Drawing.Point(4, 5);
            this.liRTD.Name = "liRTD";
            this.liRTD.Size = new System.Drawing.Size(530, 60);
            this.liRTD.TabIndex = 4;
            this.liRTD.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // CategoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlCategory);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CategoryForm";
            this.Text = "CategoryForm";
            this.pnlCategory.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucPanel pnlCategory;
        private DRADETO.Windows.Forms.ucListItem liRTD;
        private DRADETO.Windows.Forms.ucListItem liDigitalThermometer;
        private DRADETO.Windows.Forms.ucListItem liThermistor;
        private DRADETO.Windows.Forms.ucListItem liSurfaceThermometer;
        private DRADETO.Windows.Forms.ucListItem liThermometersForTransformerWindings;
        private DRADETO.Windows.Forms.ucListItem liTransmitter;
        private DRADETO.Windows.Forms.ucListItem liFilledSystemThermometer;
        private DRADETO.Windows.Forms.ucListItem liBimetallicThermometer;
        private DRADETO.Windows.Forms.ucListItem liTemperatureController;
        private DRADETO.Windows.Forms.ucListItem liLiquidInGlassThermometer;
        private DRADETO.Windows.Forms.ucListItem liSwitch;
        private DRADETO.Windows.Forms.ucListItem liTC;
    }
}
