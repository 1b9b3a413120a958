/*
 * Lists stored temperature sensors of one family (RTD, SPRT, CVD, NTC, smart or standard
 * thermocouple) and opens the add, edit, copy, import and delete dialogs for them. The constructor
 * takes the family once and stores it in sensorCheck, which then picks the query, the dialogs and
 * the reload for every button. Each static refresh method clears and refills the shared
 * currentSensors list from TableUUTSensor and returns a map from each listed sensor to the head
 * label drawn beside it. After any dialog closes, the matching Reload method refreshes both
 * collections and resets the list box count, so paging and drawing always read the same data.
 * BackToMain separately closes stacked application windows by walking native window handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using System.Windows.Forms;

using System.Drawing;

using SelreFen.SensorLib;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using SelreFen.SensorLib.DataAccess;

using SelreFen.Formulae;
using SelreFen.Formulae.Temperature.RTDS;

using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Resources;

namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// Sensor list page
    /// </summary>
    public class SensorMgrForm : ucForm
    {
        private ucTitleBar titleBar;
        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            // Reads and writes the text of the designer-created title bar, so it is only usable
            // after InitializeComponent has run.
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// The sensor family this page manages; the constructor overwrites it, and the add, import,
        /// copy and delete handlers all switch on it.
        /// </summary>
        private SensorsCheck sensorCheck = SensorsCheck.RTDs;

        /// <summary>
        /// Virtual list box: it asks ListBox_GetPageData for rows on demand and draws them through
        /// ListBox_OnDrawItem, so it holds no sensor data itself.
        /// </summary>
        private ucListBox lbCurrentSensors = new ucListBox();
        /// <summary>
        /// Backing rows for the list box, replaced in place by the refresh methods;
        /// ListBox_GetPageData slices it by index.
        /// </summary>
        private List<TemperatureSensorInfo> currentSensors = new List<TemperatureSensorInfo>();
        /// <summary>
        /// Maps each sensor object in currentSensors to its head label; drawing, item clicks and
        /// the copy dialog look rows up here, so it must be rebuilt together with currentSensors.
        /// </summary>
        private Dictionary<object, string> sensorsType = new Dictionary<object, string>();

        private ucToolBar toolBar;

        private ucToolButton btnAdd;
        private ucToolButton btnImport;
        private ucToolButton btnDelete;
        private ucToolButton btnCopy;

        /// <summary>
        /// Sensor list page
        /// </summary>
        /// <param name="sc">sensorcheck</param>
        public SensorMgrForm(SensorsCheck sc)
        {
            // Designer setup must run first: CheckSensorType below sets btnImport.Visible, and the
            // layout code uses the toolbar buttons.
            InitializeComponent();
            this.SuspendLayout();

            // Loads currentSensors before TotalItemCount is read a few lines below; otherwise the
            // list box would start with zero rows.
            CheckSensorType(sc);

            btnAdd.Image = ImagesManager.File_Add;
            btnImport.Image = ImagesManager.File_Open;

            this.lbCurrentSensors.Location = new System.Drawing.Point(5, 60);
            // Width is the 640-pixel form minus 110 pixels, giving 530, which leaves room for the
            // toolbar placed at x=540 by the designer.
            this.lbCurrentSensors.Size = new System.Drawing.Size((640 - 110), 420);
            this.lbCurrentSensors.AutoScroll = true;
            this.lbCurrentSensors.Parent = this;
            // The list box shows only as many rows as this count says, so every later refill of
            // currentSensors is followed by resetting it in the Reload methods.
            this.lbCurrentSensors.TotalItemCount = currentSensors.Count;
            this.lbCurrentSensors.GetData =
                new ucListBox.GetDataHandler(ListBox_GetPageData);
            this.lbCurrentSensors.DrawItem =
                new ucListBox.DrawItemHandler(ListBox_OnDrawItem);
            this.lbCurrentSensors.OnItemClicked =
                new ucListBox.OnItemClickedHanlder(ListBox_OnItemClicked);
            this.lbCurrentSensors.Visible = true;

            lbCurrentSensors.GetTailImage = GetTailImage;
            this.lbCurrentSensors.Name = "lbCurrentSensors";

            // The toolbar's bottom button opens display settings instead of closing the page,
            // which is why its DialogResult is cleared to None.
            toolBar.BottomButton.Visible = true;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(DisplaySetupClick);
            toolBar.BottomButton.Image = ImagesManager.Setting;

            btnDelete.Image = ImagesManager.File_Delete;
            btnCopy.Image = ImagesManager.File_Copy;

            // base on check type to control
            switch (sc)
            {
                // The designer stacks Add, Copy, Import and Delete at y=80, 160, 240 and 320. Each
                // case hides unused buttons and moves the visible ones up under Add. This switch
                // runs after CheckSensorType, so its Import visibility is the one that counts.
                case SensorsCheck.RTDs:
                case SensorsCheck.StandardTCs:
                    btnCopy.Visible = false;
                    btnImport.Visible = false;
                    btnDelete.Top = btnAdd.Bottom;
                    break;
                case SensorsCheck.SPRTs:
                case SensorsCheck.CVDs:
                case SensorsCheck.Smart:
                    btnCopy.Visible = true;
                    btnCopy.Top = btnAdd.Bottom;
                    btnImport.Visible = true;
                    btnImport.Top = btnCopy.Bottom;
                    btnDelete.Top = btnImport.Bottom;
                    break;
                // Only NTCs reach the default case: Copy is shown, Import is hidden, and Delete
                // moves up under Copy.
                default:
                    btnCopy.Visible = true;
                    btnCopy.Top = btnAdd.Bottom;
                    btnImport.Visible = false;
                    btnDelete.Top = btnCopy.Bottom;
                    break;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Opens the display settings dialog modally, then redraws the list so rows are painted
        /// again once the dialog closes.
        /// </summary>
        private void DisplaySetupClick(object sender, EventArgs e)
        {
            using (SensorsDisplayMgrForm ci = new SensorsDisplayMgrForm())
            {
                ci.Title = StringsManager.GetString("DRADETO_Sensor_DisplaySetting");
                ci.ShowDialog();
            }
            lbCurrentSensors.Update();
        }

        /// <summary>
        /// Records the family and fills currentSensors and sensorsType through the matching refresh
        /// method. A value outside the six cases leaves both collections as they were.
        /// </summary>
        private void CheckSensorType(SensorsCheck sc)
        {
            sensorCheck = sc;

            switch (sc)
            {
                case SensorsCheck.RTDs:
                    sensorsType = RTDRefresh(ref currentSensors);
                    break;
                case SensorsCheck.SPRTs:
                    sensorsType = SPRTRefresh(ref currentSensors);
                    break;
                case SensorsCheck.CVDs:
                    sensorsType = CVDRefresh(ref currentSensors);
                    break;
                case SensorsCheck.NTCs:
                    sensorsType = NTCRefresh(ref currentSensors);
                    break;
                case SensorsCheck.Smart:
                    sensorsType = SmartRefresh(ref currentSensors);
                    break;
                case SensorsCheck.StandardTCs:
                    sensorsType = StandardRefresh(ref currentSensors);
                    break;
            }

            // Import is shown only for CVDs, SPRTs and smart sensors, because btnImput_Click has
            // branches for just those three families.
            if (sc == SensorsCheck.RTDs || sc == SensorsCheck.NTCs || sc == SensorsCheck.StandardTCs)
                btnImport.Visible = false;
            else
            {
                if (sc == SensorsCheck.CVDs || sc == SensorsCheck.SPRTs || sc == SensorsCheck.Smart)
                    btnImport.Visible = true;
            }
        }

        /// <summary>
        /// Smart list: read-only SPRTS sensors found through a filtered search, followed by
        /// read-only CVDs picked out of the full sensor list. Each sensor is inserted at index 0,
        /// so later items end up on top. For example, SPRTs A, B and CVD C give the order C, B, A.
        /// </summary>
        private static Dictionary<object, string> SmartRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();

            Dictionary<object, string> proes = new Dictionary<object, string>();

            SearchCondition p = new SearchCondition();
            p.SearchAll = false;
            p.Types.Add(SensorType.SPRTS);
            p.IsReadOnlyEnable = true;
            p.IsReadOnly = true;
            List<TemperatureSensorInfo> tempSensors = TableUUTSensor.GetSensorInfo(p);
            foreach (TemperatureSensorInfo sip in tempSensors)
            {
                // The search already asks for SPRTS only; this check keeps the list exact whatever
                // else the query returns.
                if (sip.Type == SensorType.SPRTS)
                {
                    sensors.Insert(0, sip);
                    proes.Add(sip, SensorInfosMgr.SmartSPRTHead);
                }
            }

            // The unfiltered overload is used here, so the read-only test on CVDs is done in this
            // loop, not in the query.
            List<TemperatureSensorInfo> tempSensorsNew = TableUUTSensor.GetSensorInfo();
            foreach (TemperatureSensorInfo sip in tempSensorsNew)
            {
                if (sip.Type == SensorType.CVD && sip.IsReadOnly)
                {
                    sensors.Insert(0, sip);
                    proes.Add(sip, SensorInfosMgr.SmartCVDHead);
                }
            }

            return proes;
        }

        /// <summary>
        /// Editable and read-only sensors of both NTC types are listed, since no read-only test is
        /// applied. Insertion at index 0 reverses the query order.
        /// </summary>
        private static Dictionary<object, string> NTCRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();
            Dictionary<object, string> proes = new Dictionary<object, string>();

            List<TemperatureSensorInfo> tempSensors = TableUUTSensor.GetSensorInfo();
            foreach (TemperatureSensorInfo sip in tempSensors)
            {
                if (sip.Type == SensorType.NTC || sip.Type == SensorType.NTC_2252)
                {
                    sensors.Insert(0, sip);
                    proes.Add(sip, SensorInfosMgr.NTCHead);
                }
            }

            return proes;
        }

        /// <summary>
        /// Keeps only CVDs that are not read-only; read-only CVDs belong to the smart list instead.
        /// Insertion at index 0 reverses the query order.
        /// </summary>
        private static Dictionary<object, string> CVDRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();
            Dictionary<object, string> proes = new Dictionary<object, string>();

            List<TemperatureSensorInfo> tempSensors = TableUUTSensor.GetSensorInfo();
            foreach (TemperatureSensorInfo sip in tempSensors)
            {
                if (sip.Type == SensorType.CVD)
                {
                    if (sip.IsReadOnly == false)
                    {
                        sensors.Insert(0, sip);
                        proes.Add(sip, SensorInfosMgr.CVDHead);
                    }
                }
            }

            return proes;
        }

        /// <summary>
        /// Keeps only RTDs that are not read-only, all tagged with the RTD head. Insertion at index
        /// 0 reverses the query order.
        /// </summary>
        private static Dictionary<object, string> RTDRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();
            Dictionary<object, string> proes = new Dictionary<object, string>();

            List<TemperatureSensorInfo> tempSensors = TableUUTSensor.GetSensorInfo();
            foreach (TemperatureSensorInfo sip in tempSensors)
            {
                if (sip.Type == SensorType.RTD)
                {
                    if (sip.IsReadOnly == false)
                    {
                        sensors.Insert(0, sip);
                        proes.Add(sip, SensorInfosMgr.RTDHead);
                    }
                }
            }

            return proes;
        }

        /// <summary>
        /// Same query as SmartRefresh but with IsReadOnly false, so editable SPRTS sensors land
        /// here and read-only ones in the smart list.
        /// </summary>
        private static Dictionary<object, string> SPRTRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();
            Dictionary<object, string> proes = new Dictionary<object, string>();

            SearchCondition p = new SearchCondition();
            p.SearchAll = false;
            p.Types.Add(SensorType.SPRTS);
            p.IsReadOnlyEnable = true;
            p.IsReadOnly = false;
            List<TemperatureSensorInfo> tempSensors = TableUUTSensor.GetSensorInfo(p);
            foreach (TemperatureSensorInfo sip in tempSensors)
            {
                if (sip.Type == SensorType.SPRTS)
                {
                    sensors.Insert(0, sip);
                    proes.Add(sip, SensorInfosMgr.SPRTHead);
                }
            }

            return proes;
        }

        /// <summary>
        /// Lists editable sensors of the two standard thermocouple types named in the search and
        /// tags them all with the STC head.
        /// </summary>
        private static Dictionary<object, string> StandardRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();

            Dictionary<object, string> proes = new Dictionary<object, string>();

            SearchCondition p = new SearchCondition();
            p.SearchAll = false;
            p.Types.Add(SensorType.TINORI);
            p.Types.Add(SensorType.TPTPE);
            p.IsReadOnlyEnable = true;
            p.IsReadOnly = false;
            List<TemperatureSensorInfo> tempSensors = TableUUTSensor.GetSensorInfo(p);
            foreach (TemperatureSensorInfo sip in tempSensors)
            {
                if (sip.Type == SensorType.TINORI || sip.Type == SensorType.TPTPE)
                {
                    sensors.Insert(0, sip);
                    proes.Add(sip, SensorInfosMgr.STCHead);
                }
            }
            return proes;
        }

        /// <summary>
        /// Returns one page of rows for the list box, clipping the last page to what remains. For
        /// example, with 7 sensors, index 5 and count 4, copyItem is 7-5=2, so GetRange(5, 2)
        /// returns the last two.
        /// </summary>
        private List<object> ListBox_GetPageData(int index, int count)
        {
            int maxItem = currentSensors.Count;
            int copyItem = index + count > maxItem ?
                maxItem - index : count;

            List<TemperatureSensorInfo> currentSensorsCopy = currentSensors.GetRange(index, copyItem);
            List<object> ret =
            currentSensorsCopy.ConvertAll<object>(t => t as object);
            return ret;
        }

        /// <summary>
        /// Paints one row: the head label from sensorsType on the left, and the name and serial
        /// number stacked in the top and bottom halves of the row to the right.
        /// </summary>
        private void ListBox_OnDrawItem(Graphics g, LBItem lbItem)
        {
            TemperatureSensorInfo itemSource = lbItem.BindingContext as TemperatureSensorInfo;
            int leftPadding = lbItem.Rect.Left;
            int top = lbItem.Rect.Top;
            // The name and serial column starts at a fixed x of 200 inside the row, whatever the
            // row's own left edge is.
            leftPadding = 200;

            if (itemSource != null)
            {
                // draw head string
                Brush headBrush = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);
                // The head label fills the whole row rectangle, left-aligned and vertically
                // centred; the name and serial text is drawn over the right part of it.
                g.DrawString(sensorsType[itemSource], lbItem.TextFont,
                    headBrush,
                    lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);

                // draw value string
                Font lfont = new Font(lbItem.TextFont.Name, lbItem.TextFont.Size,
                    lbItem.TextFont.Style);

                RectangleF rectName = new RectangleF(leftPadding, top,
                    lbItem.Rect.Width - leftPadding, lbItem.Rect.Height / 2);
                RectangleF rectSn = new RectangleF(leftPadding, top + lbItem.Rect.Height / 2,
                    lbItem.Rect.Width - leftPadding, lbItem.Rect.Height / 2);

                // Only the longer of name and serial is measured, so a single font size suits both
                // lines.
                string longer = itemSource.Name.Length >= itemSource.SN.Length ?
                    itemSource.Name : itemSource.SN;
                Size measureSize = g.MeasureString(longer, lfont).ToSize();
                // Shrinks the font one point at a time until the longer string fits the width
                // right of x=200, but never below 9 points. For example, a 12-point font that is
                // still too wide steps to 11, 10 and then 9, and the loop stops there even if the
                // text still overflows.
                while (measureSize.Width > lbItem.Rect.Width - leftPadding && lfont.Size > 9)
                {
                    lfont = new Font(lfont.Name, lfont.Size - 1, lfont.Style);
                    measureSize = g.MeasureString(longer, lfont).ToSize();
                }

                g.DrawString(itemSource.Name, lfont,
                    lbItem.TextBrush,
                    rectName, ucGenericPageList<string, string>.MiddleLeftFormat);
                g.DrawString(itemSource.SN, lfont,
                    lbItem.TextBrush,
                    rectSn, ucGenericPageList<string, string>.MiddleLeftFormat);
            }
        }

        /// <summary>
        /// Supplies the list box's tail image callback; it returns null for every row, so no tail
        /// image is drawn.
        /// </summary>
        private static Image GetTailImage(LBItem item)
        {
            return null;
        }

        /// <summary>
        /// Opens the edit dialog that matches the clicked row's head label, giving it the full
        /// sensor fetched again by Id, then reloads that family's list whatever the dialog result.
        /// </summary>
        private void ListBox_OnItemClicked(LBItem item)
        {
            // display detail
            TemperatureSensorInfo itemSP = item.BindingContext as TemperatureSensorInfo;
            // sprt is computed but not read further on in this method.
            string sprt = itemSP != null ? itemSP.Name : String.Empty;

            // Dispatch goes by the head string stored for this exact sensor object, not by the
            // page's sensorCheck. This is how the smart page can hold two head kinds.
            if (sensorsType[itemSP] == SensorInfosMgr.RTDHead)
            {
                RTDSensor cSensor = TableUUTSensor.GetSensor(itemSP.Id) as RTDSensor;
                using (SensorsRTDInfoForm ci = new SensorsRTDInfoForm(cSensor, false))
                {
                    if (ci.ShowDialog() == DialogResult.OK)
                    {
                    }

                    ReloadRTDs();
                }
            }
            else if (sensorsType[itemSP] == SensorInfosMgr.CVDHead)
            {
                RTDCVDSensor cSensor = TableUUTSensor.GetSensor(itemSP.Id) as RTDCVDSensor;
                using (SensorsCVDInfoForm ci = new SensorsCVDInfoForm(cSensor))
                {
                    // Setting this form's DialogResult to Cancel ends it when it is shown as a
                    // modal dialog.
                    if (ci.ShowDialog() == DialogResult.Cancel)
                    {
                        DialogResult = DialogResult.Cancel;
                    }

                    ReloadCVDs();
                }
            }
            else if (sensorsType[itemSP] == SensorInfosMgr.SPRTHead)
            {
                SPRTSensor cSensor = TableUUTSensor.GetSensor(itemSP.Id) as SPRTSensor;
                using (SensorsSPRTInfoForm ci = new SensorsSPRTInfoForm(cSensor))
                {
                    if (ci.ShowDialog() == DialogResult.OK)
                    {
                    }

                    ReloadSPRTs();
                }
            }
            else if (sensorsType[itemSP] == SensorInfosMgr.NTCHead)
            {
                TemperatureSensorInfo cSensor = TableUUTSensor.GetSensor(itemSP.Id) as TemperatureSensorInfo;
                using (SensorsNTCInfoForm ci = new SensorsNTCInfoForm(cSensor))
                {
                    if (ci.ShowDialog() == DialogResult.OK)
                    {
                    }

                    ReloadNTCs();
                }
            }
            else if (sensorsType[itemSP] == SensorInfosMgr.SmartCVDHead ||
                sensorsType[itemSP] == SensorInfosMgr.SmartSPRTHead)
            {
                TemperatureSensorInfo cSensor = TableUUTSensor.GetSensor(itemSP.Id) as TemperatureSensorInfo;
                using (SensorsSmartInfoForm ci = new SensorsSmartInfoForm(cSensor))
                {
                    if (ci.ShowDialog() == DialogResult.OK)
                    {
                    }

                    ReloadSmarts();
                }
            }
            else if (sensorsType[itemSP] == SensorInfosMgr.STCHead)
            {
                TCStandardSensor cSensor = TableUUTSensor.GetSensor(itemSP.Id) as TCStandardSensor;
                using (SensorsStandardTCInfoForm ci = new SensorsStandardTCInfoForm(cSensor))
                {
                    if (ci.ShowDialog() == DialogResult.OK)
                    {
                    }

                    ReloadStandardTCs();
                }
            }
        }

        /// <summary>
        /// Each Reload method reruns one refresh, replaces sensorsType, resets the row count and
        /// redraws. The refresh, the count and the redraw must run in this order, or the list box
        /// would page with a stale count.
        /// </summary>
        private void ReloadRTDs()
        {
            sensorsType = RTDRefresh(ref currentSensors);
            lbCurrentSensors.TotalItemCount = currentSensors.Count;
            lbCurrentSensors.Update();
        }

        private void ReloadCVDs()
        {
            sensorsType = CVDRefresh(ref currentSensors);
            lbCurrentSensors.TotalItemCount = currentSensors.Count;
            lbCurrentSensors.Update();
        }

        private void ReloadSPRTs()
        {
            sensorsType = SPRTRefresh(ref currentSensors);
            lbCurrentSensors.TotalItemCount = currentSensors.Count;
            lbCurrentSensors.Update();
        }

        private void ReloadSmarts()
        {
            sensorsType = SmartRefresh(ref currentSensors);
            lbCurrentSensors.TotalItemCount = currentSensors.Count;
            lbCurrentSensors.Update();
        }

        private void ReloadNTCs()
        {
            sensorsType = NTCRefresh(ref currentSensors);
            lbCurrentSensors.TotalItemCount = currentSensors.Count;
            lbCurrentSensors.Update();
        }

        private void ReloadStandardTCs()
        {
            sensorsType = StandardRefresh(ref currentSensors);
            lbCurrentSensors.TotalItemCount = currentSensors.Count;
            lbCurrentSensors.Update();
        }

        /// <summary>
        /// Starts the add flow for the current family. A value outside the six cases does nothing.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            switch (this.sensorCheck)
            {
                case SensorsCheck.RTDs:
                    AddRTD_Click();
                    break;
                case SensorsCheck.SPRTs:
                    AddSPRT_Click();
                    break;
                case SensorsCheck.CVDs:
                    AddCVD_Click();
                    break;
                case SensorsCheck.NTCs:
                    AddNTC_Click();
                    break;
                case SensorsCheck.Smart:
                    AddSmart_Click();
                    break;
                case SensorsCheck.StandardTCs:
                    AddStandardTC_Click();
                    break;
            }
        }

        /// <summary>
        /// Opens a blank smart sensor dialog, then reloads the smart list whether the dialog was
        /// confirmed or cancelled.
        /// </summary>
        private void AddSmart_Click()
        {
            using (SensorsSmartInfoForm ci = new SensorsSmartInfoForm())
            {
                if (ci.ShowDialog() == DialogResult.OK)
                {
                }

                ReloadSmarts();
            }
        }

        /// <summary>
        /// Opens a blank CVD dialog titled with the localized "new" word plus the CVD name, then
        /// reloads the CVD list whatever the result. The SPRT, standard TC and NTC add methods
        /// below follow the same pattern.
        /// </summary>
        private void AddCVD_Click()
        {
            using (SensorsCVDInfoForm ci = new SensorsCVDInfoForm())
            {
                ci.Title = String.Format("{0} {1}", StringsManager.GetString("DRADETO_New"),
                   StringsManager.GetString("DRADETO_Sensor_CVD"));
                if (ci.ShowDialog() == DialogResult.OK)
                {
                }

                ReloadCVDs();
            }
        }

        private void AddSPRT_Click()
        {
            using (SensorsSPRTInfoForm ci = new SensorsSPRTInfoForm())
            {
                ci.Title = String.Format("{0} {1}", StringsManager.GetString("DRADETO_New"),
                    StringsManager.GetString("DRADETO_Sensor_SPRT"));
                if (ci.ShowDialog() == DialogResult.OK)
                {
                }

                ReloadSPRTs();
            }
        }

        private void AddStandardTC_Click()
        {
            using (SensorsStandardTCInfoForm ci = new SensorsStandardTCInfoForm())
            {
                ci.Title = String.Format("{0} {1}", StringsManager.GetString("DRADETO_New"),
                   StringsManager.GetString("DRADETO_Sensor_StandardTC"));
                if (ci.ShowDialog() == DialogResult.OK)
                {
                }

                ReloadStandardTCs();
            }
        }

        private void AddNTC_Click()
        {
            using (SensorsNTCInfoForm ci = new SensorsNTCInfoForm())
            {
                ci.Title = String.Format("{0} {1}", StringsManager.GetString("DRADETO_New"),
                   StringsManager.GetString("DRADETO_Sensor_Thermistor"));
                if (ci.ShowDialog() == DialogResult.OK)
                {
                }

                ReloadNTCs();
            }
        }

        /// <summary>
        /// A new RTD starts from a chosen base curve: the user picks one of the convertible user
        /// RTDs, and its curve and R0 seed the RTD info dialog.
        /// </summary>
        private void AddRTD_Click()
        {
            List<string> baseNames = new List<string>();
            List<string> baseStandardNames = new List<string>();
            List<string> standardForShow = new List<string>();
            Dictionary<string, Guid> userRTDNames = new Dictionary<string, Guid>();

            List<object> proes = new List<object>();
            Dictionary<object, string> dir = new Dictionary<object, string>();

            // baseNames, baseStandardNames and standardForShow receive the same name at the same
            // position, so the selection form's SelectedIndex picks the matching entry in each.
            foreach (RTD r in RTD.UserRTDs)
            {
                if (r.IsTemperatureConvertible == true)
                {
                    proes.Add(r);
                    standardForShow.Add(r.Name);
                    baseNames.Add(r.Name);
                    baseStandardNames.Add(r.Name);
                    dir.Add(r, SensorInfosMgr.StandardRTDHead);
                }
            }

            RTD cRTD = null;

            string strName = string.Empty;
            // NaN marks that no R0 was found; together with a null cRTD it stops the info dialog
            // from opening.
            double r0 = double.NaN;

            using (SensorsRTDCopySelectForm siForm =
                new SensorsRTDCopySelectForm(
                StringsManager.GetString("DRADETO_Sensor_ChooseToCopy"),
                standardForShow.ToArray(), proes.ToArray(), dir, baseNames.ToArray()))
            {
                if (siForm.ShowDialog() == DialogResult.OK)
                {
                    string name = baseNames.ToArray()[siForm.SelectedIndex];
                    strName = baseStandardNames.ToArray()[siForm.SelectedIndex];
                    // Looks the curve up by its display name first; when that gives null, the code
                    // falls back to a stored RTD sensor whose base curve and R0 are used.
                    cRTD = RTD.GetRTDByName(name, true);
                    if (cRTD == null)
                    {
                        Guid id = userRTDNames[standardForShow[siForm.SelectedIndex]];
                        RTDSensor rtd = TableUUTSensor.GetSensor(id) as RTDSensor;
                        if (rtd != null)
                        {
                            cRTD = RTD.GetRTDByOfficalName(rtd.BaseSensorName, true);
                            r0 = rtd.R0;
                        }
                    }
                    else
                    {
                        r0 = cRTD.R0;
                    }
                }
            }

            // The info dialog opens only when the selection was confirmed and both a curve and an
            // R0 were resolved; cancelling the selector leaves cRTD null and nothing more happens.
            if (cRTD != null && !double.IsNaN(r0))
            {
                using (SensorsRTDInfoForm ci = new SensorsRTDInfoForm(cRTD, r0, strName))
                {
                    ci.Title = String.Format("{0} {1}", StringsManager.GetString("DRADETO_New"),
                       StringsManager.GetString("DRADETO_Sensor_RTD"));
                    if (ci.ShowDialog() == DialogResult.OK)
                    {
                    }

                    ReloadRTDs();
                }
            }
        }

        /// <summary>
        /// Import creates a sensor of this family from one of the other family. The smart page
        /// imports from editable SPRTs and CVDs, while the SPRT and CVD pages import from the
        /// read-only smart list. The chosen sensor is fetched again by Id and opened in the target
        /// family's dialog with the second argument set to true.
        /// </summary>
        private void btnImput_Click(object sender, EventArgs e)
        {
            TemperatureSensorInfo target = null;

            switch (this.sensorCheck)
            {
                case SensorsCheck.Smart:
                    List<TemperatureSensorInfo> cvds = new List<TemperatureSensorInfo>();
                    // The variable names here do not match their contents: cvds receives editable
                    // SPRTs, and standards receives editable CVDs.
                    Dictionary<object, string> proec = SPRTRefresh(ref cvds);
                    List<TemperatureSensorInfo> standards = new List<TemperatureSensorInfo>();
                    Dictionary<object, string> pros = CVDRefresh(ref standards);

                    Dictionary<object, string> proes = new Dictionary<object, string>();

                    foreach (KeyValuePair<object, string> kv in proec)
                    {
                        proes.Add(kv.Key, kv.Value);
                    }

                    foreach (KeyValuePair<object, string> kv in pros)
                    {
                        proes.Add(kv.Key, kv.Value);
                    }

                    // The two lists are merged after their label maps, so each candidate row keeps
                    // the head it had in its own family.
                    cvds.AddRange(standards);

                    using (SensorsSelectForm siForm =
                        new SensorsSelectForm(cvds, proes))
                    {
                        siForm.Title =
                            String.Format("{0}{1}", StringsManager.GetString("DRADETO_Sensor_Import"),
                                StringsManager.GetString("DRADETO_Sensor_Smart"));
                        if (siForm.ShowDialog() == DialogResult.OK)
                        {
                            target = siForm.CurrentSensorInfo;
                        }
                    }

                    if (target != null)
                    {
                        // The selection form returns list info only, so the full sensor is loaded
                        // by Id before the dialog edits it.
                        target = TableUUTSensor.GetSensor(target.Id);
                        using (SensorsSmartInfoForm ci = new SensorsSmartInfoForm(target, true))
                        {
                            if (ci.ShowDialog() == DialogResult.OK)
                            {
                            }
                            ReloadSmarts();
                        }
                    }
                    break;
                case SensorsCheck.SPRTs:
                    List<TemperatureSensorInfo> smarts = new List<TemperatureSensorInfo>();
                    // The smart query yields read-only SPRTS and CVD sensors. Only the SPRT kinds
                    // are offered, but the full label map is passed to the selector.
                    Dictionary<object, string> prodf = SmartRefresh(ref smarts);

                    List<TemperatureSensorInfo> sprts = new List<TemperatureSensorInfo>();
                    foreach (TemperatureSensorInfo ss in smarts)
                    {
                        if (ss.Type == SensorType.SPRT || ss.Type == SensorType.SPRTS)
                            sprts.Add(ss);
                    }

                    target = null;

                    using (SensorsSelectForm siForm = new SensorsSelectForm(sprts, prodf))
                    {
                        siForm.Title =
                            String.Format("{0}{1}", StringsManager.GetString("DRADETO_Sensor_Import"),
                                StringsManager.GetString("DRADETO_Sensor_SPRT"));
                        if (siForm.ShowDialog() == DialogResult.OK)
                            target = siForm.CurrentSensorInfo;
                    }

                    if (target != null)
                    {
                        target = TableUUTSensor.GetSensor(target.Id);
                        using (SensorsSPRTInfoForm ci = new SensorsSPRTInfoForm(target as SPRTSensor, true))
                        {
                            ci.ShowDialog();
                            ReloadSPRTs();
                        }
                    }

                    break;
                case SensorsCheck.CVDs:
                    List<TemperatureSensorInfo> smartc = new List<TemperatureSensorInfo>();
                    Dictionary<object, string> prosc = SmartRefresh(ref smartc);

                    List<TemperatureSensorInfo> cvdslr = new List<TemperatureSensorInfo>();
                    foreach (TemperatureSensorInfo ss in smartc)
                    {
                        // Only read-only CVDs from the smart list are offered for import into the
                        // editable CVD list.
                        if (ss.Type == SensorType.CVD)
                            cvdslr.Add(ss);
                    }

                    target = null;

                    using (SensorsSelectForm siForm = new SensorsSelectForm(cvdslr, prosc))
                    {
                        siForm.Title =
                            String.Format("{0}{1}", StringsManager.GetString("DRADETO_Sensor_Import"),
                                StringsManager.GetString("DRADETO_Sensor_CVD"));
                        if (siForm.ShowDialog() == DialogResult.OK)
                            target = siForm.CurrentSensorInfo;
                    }

                    if (target != null)
                    {
                        target = TableUUTSensor.GetSensor(target.Id);
                        using (SensorsCVDInfoForm ci = new SensorsCVDInfoForm(target as RTDCVDSensor, true))
                        {
                            ci.ShowDialog();
                            ReloadCVDs();
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// When sensor data security is enabled and a data password is set, the password must be
        /// confirmed before the delete dialog opens; a failed check returns at once. If the stored
        /// password is empty, no prompt is made.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            switch (this.sensorCheck)
            {
                case SensorsCheck.RTDs:
                case SensorsCheck.SPRTs:
                case SensorsCheck.CVDs:
                case SensorsCheck.NTCs:
                case SensorsCheck.Smart:
                case SensorsCheck.StandardTCs:
                    if (AuthorityManager.EnabledSensorDataSecurity == true)
                    {
                        string password = AuthorityManager.DataPassword;
                        if (!string.IsNullOrEmpty(password))
                        {
                            if (!AuthorityManagerHelper.CheckPassword(password))
                            {
                                return;
                            }
                        }
                    }
                    break;
            }

            // The delete dialog receives a copy of every sensor now listed, together with the
            // family, and chooses what to remove itself; afterwards the family list is reloaded.
            using (SensorDeleteForm ci =
                    new SensorDeleteForm(currentSensors.ToArray(), sensorCheck))
            {
                ci.Title = StringsManager.GetString("DRADETO_Sensor_Delete");
                ci.ShowDialog();
            }

            switch (this.sensorCheck)
            {
                case SensorsCheck.RTDs:
                    ReloadRTDs();
                    break;
                case SensorsCheck.NTCs:
                    ReloadNTCs();
                    break;
                case SensorsCheck.CVDs:
                    ReloadCVDs();
                    break;
                case SensorsCheck.SPRTs:
                    ReloadSPRTs();
                    break;
                case SensorsCheck.Smart:
                    ReloadSmarts();
                    break;
                case SensorsCheck.StandardTCs:
                    ReloadStandardTCs();
                    break;
            }
            lbCurrentSensors.Update();
        }

        #region helper

        /// <summary>
        /// NameRepetitionCheck
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="sn">sn</param>
        /// <param name="displayMode">displayMode</param>
        /// <param name="type">SensorsCheck</param>
        /// <returns></returns>
        public static bool NameRepetitionCheck(string name, string sn, SensorDisplay displayMode, SensorsCheck type)
        {
            // Returns true when no stored sensor of the family has the same name (in name display
            // mode) or the same serial (otherwise), compared case-insensitively, and false on the
            // first clash. For example, "pt100" clashes with "PT100".
            SearchCondition p = new SearchCondition();
            p.SearchAll = false;
            p.IsReadOnlyEnable = true;
            // Only the smart family searches read-only sensors; every other family checks against
            // editable ones, matching the split used by the refresh methods.
            p.IsReadOnly = type == SensorsCheck.Smart;

            switch (type)
            {
                case SensorsCheck.RTDs:
                    p.Types.Add(SensorType.RTD);
                    break;
                case SensorsCheck.NTCs:
                    p.Types.Add(SensorType.NTC);
                    p.Types.Add(SensorType.NTC_2252);
                    break;
                case SensorsCheck.CVDs:
                    p.Types.Add(SensorType.CVD);
                    break;
                case SensorsCheck.SPRTs:
                    p.Types.Add(SensorType.SPRTS);
                    break;
                case SensorsCheck.Smart:
                    p.Types.Add(SensorType.SPRTS);
                    p.Types.Add(SensorType.CVD);
                    break;
                case SensorsCheck.StandardTCs:
                    p.Types.Add(SensorType.TINORI);
                    p.Types.Add(SensorType.TPTPE);
                    break;
            }

            List<TemperatureSensorInfo> tempSensors = TableUUTSensor.GetSensorInfo(p);
            foreach (TemperatureSensorInfo sip in tempSensors)
            {
                if (displayMode == SensorDisplay.Name)
                {
                    if (sip.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                        return false;
                }
                else
                {
                    if (sip.SN.Equals(sn, StringComparison.OrdinalIgnoreCase))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies one sensor of the current list: the user picks a row, the full sensor is fetched
        /// by Id and opened in the family dialog with the second argument set to true, and then the
        /// list is reloaded. The RTD family has no case here, so a pick on that page opens nothing.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            TemperatureSensorInfo target = null;

            using (SensorsSelectForm siForm = new SensorsSelectForm(currentSensors, sensorsType))
            {
                siForm.Title = StringsManager.GetString("DRADETO_Sensor_TitleToCopy");
                if (siForm.ShowDialog() == DialogResult.OK)
                {
                    target = siForm.CurrentSensorInfo;
                }
            }

            if (target != null)
            {
                target = TableUUTSensor.GetSensor(target.Id);

                switch (sensorCheck)
                {
                    case SensorsCheck.Smart:
                        using (SensorsSmartInfoForm ci = new SensorsSmartInfoForm(target, true))
                        {
                            ci.ShowDialog();

                            ReloadSmarts();
                        }
                        break;
                    case SensorsCheck.CVDs:
                        using (SensorsCVDInfoForm ci = new SensorsCVDInfoForm(target as RTDCVDSensor, true))
                        {
                            ci.ShowDialog();

                            ReloadCVDs();
                        }
                        break;
                    case SensorsCheck.NTCs:
                        using (SensorsNTCInfoForm ci = new SensorsNTCInfoForm(target, true))
                        {
                            ci.ShowDialog();

                            ReloadNTCs();
                        }
                        break;
                    case SensorsCheck.SPRTs:
                        using (SensorsSPRTInfoForm ci = new SensorsSPRTInfoForm(target as SPRTSensor, true))
                        {
                            ci.ShowDialog();

                            ReloadSPRTs();
                        }
                        break;
                    case SensorsCheck.StandardTCs:
                        using (SensorsStandardTCInfoForm ci = new SensorsStandardTCInfoForm(target as TCStandardSensor, true))
                        {
                            ci.ShowDialog();
                            ReloadStandardTCs();
                        }
                        break;
                }
            }
        }

        #endregion

        #region distroy program for all layer
        /// <summary>
        /// Closes windows stacked on top of the application's main menu so the user is brought back
        /// to it. It runs entirely on native window handles and ignores any error.
        /// </summary>
        internal static void BackToMain()
        {
            //reduce layer
            try
            {
                // Reused buffer of 256 characters: it first receives each window's class name,
                // then that window's caption.
                StringBuilder exename = new StringBuilder(256);
                var formTxts = new Dictionary<IntPtr, string>();

                // Enumeration starts at the top-level window captioned "DRADETO" and follows the
                // z-order from there. Windows above it are never visited.
                IntPtr hwndCur = SelreFen.OS.Native.FindWindow(null, "DRADETO");

                // Steps through following windows until GetWindow returns a zero handle, which
                // ends the walk.
                do
                {
                    hwndCur = SelreFen.OS.Native.GetWindow(hwndCur, SelreFen.OS.GW.HWNDNEXT);
                    if (hwndCur.ToInt64() == 0)
                    {
                        break;
                    }

                    SelreFen.OS.Native.GetClassName(hwndCur, exename, exename.Capacity);
                    // Only windows of this one window class are collected, each with its caption
                    // text.
                    if (exename.ToString().Equals("#NETCF_AGL_BASE_", StringComparison.OrdinalIgnoreCase))
                    {
                        SelreFen.OS.Native.GetWindowText(hwndCur, exename, exename.Capacity);
                        formTxts.Add(hwndCur, exename.ToString());
                    }
                } while (true);

                var v = formTxts.Values;
                // Gives up without closing anything if any other managed top-level window has a
                // caption outside the DRADETO_Menu, DRADETO_Setup and DRADETO_Edit families. Then only this
                // application's own menu and setup stack is unwound.
                if (v.Any(wndTxt => !Regex.IsMatch(wndTxt, @"DRADETO_(Menu|Setup|Edit).*", RegexOptions.IgnoreCase)))
                    return;

                // foreach the form which not be disposed
                foreach (var k in formTxts.Keys.Reverse())
                {
                    var fw = formTxts[k];
                    if (Regex.IsMatch(fw, @"DRADETO_Menu.*", RegexOptions.IgnoreCase))
                    {
                        break;
                    }
                    {
                        // Posts message 16 to each window passed over before the menu; posting
                        // does not wait for the target window to handle it.
                        SelreFen.OS.Native.PostMessage(k, 16, IntPtr.Zero, IntPtr.Zero);
                    }
                }
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose; the base call runs in both
            // cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnCopy = new DRADETO.Windows.Forms.ucToolButton();
            this.btnAdd = new DRADETO.Windows.Forms.ucToolButton();
            this.btnImport = new DRADETO.Windows.Forms.ucToolButton();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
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
            this.titleBar.HomeButtonVisible = true;
            //
            // toolBar
            //
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnCopy);
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Controls.Add(this.btnImport);
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            //
            // btnCopy
            //
            this.btnCopy.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnCopy.IsDownBorder = true;
            this.btnCopy.Location = new System.Drawing.Point(8, 160);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(80, 80);
            this.btnCopy.TabIndex = 5;
            this.btnCopy.TransParent = false;
            this.btnCopy.Tapped += new System.EventHandler(this.btnCopy_Click);
            //
            // btnAdd
            //
            this.btnAdd.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnAdd.IsDownBorder = true;
            this.btnAdd.Location = new System.Drawing.Point(8, 80);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 80);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.TransParent = false;
            this.btnAdd.Tapped += new System.EventHandler(this.btnAdd_Click);
            //
            // btnImport
            //
            this.btnImport.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnImport.IsDownBorder = true;
            this.btnImport.Location = new System.Drawing.Point(8, 240);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(80, 80);
            this.btnImport.TabIndex = 3;
            this.btnImport.TransParent = false;
            this.btnImport.Tapped += new System.EventHandler(this.btnImput_Click);
            //
            // btnDelete
            //
            this.btnDelete.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(8, 320);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Click);
            //
            // SensorMgrForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorMgrForm";
            this.Text = "DRADETO_Setup_SensorMgrForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
