/*
 * A full-screen form for deleting stored tasks, either a checked subset or all of them. A paged
 * ucListBox pulls task headers through GetData and draws each one with DrawItem.
 * TaskManager.IsSearchState decides both the row source and TotalItemCount, so a search filter and
 * its count always come from the same condition. Tapping a row toggles its tail image and adds the
 * task to selectedItems or removes it, and GetTailImage rebuilds the check state from that list on
 * redraw. The toolbar's bottom button deletes the selected ids after confirmation, while
 * btnDeleteAll removes every task and sets DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


using DRADETO.Core;
using DRADETO.Windows.Forms;
using SelreFen.OS;
using DRADETO.Resources;
using SelreFen.Conversion;
using DRADETO.UI.Components;
using DRADETO.Documenting;
using DRADETO.Documenting.Tasks;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Documenting.Types;

using SelreFen.Application.Core;


namespace DRADETO.UI.Documenting.Tasks
{
    /// <summary>
    /// 任务管理
    /// </summary> 
    public class TaskDeleteMgrForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnDeleteAll;
        private ucListBox _listBox = null;
        /// <summary>
        /// This starting instance is replaced by the condition passed to the constructor; the list
        /// queries only the replaced one.
        /// </summary>
        private TaskSearchCondition searchCondition = new TaskSearchCondition();
        /// <summary>
        /// Tasks checked by the user, kept across page loads; membership is matched by Id, both
        /// when a row is unchecked and when a row is redrawn.
        /// </summary>
        private List<DRADETO.Documenting.Serialization.DITasks.DITask> selectedItems = new List<DRADETO.Documenting.Serialization.DITasks.DITask>();
        
        public TaskDeleteMgrForm(TaskSearchCondition _searchCondition)
        {
            InitializeComponent();
            // Layout stays suspended while the list box is built and added, and is resumed at the
            // end of the constructor.
            this.SuspendLayout();
            
            
            toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.File_Delete;
            toolBar.BottomButton.Tapped += new EventHandler(btnDelete_Click);
            this.btnDeleteAll.Image = DRADETO.Resources.ImagesManager.File_SelectAll;


            // This must be set before TotalItemCount is computed below, because the search count
            // is filtered by it.
            searchCondition = _searchCondition;

            _listBox = new ucListBox(true);
            _listBox.ItemStyle = ListItemStyle.OneLineWithSepLine;
            _listBox.GetData = new ucListBox.GetDataHandler(GetData);
            _listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            _listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            _listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            // Placed under the title bar at y 60. It is 540 wide, so it ends where the toolbar
            // starts at x 540, and 420 high fills the 480-high client area below it.
            _listBox.Location = new Point(0, 60);
            _listBox.Size = new Size(540, 420);
            _listBox.Visible = true;

            // The count must use the same source as GetData; otherwise the list would ask for rows
            // past the end of the search results, or stop short of them.
            if (TaskManager.IsSearchState)
                _listBox.TotalItemCount = TaskManager.GetSearchTaskCount(searchCondition);
            else
                _listBox.TotalItemCount = TaskManager.GetTaskCount();


            _listBox.Parent = this;
            // The list is parented and updated after its count and handlers are in place, so the
            // first draw already has data.
            _listBox.Update();
             

            this.ResumeLayout(false);
        }

        #region ToolBar Button Events
        #region btnDelete_Click
        /// <summary>
        /// 删除按钮事件
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Only ids are sent for deletion, not the task objects.
            List<Guid> deletedIds = new List<Guid>();
            foreach (var task in this.selectedItems)
            {
                deletedIds.Add(((DRADETO.Documenting.Serialization.DITasks.DITask)task).Id);
            }
            // The list is never null here; with nothing checked, the method returns without
            // asking.
            if (deletedIds != null && deletedIds.Count > 0)
            {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteSelectedTasks"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // Ids are passed as strings in the default Guid text form.
                    TaskManager.DeleteTasks(deletedIds.ConvertAll(x => x.ToString()).ToArray());
                    // After deleting, the count is re-read from the same source as before, because
                    // the remaining total is not known locally.
                    if (TaskManager.IsSearchState)
                        _listBox.TotalItemCount = TaskManager.GetSearchTaskCount(searchCondition);
                    else
                        _listBox.TotalItemCount = TaskManager.GetTaskCount();

                    // The scroll position returns to the top because the count has shrunk, and the
                    // selection is emptied because its tasks are gone.
                    _listBox.ScrollerPos = 0;
                    _listBox.Update();
                    this.selectedItems.Clear();
                }
            }
        }
        #endregion
        #endregion
        #region ListBox事件

        /// <summary>
        /// 每个列表项的绘制方法
        /// </summary>
        /// <param name="g"></param>
        /// <param name="lbItem"></param>
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            // The drawing area is the item rectangle less 10 px on the right.
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            // DrawItem assumes the bound object is a DITask, as GetData supplies; task is used
            // without a null check.
            DRADETO.Documenting.Serialization.DITasks.DITask task = lbItem.BindingContext as DRADETO.Documenting.Serialization.DITasks.DITask;

            Font f1 = lbItem.TextFont;
            Font f2 = lbItem.SecondTextFont;
            Brush fillBrush = lbItem.TextBrush;

            // Two equal columns share the width left after the tail image, and two rows share the
            // height; for example, a 530-wide row with a 30-px image gives 250-px columns. The
            // name goes top-left, the notes top-right and the creation time bottom-right.
            int colWidth = (rect.Width - lbItem.TailImage.Width) / 2;
            int rowHeight = rect.Height / 2;
            g.DrawString(task.Name, f1, fillBrush,
                            new Rectangle(rect.Left + 4, rect.Top, colWidth, rowHeight),
                            ucGenericPageList<TTask, TTask>.MiddleLeftFormat);
            g.DrawString(task.Notes, f1, fillBrush,
                            new Rectangle(rect.Left + colWidth, rect.Top, colWidth, rowHeight),
                            ucGenericPageList<TTask, TTask>.MiddleRightFormat);
            g.DrawString(task.CreateTime.ToDateTimeString(" "), f2, fillBrush,
                            new Rectangle(rect.Left + colWidth, rect.Top + rowHeight, colWidth, rowHeight),
                            ucGenericPageList<TTask, TTask>.MiddleRightFormat);

        }

        /// <summary>
        /// 获取数据方法
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private List<Object> GetData(Int32 index, Int32 count)
        {
            // The list box asks for count rows starting at index; the DITask headers are returned
            // as plain objects because that is the element type the list box handler expects.
            List<Object> data = null;
            
            if (TaskManager.IsSearchState)
            {
                List<DRADETO.Documenting.Serialization.DITasks.DITask> datas = TaskManager.LoadSearchTaskHeaders(index, count, searchCondition);
                data = datas.ConvertAll<Object>(task => (Object)task);
            }
            else
            {
                List<DRADETO.Documenting.Serialization.DITasks.DITask> datas = TaskManager.LoadTaskHeaders(index, count);
                data = datas.ConvertAll<Object>(task => (Object)task);
            }

            return data;
        }
        /// <summary>
        /// 选中列表项的时候执行的操作
        /// </summary>
        /// <param name="item"></param>
        private void OnItemClicked(LBItem item)
        {
            
            // The check state is read from the tail image reference: only the exact List_UnChecked
            // image counts as unchecked, and any other image is treated as checked.
            if (item.TailImage == DRADETO.Resources.ImagesManager.List_UnChecked)
            {
                item.TailImage = DRADETO.Resources.ImagesManager.List_Checked;
                this.selectedItems.Add(item.BindingContext as DRADETO.Documenting.Serialization.DITasks.DITask);
            }
            else
            {
                item.TailImage = DRADETO.Resources.ImagesManager.List_UnChecked;
                DRADETO.Documenting.Serialization.DITasks.DITask task = item.BindingContext as DRADETO.Documenting.Serialization.DITasks.DITask;
                // RemoveAll drops every entry with the unchecked task's Id, so no copy of it stays
                // selected; a null task removes nothing.
                this.selectedItems.RemoveAll(t => t != null && task != null && t.Id == task.Id);
            }
        }
        /// <summary>
        /// 获取列表项右侧的状态图片
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private Image GetTailImage(LBItem item)
        {
           // A row whose task is already in selectedItems is drawn checked, so rows drawn again
           // after scrolling keep their selected state.
           DRADETO.Documenting.Serialization.DITasks.DITask task = item.BindingContext as DRADETO.Documenting.Serialization.DITasks.DITask;
           if (task != null && this.selectedItems.Exists(t => t != null && t.Id == task.Id))
               return DRADETO.Resources.ImagesManager.List_Checked;
           return  DRADETO.Resources.ImagesManager.List_UnChecked;
        }
        #endregion

        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            // Deleting everything needs its own confirmation and ignores the current selection and
            // any search filter.
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteAll"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                TaskManager.DeleteAll();
                // The list is emptied locally instead of being re-queried, and DialogResult OK is
                // set only on this path; deleting a selection leaves the form open.
                _listBox.TotalItemCount = 0;
                _listBox.ScrollerPos = 0;
                this.DialogResult = DialogResult.OK;
            }
        }


        #region Existed Code
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // The standard designer dispose pattern: components are released only on an explicit
            // Dispose, then the base form is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnDeleteAll = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_DeleteTitle";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Delete Tasks";
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnDeleteAll);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Delete;
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.IsDownBorder = true;
            this.btnDeleteAll.Location = new System.Drawing.Point(10, 80);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new System.Drawing.Size(80, 80);
            this.btnDeleteAll.TabIndex = 4;
            this.btnDeleteAll.TransParent = true;
            this.btnDeleteAll.Tapped += new System.EventHandler(this.btnDeleteAll_Click);
            // 
            // TaskDeleteMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TaskDeleteMgrForm";
            this.Text = "TaskDeleteMgrForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
