/*
 * Lists stored result headers that match a search condition, and lets the user narrow that search,
 * open one result in detail, or pick results to delete or export. The constructor builds the
 * condition from the saved SearchProfile settings. Each filter tap handler writes its new value
 * both into _searchCondition and back into SearchProfile, then calls RefreshSearchItem to relabel
 * the four filter buttons and recount the list. The list box fetches pages of headers on demand
 * through GetData and draws four columns whose fields come from the profile's button types. The
 * IsDeleteStyle and IsExportStyle setters rewire the toolbar buttons' Tapped handlers, switch the
 * row style and clear the shared selectedItems list; the top button leaves either mode before it
 * will close the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Documenting;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Serialization.DIResults;
using DRADETO.Resources.Themes;
using DRADETO.UI.Documenting.Results;
using SelreFen.IO;
using SelreFen.IO.Log;
using SelreFen.OS;
using DRADETO.Core;

namespace DRADETO.UI.Documenting.Datas
{
    /// <summary>
    /// Full-screen result browser with no border, built on ucForm; the designer part at the end
    /// places four label and button pairs across the top, the toolbar on the right and, at run
    /// time, the list box below.
    /// </summary>
    public class DataMgrForm : ucForm
    {
        /// <summary>
        /// Created by InitialListBox; the mode setters skip their list updates while this is still
        /// null.
        /// </summary>
        ucListBox _listBox = null;
        /// <summary>
        /// The live filter passed to every ResultManager count, page load and export-all query.
        /// btnEditSearchItem_Tapped and lbl_Tapped replace it with a fresh, empty condition.
        /// </summary>
        ResultSearchCondition _searchCondition = null;

        /// <summary>
        /// Four columns: entry i pairs lbl(i+1) and btn(i+1) with the SearchType shown in that
        /// column, which RefreshSearchItem rereads from SearchProfile.Btn(i+1)Type.
        /// </summary>
        SearchItem[] _items = null;
        /// <summary>
        /// Results checked in delete or export mode. Every assignment to either mode flag clears
        /// it, so a selection never carries over from one mode into the other.
        /// </summary>
        List<DIResult> selectedItems = new List<DIResult>();

        /// <summary>
        /// The order of the setup calls matters: _items must exist before RefreshSearchItem,
        /// _searchCondition before InitialListBox (which counts results against it), and the list
        /// box before the mode setters, so that they can switch its row style.
        /// </summary>
        public DataMgrForm()
        {
            InitializeComponent();

            #region Style
            // The labels are made opaque so that the theme back color is actually painted behind
            // their text.
            lbl1.TransParent = lbl2.TransParent = lbl3.TransParent = lbl4.TransParent = false;
            lbl1.BackColor = lbl2.BackColor = lbl3.BackColor = lbl4.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lbl1.BackColor = lbl2.BackColor = lbl3.BackColor = lbl4.ForeColor = ThemesManager.Theme.LableTitleForeColor;

            #region Title

            // With DialogResult None, tapping the top button does not close the form by itself;
            // TopButton_Tapped decides between leaving a mode and closing.
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);
            toolBar.TopButton.Image = ImagesManager.Back;

            #endregion

            #region Search Items

            #region Label Item

            // The four header labels share one font, show their text before the search image, and
            // use green text.
            lbl1.Font = lbl2.Font = lbl3.Font = lbl4.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            lbl1.TextImageRelationStyle = lbl2.TextImageRelationStyle = lbl3.TextImageRelationStyle = lbl4.TextImageRelationStyle = TextImageRelationStyle.TextBeforeImage;

            lbl1.Image = lbl2.Image = lbl3.Image = lbl4.Image = ImagesManager.Title_Search;
            lbl1.ForeColor = lbl2.ForeColor = lbl3.ForeColor = lbl4.ForeColor = Color.Green;
            // This is the last assignment to the labels' BackColor in the constructor, so LineClr
            // is the color in effect.
            lbl1.BackColor = lbl2.BackColor = lbl3.BackColor = lbl4.BackColor = ThemeResourceManager.Theme.LineClr;

            #endregion

            #region Btn Item

            // The filter value buttons below the labels get the same font and the active menu-item
            // back color.
            btn1.Font = btn2.Font = btn3.Font = btn4.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);

            btn1.BackColor = btn2.BackColor = btn3.BackColor = btn4.BackColor = ThemesManager.Theme.MenuItemActivedBackClr;
            #endregion

            #endregion

            #endregion

            // Each SearchItem starts with the profile's current type for its column;
            // RefreshSearchItem assigns the types again and fills in the text.
            _items = new SearchItem[4];
            _items[0] = new SearchItem(SearchProfile.Btn1Type, this.lbl1, this.btn1);
            _items[1] = new SearchItem(SearchProfile.Btn2Type, this.lbl2, this.btn2);
            _items[2] = new SearchItem(SearchProfile.Btn3Type, this.lbl3, this.btn3);
            _items[3] = new SearchItem(SearchProfile.Btn4Type, this.lbl4, this.btn4);

            // Paired with ResumeLayout(false) further down; false means no layout pass is forced
            // when the pairing ends.
            this.SuspendLayout();

            InitialSearchCondition();
            InitialListBox();

            // Setting both flags to false runs each setter's browse-mode branch. That branch
            // attaches btnEditSearchItem_Tapped to the bottom button, btnDeleteMgr_Tapped to
            // btnDelete and btnExportMgr_Tapped to btnExport. InitializeComponent wires none of
            // these three.
            IsDeleteStyle = false;
            IsExportStyle = false;

            RefreshSearchItem();

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Acts as a back button. In delete or export mode it only returns to browse mode.
        /// Otherwise it sets DialogResult to Cancel, which closes the form when it was shown with
        /// ShowDialog.
        /// </summary>
        private void TopButton_Tapped(object sender, EventArgs e)
        {
            if (IsDeleteStyle || IsExportStyle)
            {
                SuspendLayout();

                // Both setters clear selectedItems and set the row style back to Text; the Update
                // afterwards repaints the list once the layout resumes.
                IsDeleteStyle = false;
                IsExportStyle = false;
                _listBox.Update();

                ResumeLayout();
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        #region Search Conditions
        /// <summary>
        /// Copies the saved profile into a new condition. Text filters are copied as they are, and
        /// an empty string shows as the "all" text. Each optional filter has an Enable flag in the
        /// profile; when the flag is off, the property is left null, and RefreshSearchItem shows
        /// null as the "all" text.
        /// </summary>
        private void InitialSearchCondition()
        {
            _searchCondition = new ResultSearchCondition();
            _searchCondition.SearchAll = SearchProfile.SearchAll;
            _searchCondition.Operator = SearchProfile.TaskOperator;
            _searchCondition.DeviceName = SearchProfile.DeviceName;
            _searchCondition.DeviceSN = SearchProfile.DeviceSN;
            _searchCondition.TestName = SearchProfile.TaskName;

            // DeviceCategory holds the int that DUTCategory_Tapped stores, for example 4 when the
            // user picks the item numbered 4. RefreshSearchItem casts it back to
            // InstrumentCategory for display.
            if (SearchProfile.DeviceCategoryEnable) _searchCondition.DeviceCategory = SearchProfile.DeviceCategory; else _searchCondition.DeviceCategory = null;
            // The profile stores the result kind as an int: 0 means as-found and any other value
            // means as-left. GetItemText and ResultType_Tapped use the same mapping.
            if (SearchProfile.ResultTypeEnable) _searchCondition.ResultType = SearchProfile.ResultType == 0 ? TResultType.AsFound : TResultType.AsLeft; else _searchCondition.ResultType = null;
            // IsPassed is a nullable bool: true or false filters on the outcome, and null applies
            // no pass filter.
            if (SearchProfile.PassEnable) _searchCondition.IsPassed = SearchProfile.Pass; else _searchCondition.IsPassed = null;
            // The start and end bounds are enabled independently, so a range may have only one
            // end.
            if (SearchProfile.ExecuteStartTimeEnable) _searchCondition.ExecutedStartTime = SearchProfile.ExecuteStartTime; else _searchCondition.ExecutedStartTime = null;
            if (SearchProfile.ExecuteEndTimeEnable) _searchCondition.ExecutedEndTime = SearchProfile.ExecuteEndTime; else _searchCondition.ExecutedEndTime = null;
        }
        #endregion

        #region ListBox
        /// <summary>
        /// The list box only knows TotalItemCount. It asks GetData for rows by index and count,
        /// paints each row through DrawItem and reports taps to OnItemClicked. It sits at (0,100),
        /// directly under the filter buttons, which span y 45 to 100. Its width of 540 ends where
        /// the toolbar starts at x 540.
        /// </summary>
        private void InitialListBox()
        {
            _listBox = new ucListBox(true);
            _listBox.FirstBorder = true;
            _listBox.GetData = GetData;
            _listBox.DrawItem = DrawItem;
            _listBox.OnItemClicked = OnItemClicked;

            _listBox.GetTailImage = GetTailImage;
            _listBox.Location = new Point(0, 100);
            _listBox.Size = new Size(540, 380);
            _listBox.Visible = true;
            // This must run after InitialSearchCondition, because the count is taken for
            // _searchCondition.
            _listBox.TotalItemCount = ResultManager.GetSearchResultCount(_searchCondition);

            // Setting Parent adds the list box to this form's Controls.
            _listBox.Parent = this;
        }

        /// <summary>
        /// Paints one row as four 132-pixel columns, with a field chosen by each column's
        /// SearchType. The column lefts are rc.Left+2, +136, +270 and +404, the same x positions as
        /// btn1 to btn4, so each value sits under its filter button. The row rectangle is first
        /// narrowed by 10 pixels on the right.
        /// </summary>
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rc = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);

            // BindingContext holds the DIResult that GetData supplied; GetItemText reads its
            // fields directly.
            DIResult item = lbItem.BindingContext as DIResult;

            Font font1 = lbItem.TextFont;
            Font font2 = lbItem.SecondTextFont;
            // TextBrush must be a SolidBrush here; with any other brush, the as-cast yields null
            // and reading Color throws.
            Color textClr = (lbItem.TextBrush as SolidBrush).Color;

            int subWidth = 132;
            int textFormat = 262149;

            Native.DrawText(g, GetItemText(SearchProfile.Btn1Type, item), font2, textClr, new Rectangle(rc.Left + 2, rc.Top, subWidth, rc.Height), textFormat);
            Native.DrawText(g, GetItemText(SearchProfile.Btn2Type, item), font2, textClr, new Rectangle(rc.Left + 4 + subWidth, rc.Top, subWidth, rc.Height), textFormat);
            Native.DrawText(g, GetItemText(SearchProfile.Btn3Type, item), font2, textClr, new Rectangle(rc.Left + 6 + subWidth * 2, rc.Top, subWidth, rc.Height), textFormat);
            Native.DrawText(g, GetItemText(SearchProfile.Btn4Type, item), font2, textClr, new Rectangle(rc.Left + 8 + subWidth * 3, rc.Top, subWidth, rc.Height), textFormat);
        }

        /// <summary>
        /// Returns headers index through index+count-1 of the current search, in the order
        /// ResultManager gives them, boxed as objects for the list box. For example, index 20 and
        /// count 10 request the 21st to the 30th matching headers.
        /// </summary>
        private List<object> GetData(int index, int count)
        {
            List<object> items = null;

            items = ResultManager.LoadSearchResultHeaders(index, count, _searchCondition).ConvertAll<object>(task => { return task; });

            return items;
        }

        /// <summary>
        /// In delete or export mode, a tap toggles the row's tail image between unchecked and
        /// checked and adds or removes the bound DIResult in selectedItems; the tail image is the
        /// only per-row record of the check state. In browse mode, the full result is loaded by Id
        /// and shown in a modal detail form.
        /// </summary>
        private void OnItemClicked(LBItem item)
        {
            #region Delete
            if (IsDeleteStyle)
            {
                // The comparison is by reference, so it holds only while
                // ImagesManager.List_UnChecked returns the same object that GetTailImage handed
                // out.
                if (item.TailImage == ImagesManager.List_UnChecked)
                {
                    item.TailImage = ImagesManager.List_Checked;

                    selectedItems.Add(item.BindingContext as DIResult);
                }
                else
                {
                    item.TailImage = ImagesManager.List_UnChecked;

                    // List.Remove uses the DIResult's equality and does nothing if no match is
                    // found.
                    selectedItems.Remove(item.BindingContext as DIResult);
                }
            }
            #endregion

            #region Export
            else if (IsExportStyle)
            {
                if (item.TailImage == ImagesManager.List_UnChecked)
                {
                    item.TailImage = ImagesManager.List_Checked;

                    selectedItems.Add(item.BindingContext as DIResult);
                }
                else
                {
                    item.TailImage = ImagesManager.List_UnChecked;

                    selectedItems.Remove(item.BindingContext as DIResult);
                }
            }
            #endregion

            #region Detail
            else
            {
                // Headers carry only summary fields, so the full TResult is loaded here; when Load
                // returns null, no dialog opens.
                TResult header = ResultManager.Load((item.BindingContext as DIResult).Id);
                if (header != null)
                {
                    ResultInfoForm frm = new ResultInfoForm(header);
                    frm.ShowDialog();

                    // A form shown with ShowDialog is not disposed when it closes, so it is
                    // disposed here.
                    frm.Dispose();
                }
            }
            #endregion
        }

        /// <summary>
        /// Gives each row its starting tail image: an unchecked box in either selection mode and a
        /// detail arrow in browse mode. This matches selectedItems, which is empty right after any
        /// mode change.
        /// </summary>
        private Image GetTailImage(LBItem item)
        {
            if (IsDeleteStyle || IsExportStyle)
            {
                return ImagesManager.List_UnChecked;
            }
            else
            {
                return ImagesManager.DetailArrow;
            }
        }
        #endregion

        #region Search Items
        /// <summary>
        /// Maps one column type to the display string for one result, localizing enum values
        /// through their description keys. A type with no case here yields an empty string.
        /// </summary>
        string GetItemText(SearchType type, DIResult result)
        {
            string text = string.Empty;
            switch (type)
            {
                case SearchType.DeviceName:
                    text = result.DUTName;
                    break;

                case SearchType.DeviceSN:
                    text = result.DUTSN;
                    break;

                case SearchType.DeviceCategory:
                    text = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(result.Category));
                    break;

                case SearchType.TaskName:
                    text = result.TaskName;
                    break;

                case SearchType.Operator:
                    text = result.Operator;
                    break;

                case SearchType.IsPass:
                    // IsPassed is a plain bool on the header, so a row always shows Yes or No,
                    // never the "all" text.
                    text = result.IsPassed ? StringsManager.GetString("DRADETO_Yes") : StringsManager.GetString("DRADETO_No");
                    break;

                case SearchType.ResultType:
                    // The header's ResultType is an int, turned into the enum with the same
                    // 0-or-else rule that InitialSearchCondition uses.
                    text = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(result.ResultType == 0 ? TResultType.AsFound : TResultType.AsLeft));
                    break;

                case SearchType.ExecuteTime:
                    // The execution time is formatted by DateTimeEx with a space between the date
                    // and time parts.
                    text = SelreFen.Application.Core.DateTimeEx.ToDateTimeString(result.ExecuteDateTime, " ");
                    break;
            }
            return text;
        }

        /// <summary>
        /// Rereads each column's SearchType from the profile, since EditSearchItemForm may have
        /// changed it. It then sets the label to the type's localized name, sets the button to the
        /// current filter value or the "all" text, and puts the matching tap handler in Button.Tag.
        /// Finally it recounts the results, scrolls to the top and repaints. Every filter handler
        /// calls it after it changes the condition.
        /// </summary>
        private void RefreshSearchItem()
        {
            //load search items
            _items[0].SearchType = SearchProfile.Btn1Type;
            _items[1].SearchType = SearchProfile.Btn2Type;
            _items[2].SearchType = SearchProfile.Btn3Type;
            _items[3].SearchType = SearchProfile.Btn4Type;

            //initial search items
            for (int i = 0; i < _items.Length; i++)
            {

                // The label shows the localized description of the column's SearchType, not its
                // filter value.
                _items[i].Label.Text = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(_items[i].SearchType));

                switch (_items[i].SearchType)
                {
                    case SearchType.DeviceName:
                        _items[i].Button.Text = string.IsNullOrEmpty(_searchCondition.DeviceName) ? StringsManager.GetString("DRADETO_Task_Search_All") : _searchCondition.DeviceName;
                        // The handler goes in Tag rather than on Tapped. When a column's type
                        // changes, the Tag is simply replaced and nothing needs to be
                        // unsubscribed; btn_Tapped invokes it.
                        _items[i].Button.Tag = new EventHandler(DUTName_Tapped);
                        break;

                    case SearchType.DeviceSN:
                        _items[i].Button.Text = string.IsNullOrEmpty(_searchCondition.DeviceSN) ? StringsManager.GetString("DRADETO_Task_Search_All") : _searchCondition.DeviceSN;
                        _items[i].Button.Tag = new EventHandler(DUTSN_Tapped);
                        break;

                    case SearchType.DeviceCategory:
                        // The stored int is cast straight to InstrumentCategory, so the numbers in
                        // DUTCategory_Tapped's list have to match the enum's values.
                        _items[i].Button.Text = _searchCondition.DeviceCategory.HasValue ? StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription((InstrumentCategory)_searchCondition.DeviceCategory.Value)) : StringsManager.GetString("DRADETO_Task_Search_All");
                        _items[i].Button.Tag = new EventHandler(DUTCategory_Tapped);
                        break;

                    case SearchType.TaskName:
                        _items[i].Button.Text = string.IsNullOrEmpty(_searchCondition.TestName) ? StringsManager.GetString("DRADETO_Task_Search_All") : _searchCondition.TestName;
                        _items[i].Button.Tag = new EventHandler(TestName_Tapped);
                        break;

                    case SearchType.Operator:
                        _items[i].Button.Text = string.IsNullOrEmpty(_searchCondition.Operator) ? StringsManager.GetString("DRADETO_Task_Search_All") : _searchCondition.Operator;
                        _items[i].Button.Tag = new EventHandler(Operator_Tapped);
                        break;

                    case SearchType.IsPass:
                        _items[i].Button.Text = _searchCondition.IsPassed.HasValue ? (_searchCondition.IsPassed.Value ? StringsManager.GetString("DRADETO_Yes") : StringsManager.GetString("DRADETO_No")) : StringsManager.GetString("DRADETO_Task_Search_All");
                        _items[i].Button.Tag = new EventHandler(Passed_Tapped);
                        break;

                    case SearchType.ResultType:
                        _items[i].Button.Text = _searchCondition.ResultType.HasValue ? StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(_searchCondition.ResultType.Value)) : StringsManager.GetString("DRADETO_Task_Search_All");
                        _items[i].Button.Tag = new EventHandler(ResultType_Tapped);
                        break;

                    case SearchType.ExecuteTime:
                        {
                            string text = string.Empty;
                            // The text shows both dates as yyyy/MM/dd joined by "-". With only a
                            // start date it ends in a bare "-", with only an end date it begins
                            // with one, and with neither it shows the "all" text.
                            if (_searchCondition.ExecutedStartTime.HasValue || _searchCondition.ExecutedEndTime.HasValue)
                                text = string.Format("{0}-{1}", _searchCondition.ExecutedStartTime.HasValue ? _searchCondition.ExecutedStartTime.Value.ToString("yyyy/MM/dd") : "",
                                                  _searchCondition.ExecutedEndTime.HasValue ? _searchCondition.ExecutedEndTime.Value.ToString("yyyy/MM/dd") : "");
                            else
                                text = StringsManager.GetString("DRADETO_Task_Search_All");

                            _items[i].Button.Text = text;
                        }
                        _items[i].Button.Tag = new EventHandler(ExecutedTime_Tapped);
                        break;
                }
            }

            // The count must be taken again because the condition changed. The scroll position
            // goes back to 0 because the old one may lie past the end of a shorter result set.
            _listBox.TotalItemCount = ResultManager.GetSearchResultCount(_searchCondition);
            _listBox.ScrollerPos = 0;
            _listBox.Update();
        }

        /// <summary>
        /// All four filter buttons share this handler. It forwards the tap to the EventHandler that
        /// RefreshSearchItem stored in the button's Tag, and does nothing when the Tag holds
        /// anything else.
        /// </summary>
        private void btn_Tapped(object sender, EventArgs e)
        {
            if (sender is ucButton)
            {
                if ((sender as ucButton).Tag is EventHandler)
                {
                    (((sender as ucButton).Tag) as EventHandler).Invoke(sender, e);
                }
            }
        }
        #endregion

        /// <summary>
        /// After the column editor returns OK, every filter is reset to an empty condition with
        /// SearchAll false, and the buttons and list are rebuilt. This method leaves
        /// SearchProfile's filter values as they were.
        /// </summary>
        private void btnEditSearchItem_Tapped(object sender, EventArgs e)
        {
            using (EditSearchItemForm frm = new EditSearchItemForm())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    _searchCondition = new ResultSearchCondition();
                    _searchCondition.SearchAll = false;

                    RefreshSearchItem();
                }
            }

        }

        #region Delete
        /// <summary>
        /// Enters delete mode. When data security is on and a data password is set, the password
        /// must pass first; a failed check returns with no change. An empty password skips the
        /// prompt.
        /// </summary>
        private void btnDeleteMgr_Tapped(object sender, EventArgs e)
        {
            if (AuthorityManager.EnabledTaskDataSecurity)
            {
                string pwd = AuthorityManager.DataPassword;
                if (!string.IsNullOrEmpty(pwd))
                {
                    if (!AuthorityManagerHelper.CheckPassword(pwd, null, null))
                        return;
                }
            }
            IsDeleteStyle = true;
        }

        /// <summary>
        /// Deletes the checked results after confirmation, then recounts and repaints the list for
        /// the same condition. The form stays in delete mode. With nothing checked, no prompt
        /// appears and nothing happens.
        /// </summary>
        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            List<Guid> ffs = new List<Guid>();
            for (int i = 0; i < selectedItems.Count; i++)
            {
                ffs.Add(selectedItems[i].Id);
            }

            if (ffs != null && ffs.Count > 0)
            {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteSelectedResults"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // ResultManager takes the Ids as strings, so each Guid is converted with its
                    // default hyphenated format.
                    ResultManager.DeleteResults(ffs.ConvertAll<string>(x => x.ToString()).ToArray());

                    _listBox.TotalItemCount = ResultManager.GetSearchResultCount(_searchCondition);
                    _listBox.ScrollerPos = 0;
                    _listBox.Update();

                    // The deleted results no longer exist, so their entries are dropped from the
                    // selection.
                    selectedItems.Clear();
                }

            }
        }

        /// <summary>
        /// Deletes every result after confirmation; DeleteAll receives no search condition. The
        /// count is set to 0 without a query. Leaving delete mode then restores browse wiring, and
        /// the setter's Update repaints the empty list.
        /// </summary>
        private void btnDeleteAll_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteAllResults"),
                StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ResultManager.DeleteAll();
                _listBox.TotalItemCount = 0;
                _listBox.ScrollerPos = 0;

                IsDeleteStyle = false;
            }
        }

        /// <summary>
        /// Switches delete mode. For each button, the setter removes every handler that either mode
        /// could have attached, then adds the one for the new mode. Each button therefore ends up
        /// with a single handler, however many times this runs. Removing a handler that was never
        /// attached is a no-op, and a new delegate to the same method on this form compares equal
        /// to the earlier one.
        /// </summary>
        private bool IsDeleteStyle
        {
            get { return _isDeleteStyle; }
            set
            {
                _isDeleteStyle = value;
                // Export is disabled while deleting; IsExportStyle disables btnDelete in the same
                // way.
                btnExport.Enabled = !value;

                if (_isDeleteStyle)
                {
                    toolBar.BottomButton.Image = ImagesManager.File_Delete;
                    toolBar.BottomButton.DialogResult = DialogResult.None;

                    toolBar.BottomButton.Tapped -= new EventHandler(btnDelete_Tapped);
                    toolBar.BottomButton.Tapped -= new EventHandler(btnEditSearchItem_Tapped);
                    toolBar.BottomButton.Tapped -= new EventHandler(btnExport_Tapped);
                    // In delete mode, the bottom button deletes the checked results.
                    toolBar.BottomButton.Tapped += new EventHandler(btnDelete_Tapped);

                    // btnDelete turns into a select-all button that deletes every result through
                    // btnDeleteAll_Tapped.
                    btnDelete.Image = DRADETO.Resources.ImagesManager.File_SelectAll;
                    btnDelete.Tapped -= new EventHandler(btnDeleteMgr_Tapped);
                    btnDelete.Tapped -= new EventHandler(btnDeleteAll_Tapped);
                    btnDelete.Tapped += new EventHandler(btnDeleteAll_Tapped);

                    selectedItems.Clear();
                    if (_listBox != null)
                    {
                        // Custom row style goes with the checkbox tail images that GetTailImage
                        // returns in selection modes.
                        _listBox.ItemStyle = ListItemStyle.Custom;
                        _listBox.Update();
                    }
                }
                else
                {
                    // Browse-mode wiring: the bottom button opens the column editor, and btnDelete
                    // goes back to asking to enter delete mode.
                    toolBar.BottomButton.Image = ImagesManager.Search;
                    toolBar.BottomButton.DialogResult = DialogResult.None;

                    toolBar.BottomButton.Tapped -= new EventHandler(btnDelete_Tapped);
                    toolBar.BottomButton.Tapped -= new EventHandler(btnEditSearchItem_Tapped);
                    toolBar.BottomButton.Tapped -= new EventHandler(btnExport_Tapped);
                    toolBar.BottomButton.Tapped += new EventHandler(btnEditSearchItem_Tapped);

                    btnDelete.Image = ImagesManager.File_DeleteMgr;
                    btnDelete.Tapped -= new EventHandler(btnDeleteMgr_Tapped);
                    btnDelete.Tapped -= new EventHandler(btnDeleteAll_Tapped);
                    btnDelete.Tapped += new EventHandler(btnDeleteMgr_Tapped);

                    selectedItems.Clear();
                    if (_listBox != null)
                    {
                        _listBox.ItemStyle = ListItemStyle.Text;
                        _listBox.Update();
                    }
                }
            }
        } bool _isDeleteStyle = false;
        #endregion

        #region Export
        /// <summary>
        /// Same password gate as btnDeleteMgr_Tapped, this time before entering export mode.
        /// </summary>
        private void btnExportMgr_Tapped(object sender, EventArgs e)
        {
            if (AuthorityManager.EnabledTaskDataSecurity)
            {
                string pwd = AuthorityManager.DataPassword;
                if (!string.IsNullOrEmpty(pwd))
                {
                    if (!AuthorityManagerHelper.CheckPassword(pwd, null, null))
                        return;
                }
            }
            IsExportStyle = true;
        }

        /// <summary>
        /// Hands the checked results to the export dialog after confirmation, then clears them. The
        /// last line leaves export mode in every case, including an empty selection or a cancelled
        /// prompt.
        /// </summary>
        private void btnExport_Tapped(object sender, EventArgs e)
        {
            if (selectedItems != null && selectedItems.Count > 0)
            {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToExportSelectedResults"),
                   StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {

                    // ExportUForm receives the selectedItems list object itself, which is cleared
                    // once the dialog has closed.
                    using (ExportUForm form = new ExportUForm(selectedItems))
                    {
                        form.ShowDialog();
                    }

                    selectedItems.Clear();
                }
            }
            IsExportStyle = false;
        }

        /// <summary>
        /// Exports every result matching the current condition after confirmation. Export mode is
        /// left only on OK; cancelling keeps the user in export mode.
        /// </summary>
        private void btnExportAll_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToExportAllResults"),
                StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Every header matching the current condition is loaded for this
                // export.
                List<DIResult> mm = ResultManager.LoadSearchResultHeaders(0, ResultManager.GetSearchResultCount(_searchCondition), _searchCondition).ConvertAll<DIResult>(task => { return task; });
                // The dialog is disposed by the using block once it closes.
                using (ExportUForm form = new ExportUForm(mm))
                {
                    form.ShowDialog();
                }

                IsExportStyle = false;
            }
        }

        /// <summary>
        /// Mirror of IsDeleteStyle for export mode, with the same remove-then-add wiring so that
        /// each button holds one handler.
        /// </summary>
        private bool IsExportStyle
        {
            get { return _isExportStyle; }
            set
            {
                _isExportStyle = value;
                // Delete is disabled while exporting, the reverse of IsDeleteStyle's rule.
                btnDelete.Enabled = !value;

                if (_isExportStyle)
                {
                    SuspendLayout();

                    toolBar.BottomButton.Image = ImagesManager.Export;
                    toolBar.BottomButton.DialogResult = DialogResult.None;

                    toolBar.BottomButton.Tapped -= new EventHandler(btnDelete_Tapped);
                    toolBar.BottomButton.Tapped -= new EventHandler(btnEditSearchItem_Tapped);
                    toolBar.BottomButton.Tapped -= new EventHandler(btnExport_Tapped);
                    // In export mode, the bottom button exports the checked results.
                    toolBar.BottomButton.Tapped += new EventHandler(btnExport_Tapped);

                    btnExport.Image = DRADETO.Resources.ImagesManager.File_SelectAll;
                    btnExport.Tapped -= new EventHandler(btnExportMgr_Tapped);
                    btnExport.Tapped -= new EventHandler(btnExportAll_Tapped);
                    // btnExport turns into an export-all button.
                    btnExport.Tapped += new EventHandler(btnExportAll_Tapped);

                    selectedItems.Clear();
                    if (_listBox != null)
                    {
                        _listBox.ItemStyle = ListItemStyle.Custom;
                        _listBox.Update();
                    }
                }
                else
                {
                    toolBar.BottomButton.Image = ImagesManager.Search;
                    toolBar.BottomButton.DialogResult = DialogResult.None;

                    toolBar.BottomButton.Tapped -= new EventHandler(btnDelete_Tapped);
                    toolBar.BottomButton.Tapped -= new EventHandler(btnEditSearchItem_Tapped);
                    toolBar.BottomButton.Tapped -= new EventHandler(btnExport_Tapped);
                    toolBar.BottomButton.Tapped += new EventHandler(btnEditSearchItem_Tapped);

                    // Back in browse mode, btnExport again asks to enter export mode through
                    // btnExportMgr_Tapped.
                    btnExport.Image = ImagesManager.Export;
                    btnExport.Tapped -= new EventHandler(btnExportMgr_Tapped);
                    btnExport.Tapped -= new EventHandler(btnExportAll_Tapped);
                    btnExport.Tapped += new EventHandler(btnExportMgr_Tapped);

                    selectedItems.Clear();
                    if (_listBox != null)
                    {
                        _listBox.ItemStyle = ListItemStyle.Text;
                        _listBox.Update();
                    }
                }
            }
        } bool _isExportStyle = false;
        #endregion

        /// <summary>
        /// Edits the device-name filter in a keypad prefilled with the current value, limited to 16
        /// characters. An empty entry is allowed and clears the filter. On OK, the chained
        /// assignment stores the text in the condition and then in the profile. Cancel changes
        /// nothing.
        /// </summary>
        private void DUTName_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox frm = new KeypadBox())
            {
                frm.PadText = _searchCondition.DeviceName;
                frm.MaxLength = 16;
                frm.IsEmptyable = true;
                frm.Title = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SearchType.DeviceName));
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SearchProfile.DeviceName = _searchCondition.DeviceName = frm.PadText;

                    RefreshSearchItem();
                }
            }
        }

        /// <summary>
        /// Same flow as DUTName_Tapped, for the serial-number filter.
        /// </summary>
        private void DUTSN_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox frm = new KeypadBox())
            {
                frm.PadText = _searchCondition.DeviceSN;
                frm.MaxLength = 16;
                frm.IsEmptyable = true;
                frm.Title = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SearchType.DeviceSN));
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SearchProfile.DeviceSN = _searchCondition.DeviceSN = frm.PadText;

                    RefreshSearchItem();
                }
            }
        }

        /// <summary>
        /// Offers twelve numbered categories plus an "all" item numbered 0. The code treats
        /// SelectedIndex as the chosen item's number, so 0 clears the filter and disables it in the
        /// profile. Any other number, for example 4, is stored in both the condition and the
        /// profile and enables the filter.
        /// </summary>
        private void DUTCategory_Tapped(object sender, EventArgs e)
        {
            RadioListForm.RadioListItem[] items = new RadioListForm.RadioListItem[]
            {
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.RTD)), 1 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.TC)), 2 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.Thermistor)), 3 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.Transmitter)), 4 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.Switch)), 5 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.LiquidInGlassThermometer)), 6 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.TemperatureController)), 7 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.BimetallicThermometer)), 8 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.FilledSystemThermometer)), 9 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.ThermometersForTransformerWindings)), 10 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.SurfaceThermometer)), 11 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.DigitalThermometer)), 12 ),
                new RadioListForm.RadioListItem( StringsManager.GetString("DRADETO_Task_Search_All"), 0 )
            };
            using (RadioListForm frm = new RadioListForm(StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SearchType.DeviceCategory)), items))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (frm.SelectedIndex == 0)
                    {
                        _searchCondition.DeviceCategory = null;
                        SearchProfile.DeviceCategoryEnable = false;
                    }
                    else
                    {
                        _searchCondition.DeviceCategory = frm.SelectedIndex;
                        SearchProfile.DeviceCategory = frm.SelectedIndex;
                        SearchProfile.DeviceCategoryEnable = true;
                    }

                    RefreshSearchItem();
                }
            }
        }

        /// <summary>
        /// Edits the task-name filter; it is saved to SearchProfile.TaskName, the field that
        /// InitialSearchCondition reads back into TestName.
        /// </summary>
        private void TestName_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox frm = new KeypadBox())
            {
                frm.PadText = _searchCondition.TestName;
                frm.MaxLength = 16;
                frm.IsEmptyable = true;
                frm.Title = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SearchType.TaskName));
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SearchProfile.TaskName = _searchCondition.TestName = frm.PadText;

                    RefreshSearchItem();
                }
            }
        }

        /// <summary>
        /// Edits the operator filter; it is saved to SearchProfile.TaskOperator, the field that
        /// InitialSearchCondition reads back into Operator.
        /// </summary>
        private void Operator_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox frm = new KeypadBox())
            {
                frm.PadText = _searchCondition.Operator;
                frm.MaxLength = 16;
                frm.IsEmptyable = true;
                frm.Title = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SearchType.Operator));
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SearchProfile.TaskOperator = _searchCondition.Operator = frm.PadText;

                    RefreshSearchItem();
                }
            }
        }

        private void ResultType_Tapped(object sender, EventArgs e)
        {
            // Values are 0 for as-found, 1 for as-left and -1 for "All", matching the int that
            // SearchProfile.ResultType stores.
            RadioListForm.RadioListItem[] items = new RadioListForm.RadioListItem[]
            {
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(TResultType.AsFound)), 0 ),
                new RadioListForm.RadioListItem( StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(TResultType.AsLeft)), 1 ),
                new RadioListForm.RadioListItem( StringsManager.GetString("DRADETO_Task_Search_All"), -1 )
            };
            using (RadioListForm frm = new RadioListForm(StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SearchType.ResultType)), items))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // -1 is the "all" item: the filter becomes null and is disabled in the
                    // profile. Otherwise 0 selects as-found and any other value as-left, and the
                    // profile stores 0 or 1.
                    if (frm.SelectedIndex == -1)
                    {
                        _searchCondition.ResultType = null;
                        SearchProfile.ResultTypeEnable = false;

                    }
                    else
                    {
                        _searchCondition.ResultType = frm.SelectedIndex == 0 ? TResultType.AsFound : TResultType.AsLeft;
                        SearchProfile.ResultType = frm.SelectedIndex == 0 ? 0 : 1;
                        SearchProfile.ResultTypeEnable = true;
                    }

                    RefreshSearchItem();
                }
            }
        }

        /// <summary>
        /// Pass filter choices: No is 0, Yes is 1, and "all" is -1.
        /// </summary>
        private void Passed_Tapped(object sender, EventArgs e)
        {
            RadioListForm.RadioListItem[] items = new RadioListForm.RadioListItem[]
            {
                new RadioListForm.RadioListItem( StringsManager.GetString("DRADETO_No"), 0 ),
                new RadioListForm.RadioListItem( StringsManager.GetString("DRADETO_Yes"), 1 ),
                new RadioListForm.RadioListItem( StringsManager.GetString("DRADETO_Task_Search_All"), -1 )
            };
            using (RadioListForm frm = new RadioListForm(StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SearchType.IsPass)), items))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (frm.SelectedIndex == -1)
                    {
                        _searchCondition.IsPassed = null;
                        SearchProfile.PassEnable = false;
                    }
                    else
                    {
                        // Any value other than -1 or 0 counts as passed, in both the condition and
                        // the profile.
                        _searchCondition.IsPassed = frm.SelectedIndex == 0 ? false : true;
                        SearchProfile.Pass = frm.SelectedIndex == 0 ? false : true;
                        SearchProfile.PassEnable = true;
                    }
                    RefreshSearchItem();
                }
            }
        }

        /// <summary>
        /// Opens a date-range picker prefilled with the current nullable bounds. On OK, each bound
        /// is stored in the condition and the profile only when its enable flag is set; otherwise
        /// it becomes null and is disabled in the profile. Either end can therefore be open.
        /// </summary>
        private void ExecutedTime_Tapped(object sender, EventArgs e)
        {
            using (DateRangeForm frm = new DateRangeForm(_searchCondition.ExecutedStartTime, _searchCondition.ExecutedEndTime))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (frm.StartTimeEnable)
                    {
                        _searchCondition.ExecutedStartTime = (DateTime)frm.StartTime;
                        SearchProfile.ExecuteStartTime = (DateTime)frm.StartTime;
                        SearchProfile.ExecuteStartTimeEnable = true;
                    }
                    else
                    {
                        _searchCondition.ExecutedStartTime = null;
                        SearchProfile.ExecuteStartTimeEnable = false;
                    }

                    if (frm.EndTimeEnable)
                    {
                        _searchCondition.ExecutedEndTime = (DateTime)frm.EndTime;
                        SearchProfile.ExecuteEndTime = (DateTime)frm.EndTime;
                        SearchProfile.ExecuteEndTimeEnable = true;
                    }
                    else
                    {
                        _searchCondition.ExecutedEndTime = null;
                        SearchProfile.ExecuteEndTimeEnable = false;
                    }

                    RefreshSearchItem();
                }
            }
        }

        /// <summary>
        /// Tapping any column label opens the same column editor as the bottom button, with the
        /// same reset of the condition on OK.
        /// </summary>
        private void lbl_Tapped(object sender, EventArgs e)
        {
            using (EditSearchItemForm frm = new EditSearchItemForm())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    _searchCondition = new ResultSearchCondition();
                    _searchCondition.SearchAll = false;

                    RefreshSearchItem();
                }
            }
        }

        /// <summary>
        /// Disposes the designer components container, when there is one, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
            this.btn1 = new DRADETO.Windows.Forms.ucButton();
            this.btn2 = new DRADETO.Windows.Forms.ucButton();
            this.btn3 = new DRADETO.Windows.Forms.ucButton();
            this.btn4 = new DRADETO.Windows.Forms.ucButton();
            this.lbl1 = new DRADETO.Windows.Forms.ucButton();
            this.lbl2 = new DRADETO.Windows.Forms.ucButton();
            this.lbl3 = new DRADETO.Windows.Forms.ucButton();
            this.lbl4 = new DRADETO.Windows.Forms.ucButton();
            this.btnExport = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnExport);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Bottom;
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(10, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.TransParent = false;
            // 
            // btn1
            // 
            this.btn1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btn1.Location = new System.Drawing.Point(2, 45);
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(132, 55);
            this.btn1.TabIndex = 9;
            this.btn1.TransParent = false;
            this.btn1.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btn2
            // 
            this.btn2.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btn2.Location = new System.Drawing.Point(136, 45);
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(132, 55);
            this.btn2.TabIndex = 10;
            this.btn2.TransParent = false;
            this.btn2.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btn3
            // 
            this.btn3.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btn3.Location = new System.Drawing.Point(270, 45);
            this.btn3.Name = "btn3";
            this.btn3.Size = new System.Drawing.Size(132, 55);
            this.btn3.TabIndex = 11;
            this.btn3.TransParent = false;
            this.btn3.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // btn4
            // 
            this.btn4.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btn4.Location = new System.Drawing.Point(404, 45);
            this.btn4.Name = "btn4";
            this.btn4.Size = new System.Drawing.Size(132, 55);
            this.btn4.TabIndex = 12;
            this.btn4.TransParent = false;
            this.btn4.Tapped += new System.EventHandler(this.btn_Tapped);
            // 
            // lbl1
            // 
            this.lbl1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lbl1.Location = new System.Drawing.Point(2, 0);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(132, 45);
            this.lbl1.TabIndex = 13;
            this.lbl1.TransParent = false;
            this.lbl1.Tapped += new System.EventHandler(this.lbl_Tapped);
            // 
            // lbl2
            // 
            this.lbl2.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lbl2.Location = new System.Drawing.Point(136, 0);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(132, 45);
            this.lbl2.TabIndex = 14;
            this.lbl2.TransParent = false;
            this.lbl2.Tapped += new System.EventHandler(this.lbl_Tapped);
            // 
            // lbl3
            // 
            this.lbl3.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lbl3.Location = new System.Drawing.Point(270, 0);
            this.lbl3.Name = "lbl3";
            this.lbl3.Size = new System.Drawing.Size(132, 45);
            this.lbl3.TabIndex = 15;
            this.lbl3.TransParent = false;
            this.lbl3.Tapped += new System.EventHandler(this.lbl_Tapped);
            // 
            // lbl4
            // 
            this.lbl4.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lbl4.Location = new System.Drawing.Point(404, 0);
            this.lbl4.Name = "lbl4";
            this.lbl4.Size = new System.Drawing.Size(132, 45);
            this.lbl4.TabIndex = 16;
            this.lbl4.TransParent = false;
            this.lbl4.Tapped += new System.EventHandler(this.lbl_Tapped);
            // 
            // btnExport
            // 
            this.btnExport.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnExport.IsDownBorder = true;
            this.btnExport.Location = new System.Drawing.Point(10, 160);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(80, 80);
            this.btnExport.TabIndex = 2;
            this.btnExport.TransParent = false;
            // 
            // DataMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn3);
            this.Controls.Add(this.btn4);
            this.Controls.Add(this.lbl1);
            this.Controls.Add(this.lbl2);
            this.Controls.Add(this.lbl3);
            this.Controls.Add(this.lbl4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DataMgrForm";
            this.Text = "DataMgrForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ucToolBar toolBar;
        private ucToolButton btnDelete;
        /// <summary>
        /// The designer lays these out as four 132-pixel columns at x 2, 136, 270 and 404, with
        /// labels from y 0 to 45 and buttons from 45 to 100. DrawItem's column positions follow the
        /// same grid.
        /// </summary>
        private ucButton btn1; private ucButton btn2; private ucButton btn3; private ucButton btn4;
        private ucButton lbl1; private ucButton lbl2; private ucButton lbl3; private ucButton lbl4;
        private ucToolButton btnExport;
    }
}
