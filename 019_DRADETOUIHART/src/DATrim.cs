/*
 * Lists the two D/A trim kinds, zero first and gain second. For the tapped kind it opens a
 * DAService dialog on the given HART channel and disposes it once it closes. The list box pages
 * through the fixed list via GetData and draws each entry from a localized string keyed by the
 * enum name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.HART
{
    /// <summary>
    /// D/A trim menu: trims the transmitter's 4 mA (zero) or 20 mA (gain) output against the
    /// current the calibrator measures, each through DAService.
    /// </summary>
    public class DATrim : ucForm
    {
        private readonly ElectricalHartChannel hartChannel;
        /// <summary>
        /// Fixed order of the menu; its count is given to the list box as TotalItemCount in the
        /// constructor.
        /// </summary>
        private readonly List<DAType> list = new List<DAType>() { DAType.DA_Zero, DAType.DA_Gain };
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListBox pageList;

        public DATrim(ElectricalHartChannel channel)
        {
            hartChannel = channel;
            InitializeComponent();
            pageList.TotalItemCount = list.Count;
        }

        private void PageList_OnItemClicked(LBItem lbItem)
        {
            // BindingContext holds the DAType that GetPageData handed to the list box for this
            // row.
            using (DAService service = new DAService((DAType)lbItem.BindingContext, hartChannel))
            {
                service.ShowDialog();
            }
        }

        private List<object> PageList_GetPageData(int index, int count)
        {
            // Clamps the page to the end of the list: with 2 entries, index 0 and count 10 give 2
            // items.
            int num = index + count > list.Count ? list.Count - index : count;
            return list.GetRange(index, num).ConvertAll<object>(x => x);
        }

        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            // The key is built from the enum name, for example DRADETO_HART_DA_Zero.
            string text = StringsManager.GetString(string.Format("DRADETO_HART_{0}", lbItem.BindingContext));
            g.DrawString(text, lbItem.TextFont, lbItem.TextBrush, lbItem.Rect, ucListBox.MiddleLeftFormat);
        }

        private void InitializeComponent()
        {
            titleBar = new ucTitleBar();
            toolBar = new ucToolBar();
            pageList = new ucListBox();
            SuspendLayout();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.LocalizableTitleKeyword = "DRADETO_HART_DA_Trim";
            titleBar.Title = "D/A Trim";
            toolBar.Dock = DockStyle.Right;
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.TitleButtons = TitleButtons.Top;
            toolBar.BottomButton.Visible = false;
            pageList.Location = new Point(5, 61);
            pageList.Size = new Size(530, 419);
            pageList.ItemHeight = 50;
            pageList.GetData = new ucListBox.GetDataHandler(PageList_GetPageData);
            pageList.DrawItem = new ucListBox.DrawItemHandler(PageList_OnDrawItem);
            pageList.OnItemClicked = new ucListBox.OnItemClickedHanlder(PageList_OnItemClicked);
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(640, 480);
            Controls.Add(pageList);
            Controls.Add(toolBar);
            Controls.Add(titleBar);
            FormBorderStyle = FormBorderStyle.None;
            Name = "DATrim";
            Text = "DATrim";
            ResumeLayout(false);
        }
    }
}
