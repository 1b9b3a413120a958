/*
 * Offers the process items of a HART menu as radio entries, optionally adding the loop current.
 * The entry whose Name matches SelectItem is drawn as checked. Tapping an entry stores its Name in
 * SelectItem and closes the dialog with OK, and the caller then reads the choice from SelectItem.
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
    /// Choice of the HART process item a channel shows: the entries of the device's process menu
    /// (named as the HartProcessItem members: PV, PVAO, PercentOfRange, SV, TV, FV) and, when
    /// asked for, the loop current the calibrator measures. Tapping an entry closes with OK and
    /// SelectItem holds its name.
    /// </summary>
    public class ProcessForm : ucForm
    {
        private readonly List<HartItemInfo> list = new List<HartItemInfo>();
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListBox pageList;

        public ProcessForm(HartMenu menu, bool withLoopCurrent, ElectricalHartChannel channel)
        {
            InitializeComponent();
            // A null menu leaves only the loop-current entry, or an empty list when that is not
            // requested.
            if (menu != null)
            {
                foreach (HartMenu child in menu.ChildMenuList)
                {
                    // Name is what gets compared with SelectItem; Label decides the text shown.
                    HartItemInfo item = new HartItemInfo(child.Name, child.Label, false);
                    list.Add(item);
                }
            }
            if (withLoopCurrent)
            {
                // Name and label are both the enum name, so this entry's text comes from the
                // DRADETO_HART_LoopCurrent string.
                string name = HartProcessItem.LoopCurrent.ToString();
                list.Add(new HartItemInfo(name, name, false));
            }
            pageList.TotalItemCount = list.Count;
        }

        /// <summary>
        /// Name of the chosen process item (set beforehand to mark the current one).
        /// </summary>
        public string SelectItem { get; set; }

        private void PageList_OnItemClicked(LBItem lbItem)
        {
            HartItemInfo item = lbItem.BindingContext as HartItemInfo;
            if (item == null) return;
            // SelectItem is overwritten before the dialog closes, so the caller reads the new
            // choice.
            SelectItem = item.Name;
            DialogResult = DialogResult.OK;
        }

        private List<object> PageList_GetPageData(int index, int count)
        {
            int num = index + count > list.Count ? list.Count - index : count;
            return list.GetRange(index, num).ConvertAll<object>(x => x);
        }

        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            HartItemInfo item = lbItem.BindingContext as HartItemInfo;
            Rectangle rect = lbItem.Rect;
            // The match ignores case, so a SelectItem of "pv" checks the PV entry.
            Image mark = string.Equals(item.Name, SelectItem, StringComparison.OrdinalIgnoreCase)
                ? ImagesManager.Radio_Checked : ImagesManager.Radio_UnChecked;
            if (mark != null)
            {
                g.DrawImage(mark, rect.Left, rect.Top + (rect.Height - mark.Height) / 2, mark.Width, mark.Height);
                // The text area starts after the mark plus a 5-pixel gap: with a 24-pixel-wide
                // mark, the text begins 29 pixels further right and is 29 pixels narrower.
                rect = new Rectangle(rect.Left + mark.Width + 5, rect.Top, rect.Width - mark.Width - 5, rect.Height);
            }
            string text = StringsManager.GetString(string.Format("DRADETO_HART_{0}", item.Label.Trim()));
            // When the lookup gives null or empty, the raw label is shown with underscores as
            // spaces, for example "Percent_Of_Range" as "Percent Of Range".
            if (string.IsNullOrEmpty(text))
                text = item.Label.Replace('_', ' ');
            g.DrawString(text, lbItem.TextFont, lbItem.TextBrush, rect, ucListBox.MiddleLeftFormat);
        }

        private void InitializeComponent()
        {
            titleBar = new ucTitleBar();
            toolBar = new ucToolBar();
            pageList = new ucListBox();
            SuspendLayout();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.LocalizableTitleKeyword = "DRADETO_HART_Process";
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
            Name = "ProcessForm";
            Text = "ProcessForm";
            ResumeLayout(false);
        }
    }
}
