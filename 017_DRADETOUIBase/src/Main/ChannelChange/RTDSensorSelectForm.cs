/*
 * Lets the user pick one temperature sensor from paged lists on four tabs and hands it back
 * through Sensor and SN. Either constructor calls RefreshSensors first, which fills the per-type
 * lists and the sensorsType map; only then are the list boxes sized from those lists and given the
 * page, draw and click callbacks. Each list box asks for rows with a GetPageData callback and
 * paints them with PageList_OnDrawItem, which reads the head label from sensorsType. A click
 * stores the choice and sets DialogResult to OK. The edit button opens the sensor manager for the
 * current tab, then reloads the lists and that tab's count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Windows.Forms;
using DRADETO.UI.Components;

using Formulae = SelreFen.Formulae;
using SensorLib = SelreFen.SensorLib;
using Temperature = SelreFen.Formulae.Temperature;
using RTDS = SelreFen.Formulae.Temperature.RTDS;
using Sensors = SelreFen.SensorLib.Sensors;
using Enums = SelreFen.SensorLib.Enums;
using DataAccess = SelreFen.SensorLib.DataAccess;

using DRADETO.Core.Module;
using DRADETO.Resources;
namespace DRADETO.UI.Base.Main.ChannelChange
{
    public partial class RTDSensorSelectForm : ucForm
    {
        /// <summary>
        /// Shows all four tabs. The parameter limits the user RTDs added to the RTD tab to those
        /// that are temperature-convertible.
        /// </summary>
        public RTDSensorSelectForm(bool isOnlyTemperatureConvertible)
        {
            InitializeComponent();
            this.SuspendLayout();

            toolBar.TitleButtons = TitleButtons.None;
            toolBar.BottomButton.Visible = false;
            btnEdit.Image = ImagesManager.Edit;

            // Kept in a field so that btnEdit_Click can reload with the same filter.
            IsTemperatureConvertible = isOnlyTemperatureConvertible;

            // Must run before the TotalItemCount assignments below, because they read the counts
            // of the lists it fills.
            RefreshSensors(isOnlyTemperatureConvertible);

            #region init PageListStandardRTD
            //控件数据展现
            lbRTD.Location = new Point(5, 0);
            lbRTD.Size = new Size(530, (425));
            lbRTD.AutoScroll = true;
            lbRTD.Parent = tpRTDs;
            // The RTD tab counts table RTD sensors plus the user RTDs that passed the filter, as
            // built by totaleRTDs.
            lbRTD.TotalItemCount = totaleRTDs.Count;
            lbRTD.GetData = this.PageListRTD_GetPageData;
            lbRTD.DrawItem = this.PageList_OnDrawItem;
            lbRTD.OnItemClicked = this.PageList_OnItemClicked;
            lbRTD.Visible = true;
            lbRTD.GetTailImage = GetTailImage;
            lbRTD.Name = "lbPRT";

            #region init  PageListSPRTsensor
            //控件数据展现
            lbSPRT.Location = new Point(5, 0);
            lbSPRT.Size = new Size(530, (425));
            lbSPRT.AutoScroll = true;
            lbSPRT.Parent = tpSPRTs;
            lbSPRT.TotalItemCount = sensorSPRTs.Count;
            lbSPRT.GetData = this.PageListSPRT_GetPageData;
            lbSPRT.DrawItem = this.PageList_OnDrawItem;
            lbSPRT.OnItemClicked = this.PageList_OnItemClicked;
            lbSPRT.Visible = true;
            lbSPRT.GetTailImage = GetTailImage;
            lbSPRT.Name = "lbSPRT";
            #endregion

            #region init  PageListCVDsensor
            //控件数据展现
            lbCVD.Location = new Point(5, 0);
            lbCVD.Size = new Size(530, (425));
            lbCVD.AutoScroll = true;
            lbCVD.Parent = tpCVDs;
            lbCVD.TotalItemCount = sensorCVDs.Count;
            lbCVD.GetData = this.PageListCVD_GetPageData;
            lbCVD.DrawItem = this.PageList_OnDrawItem;
            lbCVD.OnItemClicked = this.PageList_OnItemClicked;
            lbCVD.Visible = true;
            lbCVD.GetTailImage = GetTailImage;
            lbCVD.Name = "lbCVD";
            #endregion

            #region init  PageListThermistorsensor
            //控件数据展现
            lbThermistor.Location = new Point(5, 0);
            lbThermistor.Size = new Size(530, (425));
            lbThermistor.AutoScroll = true;
            lbThermistor.Parent = tpThermistor;
            lbThermistor.TotalItemCount = sensorThermistors.Count;
            lbThermistor.GetData = this.PageListThermistor_GetPageData;
            lbThermistor.DrawItem = this.PageList_OnDrawItem;
            lbThermistor.OnItemClicked = this.PageList_OnItemClicked;
            lbThermistor.Visible = true;
            lbThermistor.GetTailImage = GetTailImage;
            lbThermistor.Name = "lbThermistor";
            #endregion

            #endregion

            #region MyRegion
            // Selects the first tab.
            tabControl.SelectedIndex = 0;
            #endregion

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows only the tabs whose sensor type is listed in stypes and shows the edit button only
        /// when sensorEditable is true. A tab that is left out is taken out of tabControl instead
        /// of being bound to its list box.
        /// </summary>
        public RTDSensorSelectForm(bool isOnlyTemperatureConvertible, List<Enums.SensorType> stypes, bool sensorEditable)
        {
            InitializeComponent();
            this.SuspendLayout();

            toolBar.TitleButtons = TitleButtons.None;
            toolBar.BottomButton.Visible = false;
            btnEdit.Image = ImagesManager.Edit;
            // When false, the tool bar has nothing left to press, so the sensor lists can't be
            // changed from this dialog.
            btnEdit.Visible = sensorEditable;

            IsTemperatureConvertible = isOnlyTemperatureConvertible;

            // Runs for every tab, even those removed below, so all lists are filled either way.
            RefreshSensors(isOnlyTemperatureConvertible);

            #region init PageListStandardRTD
            if (stypes.Contains(Enums.SensorType.RTD))
            {
                //控件数据展现
                lbRTD.Location = new Point(5, 0);
                lbRTD.Size = new Size(530, (425));
                lbRTD.AutoScroll = true;
                lbRTD.Parent = tpRTDs;
                lbRTD.TotalItemCount = totaleRTDs.Count;
                lbRTD.GetData = this.PageListRTD_GetPageData;
                lbRTD.DrawItem = this.PageList_OnDrawItem;
                lbRTD.OnItemClicked = this.PageList_OnItemClicked;
                lbRTD.Visible = true;
                lbRTD.GetTailImage = GetTailImage;
                lbRTD.Name = "lbPRT";
            }
            else
            {
                tpRTDs.Visible = false;
                // Removing the page shifts the indices of the pages after it. btnEdit_Click
                // therefore reads the page Tag set in the designer, not SelectedIndex.
                tabControl.Controls.Remove(tpRTDs);
            }
            #endregion

            #region init  PageListSPRTsensor
            if (stypes.Contains(Enums.SensorType.SPRT))
            {
                //控件数据展现
                lbSPRT.Location = new Point(5, 0);
                lbSPRT.Size = new Size(530, (425));
                lbSPRT.AutoScroll = true;
                lbSPRT.Parent = tpSPRTs;
                lbSPRT.TotalItemCount = sensorSPRTs.Count;
                lbSPRT.GetData = this.PageListSPRT_GetPageData;
                lbSPRT.DrawItem = this.PageList_OnDrawItem;
                lbSPRT.OnItemClicked = this.PageList_OnItemClicked;
                lbSPRT.Visible = true;
                lbSPRT.GetTailImage = GetTailImage;
                lbSPRT.Name = "lbSPRT";
            }
            else
            {
                tpSPRTs.Visible = false;
                tabControl.Controls.Remove(tpSPRTs);
            }
            #endregion

            #region init  PageListCVDsensor
            if (stypes.Contains(Enums.SensorType.CVD))
            {
                //控件数据展现
                lbCVD.Location = new Point(5, 0);
                lbCVD.Size = new Size(530, (425));
                lbCVD.AutoScroll = true;
                lbCVD.Parent = tpCVDs;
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
                tpCVDs.Visible = false;
                tabControl.Controls.Remove(tpCVDs);
            }
            #endregion

            #region init  PageListThermistorsensor
            // One NTC tab serves four types. The tab stays if stypes lists any of Thermistor,
            // NTC_H, NTC_SH2 or NTC_SH3, matching the four types RefreshSensors puts into
            // sensorThermistors.
            if (stypes.Contains(Enums.SensorType.Thermistor) ||
                stypes.Contains(Enums.SensorType.NTC_H) ||
                stypes.Contains(Enums.SensorType.NTC_SH2) ||
                stypes.Contains(Enums.SensorType.NTC_SH3))
            {
                //控件数据展现
                lbThermistor.Location = new Point(5, 0);
                lbThermistor.Size = new Size(530, (425));
                lbThermistor.AutoScroll = true;
                lbThermistor.Parent = tpThermistor;
                lbThermistor.TotalItemCount = sensorThermistors.Count;
                lbThermistor.GetData = this.PageListThermistor_GetPageData;
                lbThermistor.DrawItem = this.PageList_OnDrawItem;
                lbThermistor.OnItemClicked = this.PageList_OnItemClicked;
                lbThermistor.Visible = true;
                lbThermistor.GetTailImage = GetTailImage;
                lbThermistor.Name = "lbThermistor";
            }
            else
            {
                tpThermistor.Visible = false;
                tabControl.Controls.Remove(tpThermistor);
            }
            #endregion

            // Index 0 is the first page still in tabControl, which is not the RTD tab if that tab
            // was removed.
            tabControl.SelectedIndex = 0;
           
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Null until a row is clicked. It then holds the sensor from SensorInfosMgr.GetSensor, or
        /// the user RTD itself.
        /// </summary>
        public Temperature.TemperatureSensor Sensor
        {
            get { return _sensor; }
            private set { _sensor = value; }
        }
        /// <summary>
        /// Empty until a row is clicked. It then holds the sensor's SN, or a user RTD's Name.
        /// </summary>
        public string SN
        {
            get { return _sn; }
            private set { _sn = value; }
        }

        /// <summary>
        /// Builds a new list on every read: all table RTD sensors first, then the user RTDs. With 3
        /// table RTDs and 2 user RTDs the count is 5, and rows 3 and 4 are user RTDs.
        /// </summary>
        private List<object> totaleRTDs
        {
            get
            {
                List<object> totales = new List<object>();
               
                totales.AddRange(sensorRTDs.ConvertAll((x) => { return (object)x; }));
               
                totales.AddRange(industryRs.ConvertAll((x) => { return (object)x; }));

                return totales;
            }
        }
        private System.ComponentModel.IContainer components = null;

        private Temperature.TemperatureSensor _sensor = null;
        private string _sn = string.Empty;

        /// <summary>
        /// Maps each listed object to the head label drawn at the left of its row. User RTDs map to
        /// an empty string, and the draw method tests for that to pick the standard-RTD label and
        /// color.
        /// </summary>
        private Dictionary<object, string> sensorsType = new Dictionary<object, string>();

        private ucListBox lbRTD = new ucListBox();
        private ucListBox lbSPRT = new ucListBox();
        private ucListBox lbCVD = new ucListBox();
        private ucListBox lbThermistor = new ucListBox();

        private List<SensorLib.TemperatureSensorInfo> sensorRTDs = new List<SensorLib.TemperatureSensorInfo>();
        private List<SensorLib.TemperatureSensorInfo> sensorSPRTs = new List<SensorLib.TemperatureSensorInfo>();
        private List<SensorLib.TemperatureSensorInfo> sensorCVDs = new List<SensorLib.TemperatureSensorInfo>();
        private List<SensorLib.TemperatureSensorInfo> sensorThermistors = new List<SensorLib.TemperatureSensorInfo>();
        private List<RTDS.RTD> industryRs = new List<RTDS.RTD>();

        bool IsTemperatureConvertible = false;
        /// <summary>
        /// Reloads every list from the sensor table and from RTD.UserRTDs. All lists and
        /// sensorsType are cleared first. Clearing sensorsType matters because Dictionary.Add
        /// throws on a key already present, and user RTD objects are read again on each call.
        /// </summary>
        private void RefreshSensors( bool IsTemperatureConvertible)
        {
            sensorCVDs.Clear();
            sensorRTDs.Clear();
            sensorSPRTs.Clear();
            sensorThermistors.Clear();
            industryRs.Clear();
            sensorsType.Clear();

            SensorLib.SearchCondition condition = new SensorLib.SearchCondition();
            condition.SearchAll = false;
            condition.IsReadOnlyEnable = true;
            condition.IsReadOnly = false;
            // The condition asks the sensor table for a filtered set of records, not all of them
            // (SearchAll is false).
            List<SensorLib.TemperatureSensorInfo> sensorInfos = DataAccess.TableUUTSensor.GetSensorInfo(condition);

            // Walks the records from last to first and inserts each at position 0, so every list
            // keeps the table's order. Records A, B, C all CVD give C, then B before it, then A,
            // ending as A, B, C.
            for (int index = sensorInfos.Count - 1; index >= 0; index--)
            {
                SensorLib.TemperatureSensorInfo tsInfo = sensorInfos[index];

                if (tsInfo.Type == SensorLib.Enums.SensorType.CVD)
                {
                    // Loads the full sensor record by Id. The label is the smart CVD head when the
                    // record is read-only, otherwise the CVD head.
                    SensorLib.Sensors.RTDCVDSensor sensor = DataAccess.TableUUTSensor.GetSensor(tsInfo.Id) as SensorLib.Sensors.RTDCVDSensor;
                    sensorCVDs.Insert(0, sensor);
                    sensorsType.Add(sensor, tsInfo.IsReadOnly ? SensorInfosMgr.SmartCVDHead : SensorInfosMgr.CVDHead);
                }
                else if (tsInfo.Type == (SensorLib.Enums.SensorType.RTD))
                {
                    SensorLib.Sensors.RTDSensor sensor = DataAccess.TableUUTSensor.GetSensor(tsInfo.Id) as SensorLib.Sensors.RTDSensor;
                    sensorRTDs.Insert(0, sensor);
                    sensorsType.Add(sensor, SensorInfosMgr.RTDHead);
                }
                else if (tsInfo.Type == (SensorLib.Enums.SensorType.Thermistor) ||
                    (tsInfo.Type == SensorLib.Enums.SensorType.NTC_SH2) ||
                    (tsInfo.Type == SensorLib.Enums.SensorType.NTC_H) ||
                    (tsInfo.Type == SensorLib.Enums.SensorType.NTC_SH3))
                {
                    SensorLib.TemperatureSensorInfo sensorInfo = DataAccess.TableUUTSensor.GetSensor(tsInfo.Id);

                    // The outer test lets all four thermistor types through, and each of them is
                    // added to the NTC page here.
                    if (sensorInfo.Type == SensorLib.Enums.SensorType.Thermistor)
                    {
                        SensorLib.Sensors.NTCSensor sensor = sensorInfo as SensorLib.Sensors.NTCSensor;
                        sensorThermistors.Insert(0, sensorInfo);
                        sensorsType.Add(sensorInfo, SensorInfosMgr.NTCHead); ;
                    }
                    else
                    {
                        SensorLib.Sensors.NTC_SH2Sensor sensor = sensorInfo as SensorLib.Sensors.NTC_SH2Sensor;
                        sensorThermistors.Insert(0, sensorInfo);
                        sensorsType.Add(sensorInfo, SensorInfosMgr.NTCHead); ;
                    }
                }
                else if (tsInfo.Type == SensorLib.Enums.SensorType.SPRT)
                {
                    SensorLib.Sensors.SPRTSensor sensor = DataAccess.TableUUTSensor.GetSensor(tsInfo.Id) as SensorLib.Sensors.SPRTSensor;
                    sensorSPRTs.Insert(0, sensor);
                    // The smart SPRT head is chosen from the loaded sensor's IsReadOnly, not from
                    // the search record's.
                    sensorsType.Add(sensor, sensor.IsReadOnly ? SensorInfosMgr.SmartSPRTHead : SensorInfosMgr.SPRTHead);
                }
            }

            #region 添加工业铂电阻
            foreach (RTDS.RTD rtd in RTDS.RTD.UserRTDs)
            {
                // The parameter hides the field of the same name. A user RTD is listed when this
                // dialog is not limited to temperature-convertible sensors or the RTD itself is
                // convertible.
                if (!IsTemperatureConvertible || rtd.IsTemperatureConvertible)
                {
                    sensorsType.Add(rtd, string.Empty);
                    industryRs.Add(rtd);
                }
            }
            #endregion
        }

        /// <summary>
        /// 获取标准RTD页面数据
        /// </summary>
        private List<object> PageListRTD_GetPageData(int index, int count)
        {
            // Clamps the request to the end of the list. With 23 rows, index 20 and count 10 gives
            // count 3. The index must lie in 0..total, because a negative count makes GetRange
            // throw.
            int total = totaleRTDs.Count;
            count = index + count > total ? total - index : count;

            List<object> results = null;

            results = totaleRTDs.GetRange(index, count).ConvertAll((x) => { return (object)x; });

            return results;
        }

        private List<object> PageListSPRT_GetPageData(int index, int count)
        {
            // Same clamping as the RTD page, over the SPRT list.
            int total = sensorSPRTs.Count;
            count = index + count > total ? total - index : count;

            List<object> results = null;

            results = sensorSPRTs.GetRange(index, count).ConvertAll((x) => { return (object)x; });

            return results;
        }
        private List<object> PageListCVD_GetPageData(int index, int count)
        {
            // Same clamping as the RTD page, over the CVD list.
            int total = sensorCVDs.Count;
            count = index + count > total ? total - index : count;

            List<object> results = null;

            results = sensorCVDs.GetRange(index, count).ConvertAll((x) => { return (object)x; });

            return results;
        }
        private List<object> PageListThermistor_GetPageData(int index, int count)
        {
            // Same clamping as the RTD page, over the NTC list, which holds all four thermistor
            // types.
            int total = sensorThermistors.Count;
            count = index + count > total ? total - index : count;

            List<object> results=null;

            results = sensorThermistors.GetRange(index, count).ConvertAll((x) => { return (object)x; });

            return results;
        }

        /// <summary>
        /// Shared by all four list boxes. It paints the head label from sensorsType across the row,
        /// then the sensor text starting at x = 200. A row is either a TemperatureSensorInfo, shown
        /// through SensorInfosMgr.GetSensorInfoShowStr, or a user RTD, shown by its Name.
        /// </summary>
        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            SensorLib.TemperatureSensorInfo sensorInfo = lbItem.BindingContext as SensorLib.TemperatureSensorInfo;

            int SNLeft = lbItem.Rect.Left;
            int SNTop = lbItem.Rect.Top;

            // The sensor text always starts at x = 200 and leaves the left part of the row to the
            // head label.
            SNLeft = 200;

            string sensorInfoStr = string.Empty;

            if (sensorInfo != null)
            {
                sensorInfoStr = SensorInfosMgr.GetSensorInfoShowStr(sensorInfo);
            }
            else
                sensorInfoStr = (lbItem.BindingContext as RTDS.RTD).Name;
            Brush brush = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);

            // Every bound object was added to sensorsType by RefreshSensors, so the lookup finds
            // it as long as the list boxes show objects from the latest refresh.
            string name = sensorsType[lbItem.BindingContext];

            // Only user RTDs have an empty label. They get the standard-RTD head and the industry
            // color, while table sensors keep the custom color.
            if (string.IsNullOrEmpty(name))
            {
                name = SensorInfosMgr.StandardRTDHead;
                brush = new SolidBrush(SensorInfosMgr.HeadTextIndustyColor);
            }

            #region 画出SensorType
            g.DrawString(name, lbItem.TextFont, brush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            #endregion

            #region 画出SN

            g.DrawString(sensorInfoStr, lbItem.TextFont, lbItem.TextBrush,
                new Rectangle(SNLeft, SNTop, lbItem.Rect.Width, lbItem.Rect.Height),
                ucGenericPageList<string, string>.MiddleLeftFormat);

            #endregion
        }

        /// <summary>
        /// Shared by all four list boxes, it returns null for every row.
        /// </summary>
        private static Image GetTailImage(LBItem item)
        {
            return null;
        }

        /// <summary>
        /// Stores the clicked row as the result, then sets DialogResult to OK, which closes the
        /// form when it is shown with ShowDialog. Table records go through
        /// SensorInfosMgr.GetSensor; a user RTD is returned as it is.
        /// </summary>
        private void PageList_OnItemClicked(LBItem lbItem)
        {
            SensorLib.TemperatureSensorInfo sensorInfo = lbItem.BindingContext as SensorLib.TemperatureSensorInfo;
            if (sensorInfo != null)
            {
                Sensor = SensorInfosMgr.GetSensor(sensorInfo);
                SN = sensorInfo.SN;
            }
            else
            {
                RTDS.RTD rtd = lbItem.BindingContext as RTDS.RTD;
                Sensor = rtd; 
                // If the row is neither a sensor record nor an RTD, Sensor becomes null and SN
                // becomes empty, but the dialog still returns OK.
                SN = rtd == null ? string.Empty : rtd.Name;
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Opens the sensor manager for the selected tab's type, titled with that type's head.
        /// Whatever the manager returns, it then reloads every list and updates the count of the
        /// selected tab's list box.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            DRADETO.UI.Base.Sensors.SensorsCheck sensorUsage = DRADETO.UI.Base.Sensors.SensorsCheck.RTDs;

            string sensorType=string.Empty;
            // This switch goes by the page Tag, not by SelectedIndex, so pages removed by the
            // second constructor do not shift which sensor type is opened.
            switch ((int)tabControl.SelectedTab.Tag)
            {
                // Tags 0 to 3 come from the designer: RTD, ITS-90 (SPRT), CVD and NTC.
                case 0:
                    sensorUsage = DRADETO.UI.Base.Sensors.SensorsCheck.RTDs;
                    sensorType = SensorInfosMgr.RTDHead;
                    break;
                case 1:
                    sensorUsage = DRADETO.UI.Base.Sensors.SensorsCheck.SPRTs;
                    sensorType = SensorInfosMgr.SPRTHead;
                    break;
                case 2:
                    sensorUsage = DRADETO.UI.Base.Sensors.SensorsCheck.CVDs;
                    sensorType = SensorInfosMgr.CVDHead;
                    break;
                case 3:
                    sensorUsage = DRADETO.UI.Base.Sensors.SensorsCheck.NTCs;
                    sensorType = SensorInfosMgr.NTCHead;
                    break;
                // Any other Tag value returns without opening the manager or reloading.
                default:
                    return;
             
            }
            using (DRADETO.UI.Base.Sensors.SensorMgrForm form = new DRADETO.UI.Base.Sensors.SensorMgrForm(sensorUsage))
            {
                form.Title = sensorType;
                if (form.ShowDialog() == DialogResult.OK)
                {
                }

                // Runs after the manager closes, whether it returned OK or not, so the lists
                // follow any change made there. It uses the filter saved by the constructor.
                RefreshSensors(IsTemperatureConvertible);

                try
                {
                    // Only the list box of the selected tab gets a new TotalItemCount and an
                    // Update call. Other list boxes keep the count they had before.
                    switch ((int)tabControl.SelectedTab.Tag)
                    {
                        case 0:
                    lbRTD.TotalItemCount = totaleRTDs.Count;
                    lbRTD.Update();
                            break;
                        case 1:
                            lbSPRT.TotalItemCount = sensorSPRTs.Count;
                            lbSPRT.Update();
                            break;
                        case 2:
                            lbCVD.TotalItemCount = sensorCVDs.Count;
                            lbCVD.Update();
                            break;
                        case 3:
                            lbThermistor.TotalItemCount = sensorThermistors.Count;
                            lbThermistor.Update();
                            break;
                      
                    }
                }
                catch { }
            }
        }
    }
}
