/*
 * Shows a modal list of sensors and returns the one the user taps. The constructor builds a paged
 * ucListBox in code and gives it callbacks. GetData pages through sourceSensors. DrawItem paints
 * each entry's type label from sensorsType and then its description. OnItemClicked records the
 * tapped entry and closes the form with OK, after which the caller reads CurrentSensorInfo. The
 * sensorsType dictionary is keyed by the sensor objects themselves, so each drawn item needs a
 * matching entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System.Drawing;
using SelreFen.SensorLib;
using System.ComponentModel;
using SelreFen.Formulae;

namespace DRADETO.UI.Base.Sensors
{
    public class SensorsSelectForm : ucForm
    {    
        private ucListBox lbCurrentSensors = new ucListBox();
        private TemperatureSensorInfo currentSensorInfo = null;
        private List<TemperatureSensorInfo> sourceSensors = new List<TemperatureSensorInfo>();
        Dictionary<object, string> sensorsType = new Dictionary<object, string>();

         public SensorsSelectForm(List<TemperatureSensorInfo> sensors, Dictionary<object, string> sensorTypes)
        {
            InitializeComponent();
            // Both collections are kept as the caller's references, not copied.
            sourceSensors = sensors;
            sensorsType = sensorTypes;
            //init Items list
            this.lbCurrentSensors.Location = new Point(5, 60);
            this.lbCurrentSensors.Size = new Size(530, 420);
            this.lbCurrentSensors.AutoScroll = true;
            // Setting Parent places the list box on the form, since it is not added in
            // InitializeComponent.
            this.lbCurrentSensors.Parent = this;



            // The list box is told the total count up front and then fetches pages through
            // GetData.
            this.lbCurrentSensors.TotalItemCount = sourceSensors.Count;
            this.lbCurrentSensors.GetData = PageList_GetPageData;
            this.lbCurrentSensors.DrawItem = PageList_OnDrawItem;
            this.lbCurrentSensors.OnItemClicked = PageList_OnItemClicked;
            this.lbCurrentSensors.Visible = true;
            this.lbCurrentSensors.GetTailImage = GetTailImage;
            this.lbCurrentSensors.Name = "lbCurrentSensors";
        }
        List<object> PageList_GetPageData(int index, int count)
        {
            int Total = sourceSensors.Count;
            // This shortens the last page. Example: with 25 sensors, index 20 and count 10,
            // getCount is 25 - 20 = 5, so GetRange(20, 5) is returned. index must not exceed the
            // total, or GetRange throws.
            int getCount = (index + count) > Total ? (Total - index) : count;
            List<TemperatureSensorInfo> pagedata1 = sourceSensors.GetRange(index, getCount);
            // The entries are converted to object to fit the list box's page type.
            List<object> pagedata = pagedata1.ConvertAll<object>(x => x);
            return pagedata;
        }
        void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            // Items are either TemperatureSensorInfo or TemperatureSensor, and this cast selects
            // the first branch.
            TemperatureSensorInfo tsInfo = lbItem.BindingContext as TemperatureSensorInfo;
            int leftX = lbItem.Rect.Left;
            int topY = lbItem.Rect.Top;
            String strBindContext = string.Empty;
            // The description column always starts at x = 200, whatever the item's left edge.
            leftX = 200;
            if (null != tsInfo)
            {
                Brush textBrush = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);
                // The type label is drawn across the whole item rect from its left edge. It is
                // looked up with the item itself as key, and a missing key throws
                // KeyNotFoundException.
                g.DrawString(sensorsType[tsInfo], lbItem.TextFont, textBrush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
                strBindContext = SensorInfosMgr.GetSensorInfoShowStr(tsInfo);
            }
            else
            {
                // Entries that are not TemperatureSensorInfo take their description from the
                // sensor's Name and draw the label in the HeadTextIndustyColor brush.
                SelreFen.Formulae.Temperature.TemperatureSensor thSensor = lbItem.BindingContext as SelreFen.Formulae.Temperature.TemperatureSensor;
                strBindContext = thSensor.Name;
                Brush textBrush = new SolidBrush(SensorInfosMgr.HeadTextIndustyColor);
                g.DrawString(sensorsType[thSensor], lbItem.TextFont, textBrush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            }
            // The description is drawn with the item's own brush in the column starting at leftX.
            g.DrawString(strBindContext, lbItem.TextFont, lbItem.TextBrush, new Rectangle(leftX, topY, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);
            
        }

        static Image GetTailImage(LBItem item)
        {
            return null;
        }

        void PageList_OnItemClicked(LBItem item)
        {
            // For a TemperatureSensor entry this `as` cast yields null, so CurrentSensorInfo is
            // then null even though the result is OK.
            this.currentSensorInfo = item.BindingContext as TemperatureSensorInfo;
            // Setting DialogResult closes the modal form.
            DialogResult = DialogResult.OK;
        }

        #region components#
        System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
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
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // SensorsSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorsSelectForm";
            this.Text = "DRADETO_Setup_SensorsSelectForm";
            this.ResumeLayout(false);

        }
        #endregion

        private UI.Components.ucTitleBar titleBar;
        private UI.Components.ucToolBar toolBar;

        /// <summary>
        /// This is null until an item is clicked, and also when a TemperatureSensor entry was
        /// clicked.
        /// </summary>
        public TemperatureSensorInfo CurrentSensorInfo
        {
            get { return currentSensorInfo; }
        }

        public String Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
    }
}
