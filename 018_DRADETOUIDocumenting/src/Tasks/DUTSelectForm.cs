/*
 * Shows a paged list of stored instruments so the user can pick one, optionally filtered by
 * category and always leaving out the instrument with removeID. The constructor builds an
 * InstrumentSearchCondition and sets the static InstrumentManager.IsSearchState flag. It then
 * creates the list box, whose callbacks fetch pages of headers (GetData), paint each row
 * (DrawItem) and react to taps (OnItemClicked). Picking a row loads the full instrument into
 * SelectInstrument and sets DialogResult OK, while the top toolbar button sets Cancel. Both exits
 * clear IsSearchState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.UI.Components;
using DRADETO.Resources;

namespace DRADETO.UI.Documenting.Tasks
{
    public class DUTSelectForm : ucForm
    {
        private ucListBox _listBox = null;
        private TInstrument _selectInstrument = null;
        private Guid _removeID;
        private InstrumentSearchCondition _searchCondition = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private IContainer components = null;

        public TInstrument SelectInstrument
        {
            get { return _selectInstrument; }
            set { _selectInstrument = value; }
        }

        /// <summary>
        /// A _category of Unkown means no category filter; removeID is dropped from every page
        /// GetData loads.
        /// </summary>
        public DUTSelectForm(InstrumentCategory _category,Guid removeID)
        {
            InitializeComponent();

            SuspendLayout();
            // None stops the button from setting a dialog result by itself, so TopButton_Click can
            // clear IsSearchState before setting Cancel.
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(TopButton_Click);
            toolBar.BottomButton.Visible = false;
            // Replaces the fixed title set in InitializeComponent with the localised description
            // of the category.
            titleBar.Title = StringsManager.GetString(EnumDescription.GetEnumDescription(_category));
            _searchCondition = new InstrumentSearchCondition();
            _removeID = removeID;

            if (_category == InstrumentCategory.Unkown)
            {
                InstrumentManager.IsSearchState = false;
                _searchCondition.SearchAll = true;
            }
            else
            {
                InstrumentManager.IsSearchState = true;
                _searchCondition.SearchAll = false;
                _searchCondition.Category = (int)_category;
            }

            // This must come after the search condition and _removeID are set, because the list
            // box reads SearchAll for its item count and GetData reads both.
            InitialListBox();

            ResumeLayout(false);
        }

        void TopButton_Click(object sender, EventArgs e)
        {
            InstrumentManager.IsSearchState = false;
            this.DialogResult = DialogResult.Cancel;
        }

        void InitialListBox()
        {
            _listBox = new ucListBox(true);
            // The count comes straight from InstrumentManager for the whole or the
            // category-filtered set; the removed id is taken out only later, in GetData.
            if (_searchCondition.SearchAll)
                _listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();
            else
                _listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(_searchCondition);
            _listBox.GetData = new ucListBox.GetDataHandler(GetData);
            _listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            _listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            _listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            // Starts at y 60 and ends at x 540, where the toolbar begins; 60 + 420 reaches the
            // bottom of the 480-pixel-high client area.
            _listBox.Location = new Point(0, 60);
            _listBox.Size = new Size(540, 420);
            _listBox.Visible = true;
            _listBox.Parent = this;
        }

        void DrawItem(Graphics g, LBItem lbItem)
        {
            // Each row is split into a 2x2 grid: the left column shows name over category, and the
            // right column shows serial number over creation time. For example, a 540-wide row
            // with a 40-wide tail image gives r.Width 530, and each column is (530 - 40) / 2 = 245
            // wide.
            Rectangle r = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            DIInstrumentHeader instrument = lbItem.BindingContext as DIInstrumentHeader;
            Font _font1 = lbItem.TextFont;
            Font _font2 = lbItem.SecondTextFont;
            Brush _brush = lbItem.TextBrush;
            int _subItemWidth = (r.Width - lbItem.TailImage.Width) / 2;
            int _subItemHeitht = r.Height / 2;

            g.DrawString(instrument.Name, _font1, _brush, new Rectangle(r.Left + 4, r.Top, _subItemWidth, _subItemHeitht), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription(instrument.Category)),
                _font2, _brush, new Rectangle(r.Left + 4, r.Top + _subItemHeitht, _subItemWidth, _subItemHeitht),
                ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);

            // The right column starts at r.Left + _subItemWidth and is right-aligned, so its text
            // ends at r.Left + 2 * _subItemWidth, just where the tail image's width begins.
            g.DrawString(instrument.SN, _font1, _brush, new Rectangle(r.Left + _subItemWidth, r.Top, _subItemWidth, _subItemHeitht),
                ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
            g.DrawString(DateTimeEx.ToDateTimeString(instrument.CreateTime, " "), _font2, _brush,
                new Rectangle(r.Left + _subItemWidth, r.Top + _subItemHeitht, _subItemWidth, _subItemHeitht),
                ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
        }

        List<Object> GetData(Int32 index, Int32 count)
        {
            List<DIInstrumentHeader> instruments = InstrumentManager.LoadSearchInstrumentHeaders(index, count, _searchCondition);
            // The excluded instrument is removed after the page is loaded, so a page that contains
            // it returns one item fewer than count.
            instruments.RemoveAll(instrument=>instrument.Id == _removeID);
            // DrawItem and OnItemClicked cast each item's BindingContext back to
            // DIInstrumentHeader.
            List<Object> list = instruments.ConvertAll<Object>(task => task as Object);
            return list;
        }

        void OnItemClicked(LBItem item)
        {
            InstrumentManager.IsSearchState = false;
            // The list holds only headers, so the full instrument is loaded here by the header's
            // Id.
            SelectInstrument = InstrumentManager.Load((item.BindingContext as DIInstrumentHeader).Id);
            this.DialogResult = DialogResult.OK;
        }

        Image GetTailImage(LBItem item)
        {
            return ImagesManager.DetailArrow;
        }

        #region Windows 窗体设计器生成的代码 
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_New1";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "New\r\nSelect Task Category";
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // DUTSelectForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "DUTSelectForm";
            this.Text = "DUTSelectForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
