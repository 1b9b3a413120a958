/*
 * Shows stored result headers in a custom paged list box on a borderless 640x480 form, and lets
 * the user search, open and delete results. The constructor takes a management type and an id.
 * Normal lists all results, or only those that match the current search. Instrument lists the
 * results tied to the id, and any other type lists the results of the task with that id. The list
 * box calls back GetData to fetch the rows it needs, DrawItem to paint each row, GetTailImage for
 * the row arrow and OnItemClicked to open a detail dialog. Searching and deleting both recount the
 * rows, move the scroll position back to the top and redraw. ResultManager.IsSearchState is static
 * and shared between forms, while searchCondition starts as a new default condition in each form.
 */
#region using namespace

using System;
using System.ComponentModel;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;
using SelreFen.Application.Core;

using DRADETO.Core;
using DRADETO.Windows.Forms;

using DRADETO.Resources;
using DRADETO.UI.Components;

using DRADETO.Documenting;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Serialization.DIResults;
using DRADETO.Documenting.Tasks;

#endregion using namespace

namespace DRADETO.UI.Documenting.Results
{
    /// <summary>
    /// 管理任务的数据类
    /// </summary>
    public class ResultMgrForm : ucForm
    {
        #region Fileds

        /// <summary>
        /// 查询结果的可定制列表
        /// </summary>
        private ucListBox _listBox = null;

        ///<summary>
        /// 搜索查询条件 
        /// </summary>
        private ResultSearchCondition searchCondition = new ResultSearchCondition();

        /// <summary>
        /// 管理类型
        /// </summary>
        private ResultMgrFormType _type;
        /// <summary>
        /// 查询条件的ID
        /// </summary>
        private Guid _conditionID = Guid.Empty;

        #endregion Fileds

        #region Constructors

        /// <summary>
        /// 构造函数，需要选择管理类型
        /// </summary>
        /// <param name="type">管理类型：普通管理器</param>
        public ResultMgrForm(ResultMgrFormType type, Guid id) : base()
        {
            // InitializeComponent creates btnSearch and btnDelete, so it must run before their
            // images and visibility are set below.
            InitializeComponent();

            SuspendLayout();

            _type = type;
            _conditionID = id;

            btnSearch.Image = ImagesManager.Search;
            btnDelete.Image = ImagesManager.File_DeleteMgr;

            // Only the Normal branches of GetData and the count code use searchCondition, so a
            // search would have no effect on the instrument or task lists.
            if (_type != ResultMgrFormType.Normal)
                btnSearch.Visible = false;

            // InitialListBox reads _type and _conditionID to pick the row count, so it has to run
            // after both are assigned.
            InitialListBox();

            ResumeLayout(false);
        }

        #endregion Constructors

        #region Private Method

        /// <summary>
        /// 初始化ListBox控件，设定属性和事件处理函数
        /// </summary>
        private void InitialListBox()
        {
            _listBox = new ucListBox(true);
            _listBox.GetData = GetData;
            _listBox.DrawItem = DrawItem;
            _listBox.OnItemClicked = OnItemClicked;
            _listBox.GetTailImage = GetTailImage;

            // The list takes the left 540 pixels. The toolbar sits at x = 540 and fills the rest
            // of the 640-pixel width.
            _listBox.Location = new Point(0, 60);
            _listBox.Size = new Size(540, 420);
            _listBox.Visible = true;

            // TotalItemCount must use the same three-way choice as GetData. If the count is larger
            // than what GetData can return, the extra rows come back empty.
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

            // Setting Parent adds the list box to this form's Controls, so the form disposes it
            // along with itself.
            _listBox.Parent = this;
        }

        /// <summary>
        /// 绘制列表项的函数，当需要绘制某一项的时候，会回调该函数
        /// </summary>
        /// <param name="g">draw的图面画布</param>
        /// <param name="lbItem">列表项</param>
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            // The row is drawn 10 pixels narrower than the item rectangle, which leaves a right
            // margin.
            Rectangle rct = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y,
                                          lbItem.Rect.Width - 10, lbItem.Rect.Height);

            // BindingContext holds the DIResult object that GetData returned for this row.
            DIResult task = lbItem.BindingContext as DIResult;

