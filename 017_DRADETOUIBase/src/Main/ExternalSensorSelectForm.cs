/*
 * Shows a dialog that lists reference sensors read from the sensor table and returns the one the
 * user taps. SensorsRefresh queries TableUUTSensor for the types chosen by the constructor's
 * ReferenceSensorType. It fills a list and a matching dictionary of type headers. The paged list
 * box pulls rows from that list through PageList_GetPageData and draws each one through
 * PageList_OnDrawItem. A tap goes straight to btnDone_Click, which reloads the full sensor by Id
 * into CurrentSensor and sets DialogResult to OK. The edit button opens a sensor-type form and
 * then rebuilds the list.
 */
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.UI.Base.Sensors;
using DRADETO.Windows.Forms;
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Linq;
using SelreFen.SensorLib;
using SelreFen.SensorLib.Enums;
using DRADETO.Core.Settings;
using DRADETO.Resources;
using SelreFen.SensorLib.DataAccess;

namespace DRADETO.UI.Base.Main
{
    public class ExternalSensorSelectForm : ucForm
    {
        #region Properties

        public string Title
        {
            get
            {
                return titleBar.Title;
            }
            set
            {
                titleBar.Title = value;
            }
        }

        /// <summary>
        /// Null until btnDone_Click succeeds; it holds the record reloaded by Id, not the list
        /// entry that was tapped.
        /// </summary>
        public TemperatureSensorInfo CurrentSensor
        {
            get { return currentSensor; }
        }

        #endregion

        #region Private Properties

        private ucRadioButton[] rbSesnors = null;
        private List<TemperatureSensorInfo> sensors = new List<TemperatureSensorInfo>();
        /// <summary>
        /// Maps each listed sensor to the header text drawn at the left of its row; SensorsRefresh
        /// adds an entry for every sensor it puts in sensors, so the draw handler can index it
        /// directly.
        /// </summary>
        private Dictionary<TemperatureSensorInfo, string> sensorsType = new Dictionary<TemperatureSensorInfo, string>();
        /// <summary>
        /// The list entry last picked by a tap or a radio button; btnDone_Click reads only its Name
        /// and Id.
        /// </summary>
        private TemperatureSensorInfo currentSensorName = null;
        private TemperatureSensorInfo currentSensor = null;
        private ucListBox lbCurrentSensors = new ucListBox();

        #endregion

        /// <summary>
        /// Decides which sensor types SensorsRefresh asks for; the constructor replaces this
        /// initial value with its argument.
        /// </summary>
        private readonly ReferenceSensorType _refType = ReferenceSensorType.SPRT;

        #region Constructor

        public ExternalSensorSelectForm(ReferenceSensorType refType)
        {
            InitializeComponent();
            _refType = refType;
            // Must run before TotalItemCount is set below, because that assignment reads
            // sensors.Count to size the list box.
            SensorsRefresh();

            this.SuspendLayout();

            toolBar.BottomButton.Visible = false;
            btnEdit.Image = ImagesManager.Edit;

            // Placed at 5,5 inside the 540 by 425 panel, so 5 + 530 = 535 and 5 + 420 = 425 keep
            // it within the panel's width and height.
            lbCurrentSensors.Location = new System.Drawing.Point(5, 5);
            lbCurrentSensors.Size = new System.Drawing.Size(530, 420);
            lbCurrentSensors.AutoScroll = true;
            lbCurrentSensors.Parent = panel;
            lbCurrentSensors.TotalItemCount = this.sensors.Count;
            // The list box gets its rows, draws them and reports taps through these callbacks, and
            // each callback works off the sensors list.
            lbCurrentSensors.GetData = new ucListBox.GetDataHandler(PageList_GetPageData);
            lbCurrentSensors.DrawItem = new ucListBox.DrawItemHandler(PageList_OnDrawItem);
            lbCurrentSensors.OnItemClicked = new ucListBox.OnItemClickedHanlder(PageList_OnItemClicked);
            lbCurrentSensors.Visible = true;
            lbCurrentSensors.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            lbCurrentSensors.Name = "lbCurrentSensors";


            this.ResumeLayout(false);
        }

