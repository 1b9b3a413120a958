/*
 * Shows stored power quality records in a paged list and lets the user add, view and delete them.
 * The base RecordsForm gets its count, page loading and deletion as delegates to
 * PowerQualityDataManager. This class supplies only row drawing, the detail dialog and the record
 * button. Recording reads the controller board's live data at tap time, then reloads the list so
 * the new record appears.
 */
using System;
using System.Drawing;

using DRADETO.Apps.AppBase;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.Application.Core;

namespace DRADETO.Apps.PowerQuality
{
    /// <summary>
    /// Lists the power quality records, newest first. The add button records the supply the controller
    /// board measures now; a tap on a row shows it; the delete manager removes the checked rows.
    /// </summary>
    public class PowerQualityForm : RecordsForm<PowerInfo>
    {
        /// <summary>
        /// The base constructor stores these three delegates and calls them to count rows, load a
        /// page and delete each checked row by its Guid.
        /// </summary>
        public PowerQualityForm()
            : base("DRADETO_Applications_PowerQuality", PowerQualityDataManager.GetCount,
                PowerQualityDataManager.LoadHeadPage, info => PowerQualityDataManager.DeleteInfo(info.Guid))
        {
            SuspendLayout();
            this.titleBar.Title = StringsManager.GetString("DRADETO_Applications_PowerQuality");
            this.titleBar.HomeButtonVisible = true;
            // The delete button moves to make room for the record button added below it.
            this.btnDelete.Location = new Point(10, 160);
            AddToolButton("btnRecord", ImagesManager.Add, 80, 1, btnRecord_Tapped);
            ResumeLayout(false);
        }

        protected override void DrawRecord(Graphics g, LBItem item, PowerInfo info, Rectangle rect)
        {
            // Each row is split into two equal halves: date and time on the left, voltage and
            // frequency on the right. In a 400-pixel row each half is 200 pixels wide.
            int half = rect.Width / 2;
            g.DrawString(info.RecordDate.ToDateTimeString(" "), item.TextFont, item.TextBrush, new Rectangle(rect.Left, rect.Top, half, rect.Height), ucListBox.MiddleLeftFormat);
            // The list shows one decimal for voltage and two for frequency, and the detail dialog
            // shows three, so 229.96 V appears as 230.0V in the row.
            g.DrawString(string.Format("{0:0.0}V  {1:0.00}Hz", info.SupplyVoltage, info.ACFrequency), item.SecondTextFont, item.TextBrush, new Rectangle(rect.Left + half, rect.Top, half, rect.Height), ucListBox.MiddleRightFormat);
        }

        protected override void ShowDetail(PowerInfo info)
        {
            // The record is read again by Guid so the dialog shows stored values. If it has been
            // deleted since the page loaded, no dialog appears.
            info = PowerQualityDataManager.LoadInfo(info.Guid);
            if (info == null)
            {
                return;
            }
            string content = string.Format("{0}\r\n{1}: {2:0.000} V\r\n{3:0.000} A\r\n{4:0.000} Hz",
                info.RecordDate.ToDateTimeString(" "),
                StringsManager.GetString("DRADETO_Applications_PowerQuality_SupplyPower"),
                info.SupplyVoltage, info.SupplyCurrent, info.ACFrequency);
            using (ShowContentForm form = new ShowContentForm(this.titleBar.Title, content))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Records the supply voltage, current and frequency of the controller board's last live data.
        /// </summary>
        private void btnRecord_Tapped(object sender, EventArgs e)
        {
            PowerInfo info = new PowerInfo();
            // The "N" format gives 32 hex digits with no hyphens, which is the key used later to
            // load and delete this record.
            info.Guid = Guid.NewGuid().ToString("N");
            info.RecordDate = DateTime.Now;
            info.SupplyVoltage = LiveData.ControlRelatedData.SupplyVoltage;
            info.SupplyCurrent = LiveData.ControlRelatedData.SupplyCurrent;
            info.ACFrequency = LiveData.DiagnosisData.ACFrequency;
            PowerQualityDataManager.AddPowerInfo(info);
            // Reload re-reads the list so the new record shows; the form does not add it to the
            // current page itself.
            Reload();
        }
    }
}
