/*
 * Shows the saved block styles in a paged, owner-drawn list box. Depending on the constructor
 * flag, a tapped block is either returned to the caller or opened for calibration. Blocks are read
 * from BlockMgr file names into a local list, and the list box pulls pages from that list through
 * callbacks. After each dialog that may change the stored blocks (calibrate, add or delete), the
 * form reloads the list, resets TotalItemCount and calls Update, in that order.
 */
using System;
using System.Collections.Generic;
using DRADETO.Module.Controller.Blocks;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using System.Drawing;
using DRADETO.UI.Components;
using System.Windows.Forms;
using DRADETO.Core;

namespace DRADETO.UI.Base.Block
{
    public partial class BlockMgrForm : ucForm
    {
        /// <summary>
        /// Built in code rather than by the designer, and placed below the title bar to the left of
        /// the toolbar at x=540.
        /// </summary>
        private ucListBox lbBlocks = new ucListBox();
        /// <summary>
        /// Backing store for the list box, kept in the order BlockMgr.GetFilesNames returns, so a
        /// list-box index is an index into this list.
        /// </summary>
        private List<BlockStyle> blocks = new List<BlockStyle>();

        public BlockMgrForm(bool isSelect)
        {
            this.InitializeComponent();

            this.SuspendLayout();

            // Must run before TotalItemCount is set below, or the list box would see an empty
            // count.
            GetBlocks();
            
            this.lbBlocks.Location = new Point(0, 60);
            this.lbBlocks.Size = new Size(540, 420);
            this.lbBlocks.Parent = this;
            this.lbBlocks.AutoScroll = true;
            this.lbBlocks.TotalItemCount = this.blocks.Count;
            this.lbBlocks.GetData = new ucListBox.GetDataHandler(this.PageList_GetPageData);
            this.lbBlocks.DrawItem = new ucListBox.DrawItemHandler(this.PageList_OnDrawItem);
            // In select mode a tap closes the form with the chosen block; otherwise a tap opens
            // the calibration dialog for that block.
            this.lbBlocks.OnItemClicked = isSelect ? new ucListBox.OnItemClickedHanlder(this.listSelected) : new ucListBox.OnItemClickedHanlder(this.PageList_OnItemClicked);
            this.lbBlocks.Visible = true;
            this.lbBlocks.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            this.lbBlocks.Name = "lbBlocks";

            // In select mode only picking is offered, so add and delete are hidden.
            this.btnDelete.Visible = !isSelect;
            this.btnDelete.Image = ImagesManager.File_Delete;
            this.btnAdd.Visible = !isSelect;
            this.btnAdd.Image = ImagesManager.File_Add;

            this.ResumeLayout(false);
        }

        private void GetBlocks()
        {
            // Cleared first so that reloading after each dialog does not append duplicates.
            this.blocks.Clear();
            string[] files = BlockMgr.GetFilesNames();
            foreach (string fname in files)
                this.blocks.Add(BlockMgr.GetBlockStyle(fname));
        }

        private static Image GetTailImage(LBItem item)
        {
            return null;
        }

        private List<object> PageList_GetPageData(int index, int count)
        {
            int defaultCount = this.blocks.Count;
            // Clamps the last page so that GetRange stays in range: with 25 blocks, index 20 and
            // count 10 give a displayCount of 5.
            int displayCount = ((index + count) > defaultCount) ? defaultCount - index : count;
            List<BlockStyle> bs = this.blocks.GetRange(index, displayCount);
            List<object> obj = bs.ConvertAll<object>(x => x);
            return obj;
        }

        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            BlockStyle b = lbItem.BindingContext as BlockStyle;
            // The name spans the whole row, the date is right-aligned in the top half and the note
            // in the bottom half.
            g.DrawString(b.Name, lbItem.TextFont, lbItem.TextBrush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            g.DrawString(b.Date.ToDateString(), lbItem.TextFont, lbItem.TextBrush, new RectangleF(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width, lbItem.Rect.Height / 2), ucGenericPageList<string, string>.MiddleRightFormat);
            g.DrawString(b.Note, lbItem.TextFont, lbItem.TextBrush, new RectangleF(lbItem.Rect.X, lbItem.Rect.Y + lbItem.Rect.Height / 2, lbItem.Rect.Width, lbItem.Rect.Height / 2), ucGenericPageList<string, string>.MiddleRightFormat);
        }

        private void PageList_OnItemClicked(LBItem item)
        {
            using (BlockCalibrationForm diag = new BlockCalibrationForm(item.BindingContext as BlockStyle))
            {
                diag.Title = StringsManager.GetString("DRADETO_Setup_BlockMgr_BlockCal");
                if (diag.ShowDialog() == DialogResult.OK)
                {

                }
                // The reload runs whatever the dialog result is, since the OK branch is empty.
                this.GetBlocks();
                this.lbBlocks.TotalItemCount = this.blocks.Count;
                this.lbBlocks.Update();
            }
        }

        public BlockStyle CurrentBlock { get; private set; }
        private void listSelected(LBItem item)
        {
            // Setting DialogResult closes a modal form; the caller reads CurrentBlock after
            // ShowDialog returns.
            this.CurrentBlock = item.BindingContext as BlockStyle;
            this.DialogResult = DialogResult.OK;
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // With block data security on, the delete dialog opens only if CheckPassword accepts;
            // otherwise the method returns with nothing changed.
            if (AuthorityManager.EnabledBlockDataSecurity)
            {
                string checkPwd = AuthorityManager.DataPassword;
                if (!AuthorityManagerHelper.CheckPassword(checkPwd, new string[] { AuthorityManager.FacturerAdminPassword }, null)) return;
            }

            using (BlockMgrDeleteForm diag = new BlockMgrDeleteForm())
            {
                diag.ShowDialog();
                this.GetBlocks();
                this.lbBlocks.TotalItemCount = this.blocks.Count;
                this.lbBlocks.Update();
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // A new, empty BlockStyle goes to the calibration dialog, and the reload below picks
            // up any block it stored.
            using (BlockCalibrationForm diag = new BlockCalibrationForm(new BlockStyle()))
            {
                diag.Title = StringsManager.GetString("DRADETO_Setup_BlockMgr_BlockCal");
                if (diag.ShowDialog() == DialogResult.OK)
                {

                }
                this.GetBlocks();
                this.lbBlocks.TotalItemCount = this.blocks.Count;
                this.lbBlocks.Update();
            }
        }
    }
}