            Font font = lbItem.TextFont;
            Font font2 = lbItem.SecondTextFont;
            Brush br = lbItem.TextBrush;

            // The row is split into a 2x2 grid, with the tail image width taken off first. For
            // example, a 530-pixel row with a 30-pixel tail image gives w = 250, and h is half the
            // row height. Task name goes top left, result type top right, DUT name bottom left and
            // execute time bottom right.
            int w = (rct.Width - lbItem.TailImage.Width) / 2;
            int h = rct.Height / 2;

            // Any ResultType other than 0 is shown as as-left.
            String str = task.ResultType == 0 ?
                        StringsManager.GetString(EnumDescription.GetEnumDescription(TResultType.AsFound)) :
                        StringsManager.GetString(EnumDescription.GetEnumDescription(TResultType.AsLeft));

            g.DrawString(task.TaskName, font, br,
                        new Rectangle(rct.Left + 4, rct.Top, w, h),
                        ucGenericPageList<TResult, TResult>.MiddleLeftFormat);

            // The result-type cell ends 25 pixels short of the date cell below it, so the
            // right-aligned type text stops further left than the date.
            g.DrawString(str, font, br,
                new Rectangle(rct.Left + w, rct.Top, w - 25, h),
                ucGenericPageList<TResult, TResult>.MiddleRightFormat);

            g.DrawString(task.DUTName, font, br,
                        new Rectangle(rct.Left + 4, rct.Top + h, w, h),
                        ucGenericPageList<TResult, TResult>.MiddleLeftFormat);

            // The pass or not-passed icon is drawn in the top right corner, 6 pixels in from the
            // right edge and 3 pixels down. The whole image is used as the source rectangle.
            Image img = task.IsPassed ? ImagesManager.Task_Passed : ImagesManager.Task_NotPassed;

            if (img != null)
                GraphicsHelper.DrawImageWithDefaultColorKey(g, img,
                                    new Rectangle(rct.Left + rct.Width - img.Width - 6, rct.Top + 3, img.Width, img.Height),
                                    new Rectangle(0, 0, img.Width, img.Height));

