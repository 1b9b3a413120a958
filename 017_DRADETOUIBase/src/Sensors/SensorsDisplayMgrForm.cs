/*
 * Shows and edits display settings: the number style used by DoubleNumConverter and, for RTD,
 * SPRT, CVD, thermistor and smart sensors, which of two SensorDisplay values applies.
 * InitializeComponent wires the change handlers, then the constructor loads the current values
 * into the option items. Each handler writes its item's SelectedIndex straight back to
 * Settings.SystemSettings or DoubleNumConverter.DoubleStyle, so changes take effect at once with
 * no save step. SensorDeleteForm reads the same SensorDisplay settings when it draws its rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using LBItem = DRADETO.Windows.Forms.LBItem;
using Settings = DRADETO.Core.Settings;

namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// 显示管理界面
    /// </summary>
    public class SensorsDisplayMgrForm : ucForm
    {
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        #region ctor
        public SensorsDisplayMgrForm()
        {
            InitializeComponent();
            SuspendLayout();
            // The option index is the numeric DoubleStyle value, so option 0 maps to style value 0
            // and option 1 to value 1.
            liDecimalStyle.SelectedIndex = (int)DoubleNumConverter.DoubleStyle;
            // Each sensor item gets exactly two options, labelled with the localized descriptions
            // of SensorDisplay values 0 and 1 in that order. This keeps SelectedIndex equal to the
            // enum value, so the handlers below can cast it directly.
            liRTDDisplay.OptionCount = liSPRTDisplay.OptionCount = liCVDDisplay.OptionCount = liThermistorDisplay.OptionCount = liSmartDisplay.OptionCount = 2;
            liRTDDisplay.OptionsTexts = liSPRTDisplay.OptionsTexts = liCVDDisplay.OptionsTexts = liThermistorDisplay.OptionsTexts = liSmartDisplay.OptionsTexts =
                new string[] { StringsManager.GetString(((Settings.SensorDisplay)0).GetEnumDescription()), StringsManager.GetString(((Settings.SensorDisplay)1).GetEnumDescription()) };

            //Init RTD and SPRT Display settings
            liRTDDisplay.SelectedIndex = (int)Settings.SystemSettings.RTDDisplay;
            liSPRTDisplay.SelectedIndex = (int)Settings.SystemSettings.SPRTDisplay;
            liCVDDisplay.SelectedIndex = (int)Settings.SystemSettings.CVDDisplay;
            liThermistorDisplay.SelectedIndex = (int)Settings.SystemSettings.ThermistroDisplay;
            liSmartDisplay.SelectedIndex = (int)Settings.SystemSettings.SmartDisplay;

            // Each head text is a sensor-type string and the display-settings string joined by one
            // space.
            liRTDDisplay.HeadText = string.Format("{0} {1}", StringsManager.GetString("DRADETO_Sensor_RTD"), StringsManager.GetString("DRADETO_Setup_DisplaySettings"));
            liSPRTDisplay.HeadText = string.Format("{0} {1}", StringsManager.GetString("DRADETO_Sensor_SPRT"), StringsManager.GetString("DRADETO_Setup_DisplaySettings"));
            liCVDDisplay.HeadText = string.Format("{0} {1}", StringsManager.GetString("DRADETO_Sensor_CVD"), StringsManager.GetString("DRADETO_Setup_DisplaySettings"));
            liThermistorDisplay.HeadText = string.Format("{0} {1}", StringsManager.GetString("DRADETO_Sensor_Thermistor"), StringsManager.GetString("DRADETO_Setup_DisplaySettings"));
            liSmartDisplay.HeadText = string.Format("{0} {1}", StringsManager.GetString("DRADETO_Sensor_Smart"), StringsManager.GetString("DRADETO_Setup_DisplaySettings"));
            ResumeLayout(false);
        }
        #endregion

        #region Fileds
        private IContainer components = null;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucListOptionsItem liRTDDisplay;
        private DRADETO.Windows.Forms.ucListOptionsItem liSPRTDisplay;
        private DRADETO.Windows.Forms.ucListOptionsItem liCVDDisplay;
        private DRADETO.Windows.Forms.ucListOptionsItem liThermistorDisplay;
        private DRADETO.Windows.Forms.ucListOptionsItem liSmartDisplay;
        private DRADETO.Windows.Forms.ucListOptionsItem liDecimalStyle;
        #endregion

        #region Overrides

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The null check lets base disposal run even though components is never assigned here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methods

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.liRTDDisplay = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liSPRTDisplay = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liCVDDisplay = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liThermistorDisplay = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liSmartDisplay = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liDecimalStyle = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Up;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liRTDDisplay
            // 
            this.liRTDDisplay.Border = true;
            this.liRTDDisplay.LocalizableHeadTextKeyword = "";
            this.liRTDDisplay.LocalizeableOptionsTextKeywords = null;
            this.liRTDDisplay.Location = new System.Drawing.Point(5, 115);
            this.liRTDDisplay.Name = "liRTDDisplay";
            this.liRTDDisplay.OptionsTexts = null;
            this.liRTDDisplay.Size = new System.Drawing.Size(530, 55);
            this.liRTDDisplay.TabIndex = 3;
            this.liRTDDisplay.Text = "ucListOptionsItem1";
            this.liRTDDisplay.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liRTDDisplay_OnOptionsSelectedChanged);
            // 
            // liSPRTDisplay
            // 
            this.liSPRTDisplay.Border = true;
            this.liSPRTDisplay.LocalizableHeadTextKeyword = "";
            this.liSPRTDisplay.LocalizeableOptionsTextKeywords = null;
            this.liSPRTDisplay.Location = new System.Drawing.Point(5, 170);
            this.liSPRTDisplay.Name = "liSPRTDisplay";
            this.liSPRTDisplay.OptionsTexts = null;
            this.liSPRTDisplay.Size = new System.Drawing.Size(530, 55);
            this.liSPRTDisplay.TabIndex = 4;
            this.liSPRTDisplay.Text = "ucListOptionsItem1";
            this.liSPRTDisplay.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSPRTDisplay_OnOptionsSelectedChanged);
            // 
            // liCVDDisplay
            // 
            this.liCVDDisplay.Border = true;
            this.liCVDDisplay.LocalizableHeadTextKeyword = "";
            this.liCVDDisplay.LocalizeableOptionsTextKeywords = null;
            this.liCVDDisplay.Location = new System.Drawing.Point(5, 225);
            this.liCVDDisplay.Name = "liCVDDisplay";
            this.liCVDDisplay.OptionsTexts = null;
            this.liCVDDisplay.Size = new System.Drawing.Size(530, 55);
            this.liCVDDisplay.TabIndex = 4;
            this.liCVDDisplay.Text = "ucListOptionsItem1";
            this.liCVDDisplay.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liCVDDisplay_OnOptionsSelectedChanged);
            // 
            // liThermistorDisplay
            // 
            this.liThermistorDisplay.Border = true;
            this.liThermistorDisplay.LocalizableHeadTextKeyword = "";
            this.liThermistorDisplay.LocalizeableOptionsTextKeywords = null;
            this.liThermistorDisplay.Location = new System.Drawing.Point(5, 280);
            this.liThermistorDisplay.Name = "liThermistorDisplay";
            this.liThermistorDisplay.OptionsTexts = null;
            this.liThermistorDisplay.Size = new System.Drawing.Size(530, 55);
            this.liThermistorDisplay.TabIndex = 4;
            this.liThermistorDisplay.Text = "ucListOptionsItem1";
            this.liThermistorDisplay.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liThermistorDisplay_OnOptionsSelectedChanged);
            // 
            // liSmartDisplay
            // 
            this.liSmartDisplay.Border = true;
            this.liSmartDisplay.LocalizableHeadTextKeyword = "";
            this.liSmartDisplay.LocalizeableOptionsTextKeywords = null;
            this.liSmartDisplay.Location = new System.Drawing.Point(5, 335);
            this.liSmartDisplay.Name = "liSmartDisplay";
            this.liSmartDisplay.OptionsTexts = null;
            this.liSmartDisplay.Size = new System.Drawing.Size(530, 55);
            this.liSmartDisplay.TabIndex = 4;
            this.liSmartDisplay.Text = "ucListOptionsItem1";
            this.liSmartDisplay.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSmartDisplay_OnOptionsSelectedChanged);
            // 
            // liDecimalStyle
            // 
            this.liDecimalStyle.Border = true;
            this.liDecimalStyle.HeadText = "Digital Display Format";
            this.liDecimalStyle.LocalizableHeadTextKeyword = "DRADETO_Sensor_DecimalStyle";
            this.liDecimalStyle.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_Sensor_DecimalStyle_ScientificNotation",
        "DRADETO_Sensor_DecimalStyle_Decimals"};
            this.liDecimalStyle.Location = new System.Drawing.Point(5, 60);
            this.liDecimalStyle.Name = "liDecimalStyle";
            this.liDecimalStyle.OptionsTexts = new string[] {
        "Scientific",
        "Decimal"};
            this.liDecimalStyle.Size = new System.Drawing.Size(530, 55);
            this.liDecimalStyle.TabIndex = 6;
            this.liDecimalStyle.Text = "ucListOptionsItem1";
            this.liDecimalStyle.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(liDecimalStyle_OnOptionsSelectedChanged);
            // 
            // SensorsDisplayMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liDecimalStyle);
            this.Controls.Add(this.liSmartDisplay);
            this.Controls.Add(this.liThermistorDisplay);
            this.Controls.Add(this.liCVDDisplay);
            this.Controls.Add(this.liSPRTDisplay);
            this.Controls.Add(this.liRTDDisplay);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorsDisplayMgrForm";
            this.Text = "DRADETO_Setup_SensorsDisplayMgrForm";
            this.ResumeLayout(false);

        }

        #endregion
        private void liRTDDisplay_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // The cast relies on the index-equals-value rule set up in the constructor; a third
            // option would need a matching SensorDisplay value.
            Settings.SystemSettings.RTDDisplay = (Settings.SensorDisplay)liRTDDisplay.SelectedIndex;
        }

        private void liSPRTDisplay_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            Settings.SystemSettings.SPRTDisplay = (Settings.SensorDisplay)liSPRTDisplay.SelectedIndex;
        }

        private void liCVDDisplay_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            Settings.SystemSettings.CVDDisplay = (Settings.SensorDisplay)liCVDDisplay.SelectedIndex;
        }

        private void liThermistorDisplay_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // SensorDeleteForm reads this property for both Thermistor and THER2252 rows.
            Settings.SystemSettings.ThermistroDisplay = (Settings.SensorDisplay)liThermistorDisplay.SelectedIndex;
        }

        private void liSmartDisplay_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // In SensorDeleteForm's drawing, SmartDisplay governs read-only SPRT and CVD sensors
            // instead of their own settings.
            Settings.SystemSettings.SmartDisplay = (Settings.SensorDisplay)liSmartDisplay.SelectedIndex;
        }

        private void liDecimalStyle_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // The index passes through byte before the enum cast, so option 1 becomes
            // DoubleDisplayStyle value 1.
            DoubleNumConverter.DoubleStyle = (DoubleDisplayStyle)(byte)liDecimalStyle.SelectedIndex;
        }

        #endregion
    }
}
