/*
 * Lists the stored blocks and lets the user mark several for deletion, then deletes the marked
 * ones after a confirmation. The list control asks for rows on demand through GetData and renders
 * them through DrawItem and GetTailImage. Taps toggle a block in and out of the dblocks mark list.
 * blocks mirrors the names returned by BlockMgr and is reloaded after each deletion, and the
 * list's item count is reset from it so paging stays within range.
 */
using System;

using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;

using DRADETO.Module.Controller.Blocks;

namespace DRADETO.UI.Base.Block
{
    public partial class BlockMgrDeleteForm : DRADETO.Windows.Forms.ucForm
    {
        public BlockMgrDeleteForm()
        {
            InitializeComponent();

            this.SuspendLayout();
            this.titleBar.Title = StringsManager.GetString("DRADETO_DeleteMgr");
            // Setting DialogResult to None keeps the bottom button from closing the form, so a tap
            // only runs the delete confirmation.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(GoToDelete_Click);

            // Blocks must be loaded before TotalItemCount is set below, because the count is read
            // from blocks.
            this.GetBlocks();
            this.lbBlocks.Location = new System.Drawing.Point(0, 60);
            this.lbBlocks.Size = new System.Drawing.Size(540, 420);
            // lbBlocks is created in its field initializer rather than in InitializeComponent, so
            // setting Parent here is what places it on the form.
            this.lbBlocks.Parent = this;
            this.lbBlocks.AutoScroll = true;
            this.lbBlocks.TotalItemCount = blocks.Count;
            this.lbBlocks.GetData = new DRADETO.Windows.Forms.ucListBox.GetDataHandler(this.PageList_GetPageData);
            this.lbBlocks.DrawItem = new DRADETO.Windows.Forms.ucListBox.DrawItemHandler(this.PageList_OnDrawItem);
            this.lbBlocks.OnItemClicked = new DRADETO.Windows.Forms.ucListBox.OnItemClickedHanlder(this.PageList_OnItemClicked);
            this.lbBlocks.Visible = true;
            this.lbBlocks.GetTailImage = GetTailImage;
            this.lbBlocks.Name = "lbBlocks";

            this.ResumeLayout(false);
        }

        #region GetNames

        /// <summary>
        /// Rebuilds blocks from scratch, with one BlockStyle per file name reported by BlockMgr, in
        /// that order.
        /// </summary>
        private void GetBlocks()
        {
            blocks.Clear();
            string[] names = BlockMgr.GetFilesNames();
            foreach (var name in names)
            {
                blocks.Add(BlockMgr.GetBlockStyle(name));
            }
        }

        #endregion

        /// <summary>
        /// Called for each row as it is drawn, so a row's check icon follows dblocks membership
        /// even after the row is paged out and back in.
        /// </summary>
        private System.Drawing.Image GetTailImage(LBItem item)
        {
            return dblocks.Contains(item.BindingContext as BlockStyle) ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
        }

        #region DataBinding

        /// <summary>
        /// Returns the slice of blocks the list asks for, trimmed at the end. With 25 blocks, index
        /// 20 and count 10, getCount is 5 and items 20 to 24 are returned as objects.
        /// </summary>
        private System.Collections.Generic.List<object> PageList_GetPageData(int index, int count)
        {
            int resultCount = blocks.Count;
            int getCount = (index + count) > resultCount ? resultCount - index : count;
            var range = blocks.GetRange(index, getCount);
            var resultRange = range.ConvertAll<object>(x => x);

            return resultRange;
        }

        #endregion

        #region DrawResults

        /// <summary>
        /// Draws the block name left-aligned and its date right-aligned within the same row
        /// rectangle.
        /// </summary>
        private void PageList_OnDrawItem(System.Drawing.Graphics g, DRADETO.Windows.Forms.LBItem lbItem)
        {
            var result = lbItem.BindingContext as BlockStyle;
            g.DrawString(result.Name, lbItem.TextFont, lbItem.TextBrush, lbItem.Rect, DRADETO.Windows.Forms.ucGenericPageList<string, string>.MiddleLeftFormat);
            g.DrawString(result.Date.ToDateString(), lbItem.TextFont, lbItem.TextBrush, lbItem.Rect, DRADETO.Windows.Forms.ucGenericPageList<string, string>.MiddleRightFormat);
        }

        #endregion

        /// <summary>
        /// Toggles the tapped block in dblocks and swaps its tail icon to match, then refreshes the
        /// list.
        /// </summary>
        private void PageList_OnItemClicked(DRADETO.Windows.Forms.LBItem item)
        {
            var bStyle = item.BindingContext as BlockStyle;
            if (dblocks.Contains(bStyle))
            {
                dblocks.Remove(bStyle);
                item.TailImage = ImagesManager.List_UnChecked;
            }
            else
            {
                dblocks.Add(bStyle);
                item.TailImage = ImagesManager.List_Checked;
            }

            this.lbBlocks.TotalItemCount = blocks.Count;
            this.lbBlocks.Update();
        }

        /// <summary>
        /// On OK, each marked block is deleted by name, the marks are cleared, and blocks is
        /// reloaded so the removed entries disappear and the list count shrinks. With no marks the
        /// loop does nothing, but the list is still reloaded.
        /// </summary>
        private void GoToDelete_Click(object sender, EventArgs e)
        {
            var result = IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteSelectedResults"), StringsManager.GetString("DRADETO_Setup_BlockMgr"), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                foreach (var sel in dblocks)
                {
                    BlockMgr.DeleteBlock(sel.Name);
                }
                dblocks.Clear();
                this.GetBlocks();

                this.lbBlocks.TotalItemCount = blocks.Count;
                this.lbBlocks.Update();
            }
        }
    }
}
