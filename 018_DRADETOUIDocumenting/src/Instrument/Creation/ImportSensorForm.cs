/*
 * Lists the stored temperature sensors in paged list boxes so the user can pick one, then hands
 * the pick back through Sensor and SN with an OK dialog result. The constructor first fills the
 * per-kind lists with RefreshSensors. It then builds either an RTD page plus a CVD page, or a
 * single thermistor page. Each list box is wired to its own paging callback, the shared draw
 * routine and the shared click handler. The sensorsType dictionary maps every listed object to the
 * head text drawn beside it, and the draw routine reads it for each item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.Core.Module;
using SelreFen.SensorLib;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    public class ImportSensorForm : ucForm
    {
        /// <summary>
        /// Set only by the click handler, so it stays null until an item is clicked and is meant to
        /// be read after an OK result.
        /// </summary>
        public SelreFen.Formulae.Temperature.TemperatureSensor Sensor
        {
            get { return _sensor; }
            private set { _sensor = value; }
        }
        private TemperatureSensor _sensor = null;

        /// <summary>
        /// Holds the serial number of a picked stored sensor, or the Name of a picked user RTD; it
        /// stays empty until a click.
        /// </summary>
        public string SN
        {
            get { return _sn; }
            private set { _sn = value; }
        }
        private string _sn = string.Empty;

        /// <summary>
        /// Builds a fresh list on each read, with the stored RTD sensors first and then the user
        /// RTDs. Indexes below sensorRTDs.Count address stored sensors and later ones address user
        /// RTDs.
        /// </summary>
        List<object> totaleRTDs
        {
            get
            {
                List<object> totales = new List<object>();
                totales.AddRange(sensorRTDs.ConvertAll(x => (object)x));
                totales.AddRange(industryRs.ConvertAll(x => (object)x));

                return totales;
            }
        }

        private bool isThermistor = false;
        private ucListBox lbRTD = new ucListBox();
        private ucListBox lbCVD = new ucListBox();
        private ucListBox lbThermistor = new ucListBox();

        /// <summary>
        /// Maps each listed object to its head text, keyed by reference. An empty string marks a
        /// user RTD and makes the draw routine use the standard head and industry colour.
        /// Dictionary.Add throws if the same object is added twice.
        /// </summary>
        private Dictionary<object, string> sensorsType = new Dictionary<object, string>();
        private List<TemperatureSensorInfo> sensorRTDs = new List<TemperatureSensorInfo>();
        private List<TemperatureSensorInfo> sensorCVDs = new List<TemperatureSensorInfo>();
        private List<TemperatureSensorInfo> sensorThermistors = new List<TemperatureSensorInfo>();
        private List<RTD> industryRs = new List<RTD>();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// isThermistor picks which tab layout is built: true gives one thermistor page, and false
        /// gives an RTD page plus a created CVD page.
        /// </summary>
        public ImportSensorForm(bool isThermistor)
        {
            this.InitializeComponent();
            this.SuspendLayout();
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.CloseButton;

            this.isThermistor = isThermistor;

            // This must run before the list boxes are configured, because TotalItemCount is read
            // from the list counts filled here.
            RefreshSensors(true);

            if (!isThermistor)
            {
                RTDPage.TitleText = "RTD";
                lbRTD.Location = new Point(5, 0);
                lbRTD.Size = new Size(530, 425);
                lbRTD.AutoScroll = true;
                lbRTD.Parent = RTDPage;

                lbRTD.TotalItemCount = sensorRTDs.Count;
                lbRTD.GetData = this.PageListRTD_GetPageData;
                lbRTD.DrawItem = this.PageList_OnDrawItem;
                lbRTD.OnItemClicked = this.PageList_OnItemClicked;
                lbRTD.Visible = true;
                lbRTD.GetTailImage = GetTailImage;
                lbRTD.Name = "lbPRT";

                // The CVD tab is built in code, so it exists only in the non-thermistor layout.
                ucTabPage CVDTabPage = new ucTabPage();
                CVDTabPage.Size = new Size(538, 425);
                CVDTabPage.Location = new Point(1, 55);
                CVDTabPage.TitleText = "CVD";
                CVDTabPage.Parent = this.tabControl;

                lbCVD.Location = new Point(5, 0);
                lbCVD.Size = new Size(530, 425);
                lbCVD.AutoScroll = true;
                lbCVD.Parent = CVDTabPage;

                lbCVD.TotalItemCount = sensorCVDs.Count;
                lbCVD.GetData = this.PageListCVD_GetPageData;
                lbCVD.DrawItem = this.PageList_OnDrawItem;
                lbCVD.OnItemClicked = this.PageList_OnItemClicked;
                lbCVD.Visible = true;
                lbCVD.GetTailImage = GetTailImage;
                lbCVD.Name = "lbCVD";
            }
            else
            {
                // The designer's RTDPage is reused for thermistors with a localized title, so the
                // tab control holds a single page in this layout.
                RTDPage.TitleText = StringsManager.GetString("DRADETO_Task_Instrument_Thermistor");
                lbThermistor.Location = new Point(5, 5);
                lbThermistor.Size = new Size(530, 425);
                lbThermistor.AutoScroll = true;
                lbThermistor.Parent = RTDPage;

                lbThermistor.TotalItemCount = sensorThermistors.Count;
                lbThermistor.GetData = this.PageListThermistor_GetPageData;
                lbThermistor.DrawItem = this.PageList_OnDrawItem;
                lbThermistor.OnItemClicked = this.PageList_OnItemClicked;
                lbThermistor.Visible = true;
                lbThermistor.GetTailImage = GetTailImage;
                lbThermistor.Name = "lbThermistor";
            }

            this.tabControl.SelectedIndex = 0;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clears and reloads the per-kind lists and the head dictionary from the sensor table,
        /// then appends the user RTDs that pass the convertibility test.
        /// </summary>
        private void RefreshSensors(bool IsTemperatureConvertible)
        {
            sensorCVDs.Clear();
            sensorRTDs.Clear();
            sensorThermistors.Clear();
            sensorsType.Clear();

            //Sensor type is RTD or CVD.
            SearchCondition con = new SearchCondition();
            con.SearchAll = false;
            con.IsReadOnlyEnable = true;
            con.IsReadOnly = false;

            List<TemperatureSensorInfo> curSensorInfos = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensorInfo(con);
            // Walks backwards and inserts at index 0, so each list keeps the table's order. For
            // three RTD infos A, B and C, C is inserted first, then B before it, then A, giving A,
            // B, C.
            for (int i = curSensorInfos.Count - 1; i >= 0; i--)
            {
                TemperatureSensorInfo s = curSensorInfos[i];

                if (s.Type == SensorType.RTDCVD)
                {
                    RTDCVDSensor sensor = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(s.Id) as RTDCVDSensor;
                    sensorCVDs.Insert(0, sensor);
                    // Read-only CVD entries get the smart head; the others get the plain CVD head.
                    sensorsType.Add(sensor, s.IsReadOnly ? SensorInfosMgr.SmartCVDHead : SensorInfosMgr.CVDHead);
                }
                else if (s.Type == SensorType.RTD)
                {
                    RTDSensor sensor = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(s.Id) as RTDSensor;
                    sensorRTDs.Insert(0, sensor);
                    sensorsType.Add(sensor, SensorInfosMgr.RTDHead);
                }
                else if (s.Type == SensorType.NTC ||
                         s.Type == SensorType.NTC_TH_MT_Probe ||
                         s.Type == SensorType.NTC_TH_ProbeHead ||
                         s.Type == SensorType.NTC_SH2)
                {
                    // The full sensor is loaded and kept as TemperatureSensorInfo, but only the
                    // plain NTC and NTC_SH2 kinds are added to the thermistor list.
                    TemperatureSensorInfo sensorInfo = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(s.Id);

                    if (sensorInfo.Type == SensorType.NTC)
                    {
                        NTCSensor sensor = sensorInfo as NTCSensor;
                        sensorThermistors.Insert(0, sensorInfo);
                        sensorsType.Add(sensorInfo, SensorInfosMgr.NTCHead);
                    }
                    else if (s.Type == SensorType.NTC_SH2)
                    {
                        NTC_SH2Sensor sensor = sensorInfo as NTC_SH2Sensor;
                        sensorThermistors.Insert(0, sensorInfo);
                        sensorsType.Add(sensorInfo, SensorInfosMgr.NTCHead);
                    }
                }
            }

            //Sensor type is RTD user create.
            foreach (RTD rtd in RTD.UserRTDs)
            {
                // A user RTD is listed only when the caller passes false and the RTD itself is not
                // temperature convertible. Its head is stored as empty so the draw routine treats
                // it as a standard RTD.
                if (!IsTemperatureConvertible && !rtd.IsTemperatureConvertible)
                {
                    sensorsType.Add(rtd, String.Empty);
                    industryRs.Add(rtd);
                }
            }
        }

        /// <summary>
        /// Returns one page of the RTD tab, clamping the count so the page never runs past n. For n
        /// = 25, index 20 and count 10, i = 5 and items 20 to 24 are returned.
        /// </summary>
        private List<object> PageListRTD_GetPageData(int index, int count)
        {
            int n = sensorRTDs.Count;
            int i = (index + count > n) ? n - index : count;
            List<object> l = totaleRTDs.GetRange(index, i).ConvertAll<object>(delegate(object x) { return x; });
            return l;
        }

        /// <summary>
        /// Draws the head from the item rectangle's left edge and the description in a second
        /// column starting at x = 200. Stored sensors use the library's display string and user
        /// RTDs use their Name.
        /// </summary>
        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            TemperatureSensorInfo sensor = lbItem.BindingContext as TemperatureSensorInfo;
            int startX = lbItem.Rect.Left;
            int startY = lbItem.Rect.Top;
            startX = 200;
            string text = string.Empty;
            if (sensor != null)
            {
                text = SensorInfosMgr.GetSensorInfoShowStr(sensor);
            }
            else
            {
                text = (lbItem.BindingContext as RTD).Name;
            }

            Brush textBrush = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);
            // Every listed object was added to sensorsType in RefreshSensors, so the lookup finds
            // its head. An empty head switches to the standard RTD head in the industry colour.
            string head = sensorsType[lbItem.BindingContext];
            if (string.IsNullOrEmpty(head))
            {
                head = SensorInfosMgr.StandardRTDHead;
                textBrush = new SolidBrush(SensorInfosMgr.HeadTextIndustyColor);
            }

            g.DrawString(head, lbItem.TextFont, textBrush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            g.DrawString(text, lbItem.TextFont, lbItem.TextBrush, new Rectangle(startX, startY, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);
        }

        /// <summary>
        /// Supplies no tail image for any item.
        /// </summary>
        private static Image GetTailImage(LBItem item)
        {
            return null;
        }

        /// <summary>
        /// Shared by all list boxes. A stored sensor is turned into a full sensor object and its SN
        /// is kept, while a user RTD is returned as it is, with its Name as SN.
        /// </summary>
        private void PageList_OnItemClicked(LBItem lbItem)
        {
            TemperatureSensorInfo sensorInfo = lbItem.BindingContext as TemperatureSensorInfo;
            if (sensorInfo != null)
            {
                this.Sensor = SensorInfosMgr.GetSensor(sensorInfo);
                this.SN = sensorInfo.SN;
            }
            else
            {
                RTD rtd = lbItem.BindingContext as RTD;
                this.Sensor = rtd;
                if (this.Sensor != null)
                    this.SN = rtd.Name;
                else
                    this.SN = string.Empty;
            }
            // Setting DialogResult reports OK to the code that showed the form, which can then
            // read Sensor and SN.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Uses the same clamped paging as the RTD tab, over the CVD list only.
        /// </summary>
        private List<object> PageListCVD_GetPageData(int index, int count)
        {
            int n = sensorCVDs.Count;
            int i = (index + count > n) ? n - index : count;
            List<object> l = sensorCVDs.GetRange(index, i).ConvertAll<object>(delegate(TemperatureSensorInfo x) { return (object)x; });
            return l;
        }

        /// <summary>
        /// Uses the same clamped paging, over the thermistor list.
        /// </summary>
        private List<object> PageListThermistor_GetPageData(int index, int count)
        {
            int n = sensorThermistors.Count;
            int i = (index + count > n) ? n - index : count;
            List<object> l = sensorThermistors.GetRange(index, i).ConvertAll<object>(delegate(TemperatureSensorInfo x) { return (object)x; });
            return l;
        }


        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            this.tabControl = new DRADETO.Windows.Forms.ucTabControl();
            this.RTDPage = new DRADETO.Windows.Forms.ucTabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(this.RTDPage);
            this.tabControl.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(540, 480);
            // 
            // RTDPage
            // 
            this.RTDPage.AutoScroll = true;
            this.RTDPage.LocalizableTitleKeyword = "";
            this.RTDPage.Location = new System.Drawing.Point(0, 55);
            this.RTDPage.Name = "RTDPage";
            this.RTDPage.Size = new System.Drawing.Size(540, 425);
            this.RTDPage.TitleText = "";
            // 
            // ImportSensorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ImportSensorForm";
            this.Text = "ImportSensorForm";
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucTabControl tabControl;
        private DRADETO.Windows.Forms.ucTabPage RTDPage;
    }
}