            g.DrawString(task.ExecuteDateTime.ToDateTimeString(" "), font2, br,
                        new Rectangle(rct.Left + w, rct.Top + h, w, h),
                        ucGenericPageList<TResult, TResult>.MiddleRightFormat);
        }

        /// <summary>
        /// 获取数据的函数,当需要刷新某知道项时，返回需要刷新的那项数据
        /// </summary>
        /// <param name="index">开始位置或单列</param>
        /// <param name="count">刷新的条数</param>
        /// <returns>列表</returns>
        private List<object> GetData(int index, int count)
        {
            // The method returns one object per DIResult, in the order the manager supplied them.
            List<Object> gsObj = null;

            if (_type == ResultMgrFormType.Normal)
            {
                // Only the Normal type pages with index and count; Instrument and task lists load
                // the full set on each call and return the requested slice of it.
                if (ResultManager.IsSearchState)
                {
                    List<DIResult> results = ResultManager.LoadSearchResultHeaders(index, count, searchCondition);
                    gsObj = results.ConvertAll(task => (Object)task);
                }
                else
                {
                    List<DIResult> results = ResultManager.LoadResultHeaders(index, count);
                    gsObj = results.ConvertAll(task => (Object)task);
                }
            }
            else if (_type == ResultMgrFormType.Instrument)
            {
                List<DIResult> results = ResultManager.LoadInstrumentResult(_conditionID);
                // Both GetRange arguments are clamped, so paging past the end returns a short or
                // empty list instead of throwing. With 25 results, index 20 and count 10 give
                // GetRange(20, 5). Index 30 gives GetRange(25, 0), which is an empty list.
                results = results.GetRange(Math.Min(index, results.Count), Math.Max(0, Math.Min(count, results.Count - index)));
                gsObj = results.ConvertAll(task => (Object)task);
            }
            else
            {
                List<DIResult> results = ResultManager.LoadTaskResult(_conditionID);
                // Same clamping as in the instrument branch, applied to the task's result list.
                results = results.GetRange(Math.Min(index, results.Count), Math.Max(0, Math.Min(count, results.Count - index)));
                gsObj = results.ConvertAll(task => (Object)task);
            }

            return gsObj;
        }

        /// <summary>
        /// 当列表项被点击的时候，弹出详细页面
        /// </summary>
        /// <param name="item"></param>
        private void OnItemClicked(LBItem item)
        {
            ResultInfoForm _dataInfoForm = null;

            // 打开结果详细页面
            TResult task = ResultManager.Load((item.BindingContext as DIResult).Id);

            // The row holds only a header, so the full result is loaded by Id. If the load returns
            // null, no dialog opens.
            if(task != null)
            {
                _dataInfoForm = new ResultInfoForm(task);
                // ShowDialog does not dispose the form when it closes, so the form is disposed
                // here explicitly.
                _dataInfoForm.ShowDialog();
                _dataInfoForm.Dispose();
            }
        }

        /// <summary>
        /// 获取添加在列表项中末尾的图片
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private Image GetTailImage(LBItem item)
        {
            // Every row shows the same detail arrow. DrawItem reads its width to size the text
            // columns.
            return ImagesManager.DetailArrow;
        }

        /// <summary>
        /// 搜索任务
        /// </summary>
        private void btnSearch_Tapped(object sender, EventArgs e)
        {
            // 执行搜索
            using (ResultSearchForm form = new ResultSearchForm())
            {
                //显示对话框, 执行搜索;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The dialog's condition replaces the form's condition. GetData and the
                    // recount after a delete both use it while IsSearchState is true.
                    searchCondition = form.SearchCondition;

                    // 若搜索全部,则不再是搜素状态;
                    if (searchCondition.SearchAll)
                    {
                        // Choosing "search all" clears the shared search state, so later GetData
                        // calls page through all results without a filter.
                        ResultManager.IsSearchState = false;
                        _listBox.TotalItemCount = ResultManager.GetResultCount();
                    }
                    else
                    {
                        //将查询的结果显示出来
                        ResultManager.IsSearchState = true;
                        _listBox.TotalItemCount = ResultManager.GetSearchResultCount(searchCondition);
                    }

                    // The scroll position goes back to 0 because the old position could be past
                    // the end of the new row count.
                    _listBox.ScrollerPos = 0;
                    _listBox.Update();
                }
            }
        }

        /// <summary>
        /// 删除任务
        /// </summary>
        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            // A password is asked for only when data security is on and a data password is set. If
            // the check fails, the method returns before the delete form opens.
            if (AuthorityManager.EnabledTaskDataSecurity)
            {
                String dataPassword = AuthorityManager.DataPassword;

                if (!string.IsNullOrEmpty(dataPassword))
                {
                    //提供输入密码的窗口
                    if (!AuthorityManagerHelper.CheckPassword(dataPassword, null, null))
                    {
                        return;
                    }
                }
            }

            // 进入删除页面
            using (ResultDeleteMgrForm deleteForm = new ResultDeleteMgrForm(searchCondition, _type, _conditionID))
            {
                // The rows are recounted however the delete dialog was closed, because results may
                // have been removed while it was open. The recount uses the same three-way choice
                // as InitialListBox.
                deleteForm.ShowDialog();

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

                _listBox.ScrollerPos = 0;
                _listBox.Update();
            }
        }

        #endregion Private Method

        #region Dispose

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null and Dispose passes
        /// straight to the base class.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 释放窗口
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Windows Form Designer generated code

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnSearch;
        private ucToolButton btnDelete;

        /// <summary>
        /// Delete sits above Search in the toolbar, at y = 80 and y = 160. The title text is looked
        /// up through the localizable keyword, with "Data Center" as the design-time text.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.btnSearch = new ucToolButton();
            this.btnDelete = new ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_Datas";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 3;
            this.titleBar.Title = "Data Center";
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnSearch);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // btnSearch
            // 
            this.btnSearch.IsDownBorder = true;
            this.btnSearch.Location = new Point(10, 160);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(80, 80);
            this.btnSearch.TabIndex = 12;
            this.btnSearch.TransParent = false;
            this.btnSearch.Tapped += new EventHandler(this.btnSearch_Tapped);
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new Point(10, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(80, 80);
            this.btnDelete.TabIndex = 13;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new EventHandler(this.btnDelete_Tapped);
            // 
            // ResultMgrForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ResultMgrForm";
            this.Text = "DataMgrForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
