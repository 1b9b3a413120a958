/*
 * Lets the user tick temperature sensors in a paged list and, after confirmation, delete the
 * ticked ones from the sensor table. The constructor copies the given array into sensors and wires
 * the list box to callbacks. PageList_GetPageData serves slices of sensors, PageList_OnDrawItem
 * paints each row, and PageList_OnItemClicked and GetTailImage keep the check images in step with
 * sensorsToDelete. OnOk_Click runs from the bottom toolbar button. It splits the ticked sensors
 * into ones still in use and free ones, deletes the free ones by Id, shrinks the list and reports
 * the in-use names. The two lists are the state these methods share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Module.Electric;
using SelreFen.Application.Core;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using DRADETO.Windows.Forms;
using System.Drawing.Imaging;
using DRADETO.Core.Settings;
using DRADETO.Core.Module;
using LBItem = DRADETO.Windows.Forms.LBItem;
using Settings = DRADETO.Core.Settings;
using SensorType = SelreFen.SensorLib.Enums.SensorType;
namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// 删除传感器
    /// </summary>
    public class SensorDeleteForm : ucForm
    {
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        #region Fileds
        private IContainer components = null;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucPanel ucPanel;
        private SensorsCheck sensorType = SensorsCheck.None;
        /// <summary>
        /// Backing list for the list box. Its Count is what lbSensor.TotalItemCount must match, so
        /// any change to it needs the count reset as well, as ClearDeletedSensors does.
        /// </summary>
        private List<TemperatureSensorInfo> sensors = new List<TemperatureSensorInfo>();
        /// <summary>
        /// Sensors the user has ticked. It drives the tail image of every row and decides what
        /// OnOk_Click acts on.
        /// </summary>
        private List<TemperatureSensorInfo> sensorsToDelete = new List<TemperatureSensorInfo>();
        private ucListBox lbSensor = new ucListBox();
        #endregion

        #region ctor
        /// <summary>
        /// 
        /// </summary>
        /// <param name="tsInfos"></param>
        /// <param name="_sensorType"></param>
        public SensorDeleteForm(TemperatureSensorInfo[] tsInfos, SensorsCheck _sensorType)
        {
            InitializeComponent();
            sensors = tsInfos.ToList();
            sensorType = _sensorType;
            SuspendLayout();
            // With DialogResult set to None, the bottom button does not supply a dialog result, so
            // a tap only runs OnOk_Click and the form stays open to show the shortened list and
            // any warning.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += OnOk_Click;
            lbSensor.Location = new System.Drawing.Point(5, 5);
            lbSensor.Size = new System.Drawing.Size(530, 425);
            lbSensor.AutoScroll = true;
            lbSensor.Parent = ucPanel;
            // The list box is told only the row count here and pulls rows on demand through
            // GetData, so no items are added to it directly.
            lbSensor.TotalItemCount = sensors.Count;
            lbSensor.GetData = PageList_GetPageData;
            lbSensor.DrawItem = PageList_OnDrawItem;
            lbSensor.OnItemClicked = PageList_OnItemClicked;
            lbSensor.Visible = true;
            lbSensor.GetTailImage = GetTailImage;
            lbSensor.Name = "lbSensor";
            ResumeLayout(false);
        }
        #endregion

        private List<object> PageList_GetPageData(int index, int count)
        {
            int total = sensors.Count;
            // Clamps the last page. With 25 sensors, index 20 and count 10 give countGet 5, so
            // items 20 to 24 are returned, boxed as object.
            int countGet = (index + count) > total ? total - index : count;
            return sensors.GetRange(index, countGet).ConvertAll(x => (object)x);
        }

        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            TemperatureSensorInfo info = lbItem.BindingContext as TemperatureSensorInfo;
            int left = lbItem.Rect.Left;
            int top = lbItem.Rect.Top;
            // Each row draws two columns: the head text across the whole row rect from its left
            // edge, and the name or SN from a fixed x of 200 at the row's top. The rect's left is
            // therefore overwritten.
            left = 200;
            string strHead = string.Empty;
            string str = info.Name;
            // For each type, SN replaces Name when the matching display setting equals
            // SensorDisplay value 1, and strHead gets the type's prefix. Read-only SPRT and CVD
            // sensors follow SmartDisplay and the Smart heads instead of their own settings. TC
            // and unlisted types keep Name with an empty head.
            switch (info.Type)
            {
                case SensorType.RTD:
                    if (Settings.SystemSettings.RTDDisplay == (Settings.SensorDisplay)1)
                    {
                        str = info.SN;
                    }
                    strHead = SensorInfosMgr.RTDHead;
                    break;
                case SensorType.SPRT:
                    {
                        if (info.IsReadOnly)
                        {
                            if (Settings.SystemSettings.SmartDisplay == (Settings.SensorDisplay)1)
                                str = info.SN;
                        }
                        else
                        {
                            if (Settings.SystemSettings.SPRTDisplay == (Settings.SensorDisplay)1)
                                str = info.SN;
                        }
                        strHead = info.IsReadOnly ? SensorInfosMgr.SmartSPRTHead : SensorInfosMgr.SPRTHead;
                        break;
                    }
                case SensorType.CVD:
                    {
                        if (info.IsReadOnly)
                        {
                            if (Settings.SystemSettings.SmartDisplay == (Settings.SensorDisplay)1)
                                str = info.SN;
                        }
                        else
                        {
                            if (Settings.SystemSettings.CVDDisplay == (Settings.SensorDisplay)1)
                                str = info.SN;
                        }
                        strHead = info.IsReadOnly ? SensorInfosMgr.SmartCVDHead : SensorInfosMgr.CVDHead;
                        break;
                    }
                case SensorType.Thermistor:
                case SensorType.THER2252:
                    if (Settings.SystemSettings.ThermistroDisplay == (Settings.SensorDisplay)1)
                    {
                        str = info.SN;
                    }
                    strHead = SensorInfosMgr.NTCHead;
                    break;
                case SensorType.TC:

                    break;
                default:
                    break;
            }
            // The head is drawn in HeadTextCustomColor, while the name uses the row's own
            // TextBrush.
            Brush b = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);
            g.DrawString(strHead, lbItem.TextFont, b, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            g.DrawString(str, lbItem.TextFont, lbItem.TextBrush, new Rectangle(left, top, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);
        }
        private void PageList_OnItemClicked(LBItem item)
        {
            TemperatureSensorInfo info = item.BindingContext as TemperatureSensorInfo;
            // Clicking toggles the sensor, so a second click on the same row unticks it. The tail
            // image is set at once so the row shows the new state without waiting for a repaint.
            if (sensorsToDelete.Contains(info))
            {
                sensorsToDelete.Remove(info);
                item.TailImage = ImagesManager.List_UnChecked;
            }
            else
            {
                sensorsToDelete.Add(info);
                item.TailImage = ImagesManager.List_Checked;
            }
        }
        /// <summary>
        /// The list box calls this when it paints a row, so rows scrolled back into view show their
        /// tick state from sensorsToDelete.
        /// </summary>
        private Image GetTailImage(LBItem item)
        {
            bool isSelected = sensorsToDelete.Contains(item.BindingContext as TemperatureSensorInfo);
            if (isSelected)
                return ImagesManager.List_Checked;
            else
                return ImagesManager.List_UnChecked;
        }
        private void OnOk_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Sensor_DeleteSensors"), StringsManager.GetString("DRADETO_Sensor_SensorLib"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                bool hasSensorInUse = false;
                List<string> lstNames = new List<string>();//use
                List<string> lstNames2 = new List<string>();//unuse
                List<string> lstIds = new List<string>();
                foreach (var info in sensorsToDelete)
                {
                    // A sensor counts as in use if either Electricity or ExternalReferenceChannel
                    // reports its Id. Such sensors are only named in the warning, and their Ids
                    // are not passed to DeleteSensors.
                    if (Electricity.Entity.IsSensorUnderUse(info.Id) || ExternalReferenceChannel.Entity.IsSensorUnderUse(info.Id))
                    {
                        hasSensorInUse = true;
                        lstNames.Add(info.Name);
                    }
                    else
                    {
                        lstNames2.Add(info.Name);
                        lstIds.Add(info.Id.ToString());
                    }
                }
                // DeleteSensors gets only the free sensors' Ids, as strings, and the list is
                // refreshed only when it returns nonzero. If nothing was ticked, an empty array is
                // passed.
                if (TableUUTSensor.DeleteSensors(lstIds.ToArray()) != 0)
                {
                    // This must run before sensorsToDelete.Clear(), because ClearDeletedSensors
                    // walks sensorsToDelete to decide which rows to remove.
                    ClearDeletedSensors();
                }
                // The ticks are reset after every confirmed run, whatever DeleteSensors returned.
                sensorsToDelete.Clear();
                if (hasSensorInUse)
                {
                    string errorInfo = string.Empty;
                    if (lstNames.Count > 0)
                    {
                        for (int i = 0; i < lstNames.Count; i++)
                        {
                            // Each in-use name goes on its own line after the MsgInUse text; names
                            // A and B give the message followed by "\r\nA\r\nB".
                            errorInfo += "" + "\r\n" + lstNames[i];
                        }
                    }
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Sensor_MsgInUse") + errorInfo, this.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Removes each ticked sensor from sensors, then resets TotalItemCount and calls Update so
        /// the list box pages against the shorter list.
        /// </summary>
        private void ClearDeletedSensors()
        {
            foreach (TemperatureSensorInfo info in sensorsToDelete)
            {
                if (sensors.Contains(info)) sensors.Remove(info);
            }
            lbSensor.TotalItemCount = sensors.Count;
            lbSensor.Update();
        }


        #region Overrides

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The null check lets base disposal run even when no container was created, and
            // components is never assigned in the shown code.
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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.ucPanel = new DRADETO.Windows.Forms.ucPanel();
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
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // ucPanel
            // 
            this.ucPanel.AutoScroll = true;
            this.ucPanel.Location = new System.Drawing.Point(0, 60);
            this.ucPanel.Name = "ucPanel";
            this.ucPanel.Size = new System.Drawing.Size(540, 420);
            // 
            // SensorDeleteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucPanel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorDeleteForm";
            this.Text = "DRADETO_Setup_SensorDeleteForm";
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
