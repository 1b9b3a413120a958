/*
 * Shows the instruments in a paged list box beside a toolbar for adding, searching and deleting.
 * The list box fetches rows through GetData and draws each one through DrawItem. GetData, and
 * every count refresh, read InstrumentManager.IsSearchState to choose between all instruments and
 * those matching searchCondition. A confirmed search changes that flag and the condition. After
 * the add, edit, delete and search dialogs, the total count is reloaded from that same source, the
 * scroll position goes back to the top, and the list is redrawn. Delete first asks for the data
 * password when data security is on and a password is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using DRADETO.Core;
using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Instrument.Creation;
using DRADETO.UI.Documenting.Common;

namespace DRADETO.UI.Documenting.Instrument
{
    public class InstrumentMgrForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnAdd;
        private ucToolButton btnSearch;
        private ucToolButton btnDelete;

        private ucListBox _listBox = null;
        /// <summary>
        /// Starts as a default condition and is replaced only by a confirmed search. It is also
        /// handed to the delete dialog.
        /// </summary>
        private InstrumentSearchCondition searchCondition = new InstrumentSearchCondition();
        private IContainer components = null;

        public InstrumentMgrForm()
        {
            InitializeComponent();

            SuspendLayout();

            // The tool button images are assigned here because InitializeComponent leaves them
            // unset. The list box is built inside the same layout suspension.
            this.btnAdd.Image = ImagesManager.File_Add;
            this.btnSearch.Image = ImagesManager.Search;
            this.btnDelete.Image = ImagesManager.File_DeleteMgr;

            InitialListBox();

            ResumeLayout(false);
        }

        private void InitialListBox()
        {
            // The list box is given only a total count and asks for rows through GetData by start
            // index and count. It then calls DrawItem, OnItemClicked and GetTailImage for each
            // row.
            _listBox = new ucListBox(true);
            _listBox.GetData = new ucListBox.GetDataHandler(GetData);
            _listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            _listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            _listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);

            // Fills the client area from y = 60 down to its 480-pixel bottom, and from the left
            // edge to x = 540, where the toolbar starts.
            _listBox.Location = new Point(0, 60);
            _listBox.Size = new System.Drawing.Size(540, 420);
            _listBox.Visible = true;

            // The count is taken from the same source GetData reads, chosen by the same flag.
            if (InstrumentManager.IsSearchState)
                _listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(searchCondition);
            else
                _listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();

            _listBox.Parent = this;
        }

        private void DrawItem(Graphics g, LBItem lbItem)
        {
            // The row is narrowed by 10 pixels on the right, then split into two lines of half
            // height and two columns that share the width left after the tail image. Example: a
            // 540-wide row with a 30-wide tail image gives a rect width of 530 and a column width
            // of 250. Name and category are left-aligned from x+4; serial number and creation time
            // are right-aligned in the span starting at x+250.
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);

            // BindingContext holds the DIInstrumentHeader objects that GetData returned.
            DIInstrumentHeader instrument = lbItem.BindingContext as DIInstrumentHeader;
            Font textFont = lbItem.TextFont;
            Font secondTextFont = lbItem.SecondTextFont;
            Brush textBrush = lbItem.TextBrush;

            int height = rect.Height / 2;
            int width = (rect.Width - lbItem.TailImage.Width) / 2;
            //Draw Name
            g.DrawString(instrument.Name, textFont, textBrush, new Rectangle(rect.Left + 4, rect.Top, width, height),
               ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            //Draw Category
            g.DrawString((StringsManager.GetString(instrument.Category.GetEnumDescription())), secondTextFont, textBrush,
                new Rectangle(rect.Left + 4, rect.Top + height, width, height),
                ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);

            //Draw SerialNumber
            g.DrawString(instrument.SN, textFont, textBrush, new Rectangle(rect.Left + width, rect.Top, width, height),
                ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
            //Draw CreateTime
            g.DrawString(instrument.CreateTime.ToDateTimeString(" "), secondTextFont, textBrush, new Rectangle(rect.Left + width, rect.Top + height, width, height),
                ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
        }

        /// <summary>
        /// Loads count headers starting at index from the source the search flag selects, and
        /// returns them as objects for the list box.
        /// </summary>
        private List<object> GetData(int index, int count)
        {
            List<object> result = null;
            if (InstrumentManager.IsSearchState)
            {
                List<DIInstrumentHeader> instruments = InstrumentManager.LoadSearchInstrumentHeaders(index, count, searchCondition);
                result = instruments.ConvertAll<object>(instrument => instrument);
            }
            else
            {
                List<DIInstrumentHeader> instruments = InstrumentManager.LoadInstrumentHeaders(index, count);
                result = instruments.ConvertAll<object>(instrument => instrument);
            }
            return result;
        }

        private void OnItemClicked(LBItem item)
        {
            // The row carries only a header, so the full instrument is loaded by its Id before the
            // editor opens. Only a Yes result from the edit dialog refreshes the list.
            TInstrument orginalInstrument = InstrumentManager.Load((item.BindingContext as DIInstrumentHeader).Id);

            using (InstrumentInfoForm newFrm = CategoryForm.CreateCreationForm(orginalInstrument, CreationMode.Edit))
            {
                DialogResult result = newFrm.ShowDialog();
                if (result == DialogResult.Yes)
                {
                    if (InstrumentManager.IsSearchState)
                        _listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(searchCondition);
                    else
                        _listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();
                    _listBox.ScrollerPos = 0;
                    _listBox.Update();
                }
            }
        }

        private Image GetTailImage(LBItem item)
        {
            return ImagesManager.DetailArrow;
        }

        private void btnAdd_Tapped(object sender, EventArgs e)
        {
            CategoryForm newFrom = new CategoryForm();
            if (newFrom.ShowDialog() == DialogResult.OK)
            {
                // After an add, the count is taken from the same source the pages come from.
                if (InstrumentManager.IsSearchState)
                    _listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(searchCondition);
                else
                    _listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();
                _listBox.ScrollerPos = 0;
                _listBox.Update();
            }
            newFrom.Dispose();
        }

        private void btnSearch_Tapped(object sender, EventArgs e)
        {
            using (InstrumentSearchForm searchFrm = new InstrumentSearchForm())
            {
                DialogResult result = searchFrm.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    searchCondition = searchFrm.SearchCondition;
                    // SearchAll leaves search mode, so later pages and counts come from the full
                    // list. Any other condition turns search mode on with that condition.
                    if (searchCondition.SearchAll)
                    {
                        InstrumentManager.IsSearchState = false;
                        _listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();
                    }
                    else
                    {
                        InstrumentManager.IsSearchState = true;
                        _listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(searchCondition);
                    }

                    _listBox.ScrollerPos = 0;
                    _listBox.Update();
                }
            }
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            // The password check runs only when data security is enabled and a data password is
            // set. A failed check returns before the delete dialog opens.
            if (AuthorityManager.EnabledTaskDataSecurity)
            {
                String password = AuthorityManager.DataPassword;
                if (!String.IsNullOrEmpty(password))
                {
                    if (!AuthorityManagerHelper.CheckPassword(password))
                        return;
                }
            }

            using (InstrumentDeleteMgrForm dlg = new InstrumentDeleteMgrForm(searchCondition))
            {
                dlg.ShowDialog();
                // The refresh runs whatever result the delete dialog returns.
                if (InstrumentManager.IsSearchState)
                    _listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(searchCondition);
                else
                    _listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();
                _listBox.ScrollerPos = 0;
                _listBox.Update();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the title bar at the top left and the toolbar at x = 540. The toolbar holds the
        /// add, search and delete buttons, stacked 80 pixels apart, each wired to its Tapped
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnAdd = new DRADETO.Windows.Forms.ucToolButton();
            this.btnSearch = new DRADETO.Windows.Forms.ucToolButton();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_Instruments";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 3;
            this.titleBar.Title = "Device Center";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Controls.Add(this.btnSearch);
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // btnAdd
            // 
            this.btnAdd.IsDownBorder = true;
            this.btnAdd.Location = new System.Drawing.Point(10, 80);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 80);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.TransParent = false;
            this.btnAdd.Tapped += new System.EventHandler(this.btnAdd_Tapped);
            // 
            // btnSearch
            // 
            this.btnSearch.IsDownBorder = true;
            this.btnSearch.Location = new System.Drawing.Point(10, 160);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(80, 80);
            this.btnSearch.TabIndex = 6;
            this.btnSearch.TransParent = false;
            this.btnSearch.Tapped += new System.EventHandler(this.btnSearch_Tapped);
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(10, 240);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 7;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);
            // 
            // InstrumentMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InstrumentMgrForm";
            this.Text = "InstrumentMgrForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
