/*
 * Shows stored results in a paged checkbox list and deletes either the ticked ones or every result
 * in scope. _type picks the scope. Normal uses all results, or the search results when
 * ResultManager.IsSearchState is set. Instrument and the remaining type use results tied to
 * _conditionID. The list box calls back into GetData for rows, DrawItem to paint them,
 * OnItemClicked to toggle ticks, and GetTailImage to redraw ticks from selectedItems. The same
 * three-way choice is made for counts, rows and deletes, and these must stay in step.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System;
using DRADETO.Resources;
using DRADETO.Documenting;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Serialization.DIResults;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Results
{
    /// <summary>
    /// 删除任务文件管理器窗体
    /// </summary>
    public class ResultDeleteMgrForm : ucForm
    {
        private IContainer components = null;
        private ucListBox _listBox = null;
        /// <summary>
        /// Chooses which ResultManager calls supply counts, rows and delete-all.
        /// </summary>
        private ResultMgrFormType _type;
        /// <summary>
        /// 任务检索条件
        /// </summary>
        private ResultSearchCondition searchCondition = new ResultSearchCondition();
        /// <summary>
        /// 已被选择的列表项集合
        /// </summary>
        private List<DIResult> selectedItems = new List<DIResult>();
        /// <summary>
        /// 管理器相关数据源ID
        /// </summary>
        private Guid _conditionID = Guid.Empty;
        private ucToolBar toolBar;
        /// <summary>
        /// 选择对话框窗体标题栏对象
        /// </summary>
        private ucTitleBar titleBar;
        private ucToolButton btnDeleteAll;
        #region 构造函数
        /// <summary>
        /// 检索状态下构造函数
        /// </summary>
        /// <param name="_searchCondition"></param>
        public ResultDeleteMgrForm(ResultSearchCondition _searchCondition, ResultMgrFormType type, Guid id)
        {
            InitializeComponent();
            this.SuspendLayout();
            this.toolBar.BottomButton.Image = ImagesManager.File_Delete;
            // The bottom toolbar button deletes only the ticked results.
            this.toolBar.BottomButton.Tapped += new EventHandler(this.btnDelete_Click);
            this.btnDeleteAll.Image = ImagesManager.File_SelectAll;
            searchCondition = _searchCondition;
            this._type = type;
            this._conditionID = id;
            _listBox = new ucListBox(true);
            _listBox.ItemStyle = ListItemStyle.CheckBoxListItemStyle;
            _listBox.GetData = new ucListBox.GetDataHandler(this.GetData);
            _listBox.DrawItem = new ucListBox.DrawItemHandler(this.DrawItem);
            _listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            _listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            _listBox.Location = new Point(0, 60);
            _listBox.Size = new Size(540, 420);
            _listBox.Visible = true;
            // TotalItemCount must come from the same source GetData reads. Otherwise the list
            // would ask for rows that do not exist.
            if (_type == ResultMgrFormType.Normal)
            {
                if (ResultManager.IsSearchState)
                    _listBox.TotalItemCount = ResultManager.GetSearchResultCount(searchCondition);
                else
                    _listBox.TotalItemCount = ResultManager.GetResultCount();
            }
            else if (_type == ResultMgrFormType.Instrument)
                _listBox.TotalItemCount = ResultManager.GetInstrumentResultCount(_conditionID);
            else
                _listBox.TotalItemCount = ResultManager.GetTaskResultCount(_conditionID);
            _listBox.Parent = this;
            _listBox.Update();
            this.ResumeLayout(false);
        }
        #endregion

        #region 列表项控制相关
        /// <summary>
        /// 按钮的点击事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            List<Guid> lstID = new List<Guid>();
            for (int i = 0; i < selectedItems.Count; i++)
            {
                lstID.Add(selectedItems[i].Id);
            }
            // An empty selection returns without prompting or deleting.
            if (lstID != null && lstID.Count > 0)
            {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteSelectedResults"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // IDs are passed to ResultManager as strings.
                    ResultManager.DeleteResults(lstID.ConvertAll(x => x.ToString()).ToArray());
                    if (_type == ResultMgrFormType.Normal)
                    {
                        if (ResultManager.IsSearchState)
                            _listBox.TotalItemCount = ResultManager.GetSearchResultCount(searchCondition);
                        else
                            _listBox.TotalItemCount = ResultManager.GetResultCount();
                    }
                    else if (_type == ResultMgrFormType.Instrument)
                        _listBox.TotalItemCount = ResultManager.GetInstrumentResultCount(_conditionID);
                    else
                        _listBox.TotalItemCount = ResultManager.GetTaskResultCount(_conditionID);
                    // The count has just shrunk. Resetting the scroll to the top and calling
                    // Update reloads rows from the first page.
                    _listBox.ScrollerPos = 0;
                    _listBox.Update();
                    // The deleted results are gone, so the selection is emptied.
                    selectedItems.Clear();
                }
            }
        }

        private void DrawItem(Graphics g, LBItem lbItem)
        {
            // Drawing area is the item rect less 10 px on the right.
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            DIResult result = lbItem.BindingContext as DIResult;
            Font font0 = lbItem.TextFont;
            Font font1 = lbItem.SecondTextFont;
            Brush pb = lbItem.TextBrush;
            // Two columns and two rows. For example, a 530 px item with a 40 px tail image gives
            // rect width 520 and columns of (520 - 40) / 2 = 240. Top-left shows the task name,
            // top-right the result type, bottom-left the DUT name and bottom-right the execution
            // time.
            int width = (rect.Width - lbItem.TailImage.Width) / 2;
            int height = rect.Height / 2;
            // A ResultType of 0 is shown as as-found; every other value as as-left.
            string restype = result.ResultType == 0 ? StringsManager.GetString(EnumDescription.GetEnumDescription(TResultType.AsFound)) : StringsManager.GetString(EnumDescription.GetEnumDescription(TResultType.AsLeft));
            g.DrawString(result.TaskName, font0, pb, new Rectangle(rect.Left + 4, rect.Top, width, height), ucGenericPageList<TResult, TResult>.MiddleLeftFormat);
            // The right column is drawn 25 px narrower than the left.
            g.DrawString(restype, font0, pb, new Rectangle(rect.Left + width, rect.Top, width - 25, height), ucGenericPageList<TResult, TResult>.MiddleRightFormat);
            g.DrawString(result.DUTName, font0, pb, new Rectangle(rect.Left + 4, rect.Top + height, width, height), ucGenericPageList<TResult, TResult>.MiddleLeftFormat);
            Image img = result.IsPassed ? ImagesManager.Task_Passed : ImagesManager.Task_NotPassed;
            // The pass or fail icon is skipped when the image resource is null.
            if (img != null)
                GraphicsHelper.DrawImageWithDefaultColorKey(g, img, new Rectangle(rect.Left + rect.Width - img.Width - 26, rect.Top + 3, img.Width, img.Height), new Rectangle(0, 0, img.Width, img.Height));
            g.DrawString(result.ExecuteDateTime.ToDateTimeString(" "), font1, pb, new Rectangle(rect.Left + width, rect.Top + height, width, height), ucGenericPageList<TResult, TResult>.MiddleRightFormat);
        }

        /// <summary>
        /// Returns the rows the list asks for. The Normal branch pages with index and count; the
        /// instrument and task branches load every result for _conditionID and return the requested page.
        /// </summary>
        private List<object> GetData(int index, int count)
        {
            List<object> lstResults = null;
            if (_type == ResultMgrFormType.Normal)
            {
                if (ResultManager.IsSearchState)
                    lstResults = ResultManager.LoadSearchResultHeaders(index, count, this.searchCondition).ConvertAll(x => (object)x);
                else
                    lstResults = ResultManager.LoadResultHeaders(index, count).ConvertAll(x => (object)x);
            }
            else if (_type == ResultMgrFormType.Instrument)
                lstResults = PageOf(ResultManager.LoadInstrumentResult(_conditionID).ConvertAll(x => (object)x), index, count);
            else
                lstResults = PageOf(ResultManager.LoadTaskResult(_conditionID).ConvertAll(x => (object)x), index, count);
            return lstResults;
        }

        /// <summary>
        /// Slices one page from a fully loaded list. An index at or past the end gives an empty
        /// list. Otherwise the count is clipped: with 25 items, index 20 and count 10, it returns
        /// GetRange(20, 5).
        /// </summary>
        private static List<object> PageOf(List<object> all, int index, int count)
        {
            if (index >= all.Count)
                return new List<object>();
            return all.GetRange(index, Math.Min(count, all.Count - index));
        }

        /// <summary>
        /// 控制列表项点击后选择按钮的状态更改处理
        /// </summary>
        /// <param name="item"></param>
        private void OnItemClicked(LBItem item)
        {
            // Tick state is read by comparing the tail image with the List_UnChecked reference,
            // then flipped.
            if (item.TailImage == ImagesManager.List_UnChecked)
            {
                item.TailImage = ImagesManager.List_Checked;
                this.selectedItems.Add(item.BindingContext as DIResult);
            }
            else
            {
                item.TailImage = ImagesManager.List_UnChecked;
                DIResult result = item.BindingContext as DIResult;
                // Removal is by Id, so a different object for the same result is still removed. If
                // the row is not a DIResult, nothing matches.
                this.selectedItems.RemoveAll(x => result != null && x.Id == result.Id);
            }
        }
        /// <summary>
        /// A row is drawn ticked when its result is already in the selection.
        /// </summary>
        private Image GetTailImage(LBItem item)
        {
            DIResult result = item.BindingContext as DIResult;
            // Called as rows are drawn. A row is ticked only if selectedItems holds a result with
            // the same Id.
            if (result != null && this.selectedItems.Exists(x => x.Id == result.Id))
                return ImagesManager.List_Checked;
            return ImagesManager.List_UnChecked;
        }

        /// <summary>
        /// After confirmation, the delete follows _type the same way the counts do. The list is
        /// then emptied and the form closes with OK.
        /// </summary>
        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteAllResults"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                if (_type == ResultMgrFormType.Normal)
                    ResultManager.DeleteAll();
                else if (_type == ResultMgrFormType.Instrument)
                    ResultManager.DeleteInstrumentAllResult(_conditionID);
                else
                    ResultManager.DeleteTaskAllResult(_conditionID);
                this._listBox.TotalItemCount = 0;
                this._listBox.ScrollerPos = 0;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the title bar and the toolbar with its delete-all button are built here. The list
        /// box is created and placed in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnDeleteAll = new DRADETO.Windows.Forms.ucToolButton();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnDeleteAll);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Bottom;
            // 
            // btnDeleteAll
            //
            this.btnDeleteAll.IsDownBorder = true;
            this.btnDeleteAll.Location = new System.Drawing.Point(10, 80);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new System.Drawing.Size(80, 80);
            this.btnDeleteAll.TabIndex = 5;
            this.btnDeleteAll.TransParent = true;
            this.btnDeleteAll.Tapped += new System.EventHandler(this.btnDeleteAll_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_DeleteTitle";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Delete Tasks";
            // 
            // ResultDeleteMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultDeleteMgrForm";
            this.Text = "ResultDeleteMgrForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