        #endregion

        #region Handlers

        private void TopButton_Click(object sender, EventArgs e)
        {
            // Leaves CurrentSensor untouched, so cancelling reports no new choice.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }


        #endregion

        #region PageList Handlers

        private List<object> PageList_GetPageData(int index, int count)
        {
            int total = sensors.Count;
            // Clamps the page to the end of the list: with 7 sensors, index 5 and count 5 give c =
            // 7 - 5 = 2, so only the last two sensors are returned.
            int c = index + count > total ? total - index : count;
            List<TemperatureSensorInfo> list = sensors.GetRange(index, c);
            // Each sensor is boxed as object for the list box; the draw and click handlers cast
            // BindingContext back to TemperatureSensorInfo.
            return list.ConvertAll(x => (object)x);
        }

        private void PageList_OnDrawItem(System.Drawing.Graphics g, LBItem lbItem)
        {

            TemperatureSensorInfo sensorInfo = lbItem.BindingContext as TemperatureSensorInfo;

            int x = lbItem.Rect.Left;
            int y = lbItem.Rect.Top;

            // The name column always starts at x = 200, whatever the row's left edge, which leaves
            // the left part of the row for the type header.
            x = 200;

            if (sensorInfo != null)
            {
                Brush bb = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);
                // The type header is drawn across the whole row rectangle, left-aligned, in the
                // header colour from SensorInfosMgr.
                g.DrawString(sensorsType[sensorInfo], lbItem.TextFont, bb, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);

                // By default the row shows the sensor's Name; only SPRT and CVDR sensors switch to
                // the serial number when their display setting is SN.
                string showName = sensorInfo.Name;

                //是SPRT或CVD再获取相应显示设置
                if (sensorInfo.Type == SensorType.SPRT && SystemSettings.SPRTDisplay == SensorDisplay.SN)
                {
                    showName = sensorInfo.SN;
                }
                else if (sensorInfo.Type == SensorType.CVDR && SystemSettings.CVDDisplay == SensorDisplay.SN)
                {
                    showName = sensorInfo.SN;
                }
                g.DrawString(showName, lbItem.TextFont, lbItem.TextBrush, new System.Drawing.Rectangle(x, y, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);
            }
        }


        private void PageList_OnItemClicked(LBItem item)
        {
            this.currentSensorName = item.BindingContext as TemperatureSensorInfo;
            // A tap both records the choice and confirms it, so the user needs no separate done
            // step.
            btnDone_Click(this, new System.EventArgs());
        }

        private static System.Drawing.Image GetTailImage(LBItem item)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// For CVDR and SPRT sensors, returns the Name when that type's display setting is Name and
        /// the SN otherwise; any other type yields an empty string.
        /// </summary>
        private static string GetShowName(TemperatureSensorInfo info)
        {
            if (info.Type == SensorType.CVDR)
            {
                return DRADETO.Core.Settings.SystemSettings.CVDDisplay == SensorDisplay.Name ? info.Name : info.SN;
            }
            else if (info.Type == SensorType.SPRT)
            {
                return DRADETO.Core.Settings.SystemSettings.SPRTDisplay == SensorDisplay.Name ? info.Name : info.SN;
            }
            else
                return string.Empty;
        }

        #region Private Methods
        private void ExternalSensorSelectForm_Click(object sender, EventArgs e)
        {
            // Takes the sensor from the radio button's Tag; this only records the choice and does
            // not confirm it.
            this.currentSensorName = (sender as ucRadioButton).Tag as TemperatureSensorInfo;
        }

        private void SensorsRefresh()
        {
            // Both collections are cleared first, so a refresh after editing replaces the rows
            // instead of appending to them.
            sensors.Clear();
            sensorsType.Clear();
            SearchCondition condition = new SearchCondition();
            condition.SearchAll = false;
            condition.IsReadOnly = false;
            condition.IsReadOnlyEnable = true;
            // An SPRT reference asks for CVDR and SPRT sensors, and a TC reference asks for the
            // three thermocouple kinds; any other value adds no type.
            switch (_refType)
            {
                case ReferenceSensorType.SPRT:
                    condition.Types.Add(SensorType.CVDR);
                    condition.Types.Add(SensorType.SPRT);
                    break;
                case ReferenceSensorType.TC:
                    condition.Types.Add(SensorType.Thermocouple);
                    condition.Types.Add(SensorType.StandardTC);
                    condition.Types.Add(SensorType.KatashevStandardTC);
                    break;
            }
            TemperatureSensorInfo[] tArray = TableUUTSensor.GetSensorInfo(condition).ToArray();
            foreach (var t in tArray)
            {
                // Sensors of any other type are skipped, which keeps sensors and sensorsType in
                // step; Dictionary.Add throws if the same key is added twice.
                switch (t.Type)
                {
                    case SensorType.SPRT:
                        sensors.Add(t);
                        sensorsType.Add(t, SensorInfosMgr.SPRTHead);
                        break;
                    case SensorType.CVDR:
                        sensors.Add(t);
                        sensorsType.Add(t, SensorInfosMgr.CVDHead);
                        break;
                    case SensorType.Thermocouple:
                        sensors.Add(t);
                        sensorsType.Add(t, SensorInfosMgr.TCHead);
                        break;
                    case SensorType.StandardTC:
                    case SensorType.KatashevStandardTC:
                        sensors.Add(t);
                        sensorsType.Add(t, SensorInfosMgr.STCHead);
                        break;
                }
            }

        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // Confirms only when the chosen entry has a non-empty Name; otherwise an error sound
            // plays and DialogResult is left unset.
            if (!string.IsNullOrEmpty(this.currentSensorName.Name))
            {
                // Reloads the full record by Id instead of returning the list entry.
                this.currentSensor = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(this.currentSensorName.Id);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                Core.Sound.Error();
            }
        }

        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            // The flags passed to the type form come from
            // ExternalReferenceChannel.Entity.RefSensorType; a type other than SPRT or TC leaves
            // them at None.
            SensorsCheck check = SensorsCheck.None;
            switch (ExternalReferenceChannel.Entity.RefSensorType)
            {
                case ReferenceSensorType.SPRT:
                    check = SensorsCheck.SPRTs | SensorsCheck.CVDs;
                    break;
                case ReferenceSensorType.TC:
                    check = SensorsCheck.StandardTCs;
                    break;
            }
            using (var f = new SensorsTypeSelectForm(check))
            {
                f.ShowDialog();
                // Once the form closes, the list is reloaded and TotalItemCount is reset, so the
                // list box pages over the new count.
                this.SensorsRefresh();
                this.SuspendLayout();
                this.lbCurrentSensors.TotalItemCount = this.sensors.Count;
                this.lbCurrentSensors.Update();
                this.ResumeLayout(false);
            }
        }
        #endregion

        #region Designer

        private ucPanel panel;
        private ucToolButton btnEdit;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container when called with disposing true, then lets the
        /// base class release the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 640 by 480 borderless layout: a title bar at the top, the 540-wide panel below
        /// it at y = 55, and the tool bar docked on the right holding the edit button, whose Tapped
        /// event goes to btnEdit_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.btnEdit = new DRADETO.Windows.Forms.ucToolButton();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // btnEdit
            // 
            this.btnEdit.IsDownBorder = true;
            this.btnEdit.Location = new System.Drawing.Point(12, 84);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(80, 80);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.TransParent = true;
            this.btnEdit.Tapped += new System.EventHandler(this.btnEdit_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 4;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnEdit);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // ExternalSensorSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Border = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExternalSensorSelectForm";
            this.Text = "DRADETO_Setup_ExternalSensorSelectForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
