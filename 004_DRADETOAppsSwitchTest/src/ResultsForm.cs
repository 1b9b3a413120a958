/*
 * Adapts the generic RecordsForm to switch test results. The base constructor gets the data
 * manager's count, page loader and delete-by-Guid functions. This class supplies only how one
 * record is drawn and what a tap does. A tap reloads the full result by Guid before opening its
 * detail.
 */
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Apps.AppBase;
using DRADETO.Windows.Forms;

using SelreFen.Application.Core;

namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// List of the stored switch test results, newest first. A tap opens the result's detail; the
    /// delete manager removes the checked results.
    /// </summary>
    public class ResultsForm : RecordsForm<SwitchInfo>
    {
        /// <param name="deletable">True offers the delete manager.</param>
        public ResultsForm(bool deletable)
            : base("DRADETO_Applications_SwitchTest", SwitchTestDataManager.GetCount,
                SwitchTestDataManager.LoadHeadPage, info => SwitchTestDataManager.DeleteInfo(info.Guid))
        {
            // Set after the base constructor, replacing the title it configured.
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_Results";
            this.titleBar.Title = "Results";
            // When deletable is false, the delete button is shown but disabled.
            this.btnDelete.Enabled = deletable;
        }

        protected override void DrawRecord(Graphics g, LBItem item, SwitchInfo info, Rectangle rect)
        {
            // The row is split into quadrants: name top-left, operator bottom-left, note
            // top-right, start time bottom-right. For example, a 500×60 rectangle gives four
            // 250×30 cells.
            int halfWidth = rect.Width / 2;
            int halfHeight = rect.Height / 2;
            g.DrawString(info.Name, item.TextFont, item.TextBrush, new Rectangle(rect.Left, rect.Top, halfWidth, halfHeight), ucListBox.MiddleLeftFormat);
            g.DrawString(info.Operator, item.SecondTextFont, item.TextBrush, new Rectangle(rect.Left, rect.Top + halfHeight, halfWidth, halfHeight), ucListBox.MiddleLeftFormat);
            g.DrawString(info.Note, item.SecondTextFont, item.TextBrush, new Rectangle(rect.Left + halfWidth, rect.Top, halfWidth, halfHeight), ucListBox.MiddleRightFormat);
            g.DrawString(info.StartTime.ToDateTimeString(" "), item.SecondTextFont, item.TextBrush, new Rectangle(rect.Left + halfWidth, rect.Top + halfHeight, halfWidth, halfHeight), ucListBox.MiddleRightFormat);
        }

        protected override void ShowDetail(SwitchInfo info)
        {
            // The listed entry is reloaded by Guid; when nothing comes back, for example after it
            // was removed, the tap is ignored.
            info = SwitchTestDataManager.LoadInfo(info.Guid);
            if (info == null)
            {
                return;
            }
            using (ResultDetailForm form = new ResultDetailForm(info))
            {
                // The detail form closes with OK when it deleted the result.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    Reload();
                }
            }
        }
    }
}
