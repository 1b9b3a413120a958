/*
 * Lists instrument headers in a paged list box and deletes either the ticked ones or all of them
 * after a confirmation dialog. The list box pulls rows through GetData, paints them with DrawItem
 * and asks GetTailImage whether a row shows a tick. OnItemClicked adds or removes headers in
 * selectedItems, which btnDelete_Click turns into Ids to delete. When
 * InstrumentManager.IsSearchState is set, both the row count and the rows come from the search
 * condition; otherwise they cover every instrument.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Windows;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization.DIInstruments;
using SelreFen.Application.Core;


namespace DRADETO.UI.Documenting.Instrument {
    public partial class InstrumentDeleteMgrForm : ucForm {

        private ucListBox _listBox = null;
        /// <summary>
        /// The constructor replaces this default with the caller's condition, which the count and
        /// paging queries then use.
        /// </summary>
        private InstrumentSearchCondition searchCondition = new InstrumentSearchCondition();
        /// <summary>
        /// Entries are matched by Id when removed or looked up, so a reloaded header object for the
        /// same instrument is still found.
        /// </summary>
        private List<DIInstrumentHeader> selectedItems = new List<DIInstrumentHeader>();
        public InstrumentDeleteMgrForm(InstrumentSearchCondition _searchCondition) {
            InitializeComponent();

            SuspendLayout();

            // 初始化 按钮图标

            this.toolBar.BottomButton.Image = ImagesManager.File_Delete;
            // The tool bar's bottom button deletes only the ticked instruments; the select-all
            // button is wired to delete-all in the designer code.
            this.toolBar.BottomButton.Tapped += new EventHandler(this.btnDelete_Click);
            this.btnDeleteAll.Image = ImagesManager.File_SelectAll;

            searchCondition = _searchCondition;

            // The list box fetches and draws rows through these callbacks, so it holds no data of
            // its own.
            _listBox = new ucListBox(true);
            _listBox.ItemStyle = ListItemStyle.TwoLevelText;
            _listBox.GetData = GetData;
            _listBox.DrawItem = DrawItem;
            _listBox.OnItemClicked = OnItemClicked;
            _listBox.GetTailImage = GetTailImage;

            _listBox.Location = new System.Drawing.Point(0, 60);
            _listBox.Size = new System.Drawing.Size(540, 420);
            _listBox.Visible = true;
            // The total must come from the same source GetData reads, or the list would page past
            // the rows that exist.
            if (InstrumentManager.IsSearchState)
                _listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(searchCondition);
            else
                _listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();
            _listBox.Parent = this;
            _listBox.Update();

            this.ResumeLayout(false);
        }

        private void btnDelete_Click(object sender, EventArgs e) { 

            // Only the Ids are needed by the delete call.
            List<Guid> instrumentList = new List<Guid>();
            for (int i = 0; i < this.selectedItems.Count; i++) {  
                instrumentList.Add(this.selectedItems[i].Id);
            }
            
            // With nothing ticked, no dialog is shown and nothing happens.
            if (instrumentList != null && instrumentList.Count > 0) {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteSelectedInstruments"),
                        StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) ==
                    DialogResult.OK) {
                    // The Guids are passed as strings.
                    InstrumentManager.DeleteInstruments(instrumentList.ConvertAll<string>(x => x.ToString()).ToArray());
                    // The count is read again after deleting, and the scroll position returns to
                    // the top so it cannot point past the shorter list.
                    if (InstrumentManager.IsSearchState)
                        _listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(searchCondition);
                    else
                        _listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();
                    _listBox.ScrollerPos = 0;
                    _listBox.Update();

                    // Cleared only after a confirmed delete; cancelling keeps the ticks.
                    selectedItems.Clear();
                }
            }
        }

        private void DrawItem(Graphics g, LBItem lbItem) {
            // The rightmost 10 pixels of the row are left unused.
            Rectangle textRect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);

            DIInstrumentHeader tk = lbItem.BindingContext as DIInstrumentHeader;
            Font f = lbItem.TextFont, f2 = lbItem.SecondTextFont;
            Brush b = lbItem.TextBrush;

            // Splits the row into a two-by-two grid: name over category on the left, serial number
            // over creation time on the right. A 540-pixel row gives 530; with a 50-pixel tail
            // image, xx is 240, and an 80-pixel height gives yy 40.
            int xx = (textRect.Width - lbItem.TailImage.Width) / 2;
            int yy = textRect.Height / 2;

            g.DrawString(tk.Name, f, b, new Rectangle(textRect.Left + 4, textRect.Top, xx, yy), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription(tk.Category)), f2, b, new Rectangle(textRect.Left + 4, textRect.Top + yy, xx, yy), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);

            // The right column starts at xx, so both columns are xx wide.
            g.DrawString(tk.SN, f, b, new Rectangle(textRect.Left + xx, textRect.Top, xx, yy), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
            g.DrawString(DateTimeEx.ToDateTimeString(tk.CreateTime, " "), f2, b, new Rectangle(textRect.Left + xx, textRect.Top + yy, xx, yy), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
        }

        /// <summary>
        /// Returns count headers starting at index, each cast to object as the list box expects.
        /// </summary>
        private List<object> GetData(int index, int count) {
            List<object> resultList = null;
            if (InstrumentManager.IsSearchState)
                resultList = InstrumentManager.LoadSearchInstrumentHeaders(index, count, searchCondition).ConvertAll<object>(task => task);
            else
                resultList = InstrumentManager.LoadInstrumentHeaders(index, count).ConvertAll<object>(task => task);
            return resultList;
        }

        /// <summary>
        /// The current tail image decides the toggle: unticked becomes ticked and is added,
        /// anything else becomes unticked and is removed by Id.
        /// </summary>
        private void OnItemClicked(LBItem item) {
            if (item.TailImage == ImagesManager.List_UnChecked) {
                item.TailImage = ImagesManager.List_Checked;
                this.selectedItems.Add(item.BindingContext as DIInstrumentHeader);
            } else {
                item.TailImage = ImagesManager.List_UnChecked;
                DIInstrumentHeader header = item.BindingContext as DIInstrumentHeader;
                this.selectedItems.RemoveAll(x => header != null && x.Id == header.Id);
            }
        }

        private Image GetTailImage(LBItem item) {
            // A row fetched again shows ticked when its instrument is already in the selection.
            DIInstrumentHeader header = item.BindingContext as DIInstrumentHeader;
            if (header != null && this.selectedItems.Exists(x => x.Id == header.Id))
                return ImagesManager.List_Checked;
            return ImagesManager.List_UnChecked;
        }

        /// <summary>
        /// Calls DeleteAll without the ticked items or the search condition, empties the list, and
        /// sets DialogResult to OK.
        /// </summary>
        private void btnDeleteAll_Click(object sender, EventArgs e) {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteAllInstruments"), StringsManager.GetString("DRADETO_Task_Title"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) {               
                InstrumentManager.DeleteAll();
                _listBox.TotalItemCount = 0;
                _listBox.ScrollerPos = 0;

                DialogResult = DialogResult.OK;
            }
        }
    }
}
