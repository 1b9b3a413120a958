/*
 * Shows task headers in a paged list box and lets the user open, add, search for and delete tasks.
 * The list box pulls rows on demand through GetData and paints them through DrawItem, so the form
 * only keeps TotalItemCount up to date. TaskManager.IsSearchState together with the
 * searchCondition field decides whether rows and counts come from the full list or from a search.
 * Each toolbar action opens a modal dialog and, once it closes, recounts from the matching source,
 * rewinds the scroller and calls Update.
 */
using System;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Documenting;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Tasks;

namespace DRADETO.UI.Documenting.Tasks
{
public class TaskMgrForm : ucForm
{
    ucListBox _listBox = null;
    /// <summary>
    /// Starts as a default condition and is replaced only when the search dialog returns OK.
    /// IsSearchState lives on TaskManager, so if it is already true when this form is built,
    /// InitialListBox counts with this default condition.
    /// </summary>
    TaskSearchCondition searchCondition = new TaskSearchCondition();

    private DRADETO.UI.Components.ucToolBar toolBar;
    private DRADETO.UI.Components.ucTitleBar titleBar;
    private ucToolButton btnAdd;
    private ucToolButton btnSearch;
    private ucToolButton btnDelete;

    private System.ComponentModel.IContainer components = null;

		public TaskMgrForm()
		{
				InitializeComponent();
			// Layout is suspended while images are set and the list box is created and parented,
			// then resumed without an immediate relayout.
			this.SuspendLayout();   

			// Load button image.
			btnAdd.Image = DRADETO.Resources.ImagesManager.File_Add;
			btnSearch.Image = DRADETO.Resources.ImagesManager.Search;
			btnDelete.Image = DRADETO.Resources.ImagesManager.File_DeleteMgr;

			InitialListBox();

			this.ResumeLayout(false);
		}

    private void InitialListBox()
    {
        _listBox = new ucListBox(true);
        // The list box asks GetData for a window of rows, DrawItem for each row's painting,
        // OnItemClicked on a tap and GetTailImage for the right-hand icon.
        _listBox.GetData = new ucListBox.GetDataHandler(GetData);
        _listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
        _listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
        _listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
        // The list sits under the 60-pixel title area and left of the toolbar at x=540: 540 + 100
        // = 640 wide and 60 + 420 = 480 high, matching the client size.
        _listBox.Location = new System.Drawing.Point(0, 60);
        _listBox.Size = new System.Drawing.Size(540, 420);
        _listBox.Visible = true;
        // The count must come from the same source GetData reads, or the list would request rows
        // past the end or stop short.
        if (TaskManager.IsSearchState)
            _listBox.TotalItemCount = TaskManager.GetSearchTaskCount(searchCondition);
        else
            _listBox.TotalItemCount = TaskManager.GetTaskCount();
        _listBox.Parent = this;
    }

    private void DrawItem(System.Drawing.Graphics g, LBItem lbItem)
    {
         //GetGap of clientRect.Width for right scroll bar
        System.Drawing.Rectangle clientRect = new System.Drawing.Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
        // BindingContext holds whatever GetData returned for this row, which is always a DITask.
        DITask task = lbItem.BindingContext as DITask;

        System.Drawing.Font firstTextFont = lbItem.TextFont;
        System.Drawing.Font secondTextFont = lbItem.SecondTextFont;
        System.Drawing.Brush textBrush = lbItem.TextBrush;

        // Two columns share the width left after the tail image. For a 540-pixel row, clientRect
        // is 530 wide; with a 20-pixel tail image each column is (530 - 20) / 2 = 255. The name
        // goes top-left, the notes top-right and the creation time bottom-right.
        int width = (clientRect.Width - lbItem.TailImage.Width) / 2;
        int height = clientRect.Height / 2;

        g.DrawString(task.Name, firstTextFont, textBrush,
            new System.Drawing.Rectangle(clientRect.Left + 4, clientRect.Top, width, height), ucGenericPageList<TTask, TTask>.MiddleLeftFormat);

        g.DrawString(task.Notes, firstTextFont, textBrush,
            new System.Drawing.Rectangle(clientRect.Left + width, clientRect.Top, width, height), ucGenericPageList<TTask, TTask>.MiddleRightFormat);

        g.DrawString(SelreFen.Application.Core.DateTimeEx.ToDateTimeString(task.CreateTime, " "), secondTextFont, textBrush,
            new System.Drawing.Rectangle(clientRect.Left + width, clientRect.Top + height, width, height), ucGenericPageList<TTask, TTask>.MiddleRightFormat);
    }

    private System.Collections.Generic.List<Object> GetData(int index, int count)
    {
        System.Collections.Generic.List<Object> retObjs = null;
        if (TaskManager.IsSearchState)
        {
            System.Collections.Generic.List<DITask> retDITasks = TaskManager.LoadSearchTaskHeaders(index, count, this.searchCondition);
            // The list box takes a List<Object>, so the typed headers are converted element by
            // element.
            retObjs = retDITasks.ConvertAll<Object>(delegate(DITask task) { return task; });
        }
        else
        {
            System.Collections.Generic.List<DITask> retDITasks = TaskManager.LoadTaskHeaders(index, count);
            retObjs = retDITasks.ConvertAll<Object>(delegate(DITask task) { return task; });
        }

        return retObjs;
    }

    private void OnItemClicked(LBItem item)
    {
        // The list holds only headers, so the full task is loaded by Id before editing.
        TTask task = TaskManager.Load((item.BindingContext as DITask).Id);
        if (task != null)
        {
            using (UI.Documenting.Tasks.TaskDetail.TaskDetailForm dlg = new UI.Documenting.Tasks.TaskDetail.TaskDetailForm(task, UI.Documenting.Common.CreationMode.Edit))
            {
                System.Windows.Forms.DialogResult dlgResult = dlg.ShowDialog();
                // Abort adds one row to the current count without querying. Yes recounts from the
                // active source. Any other result only redraws.
                if (dlgResult == DialogResult.Abort)
                {
                    _listBox.TotalItemCount += 1;
                }
                else if (dlgResult == DialogResult.Yes)
                {

                    if (TaskManager.IsSearchState)
                        _listBox.TotalItemCount = TaskManager.GetSearchTaskCount(searchCondition);
                    else
                        _listBox.TotalItemCount = TaskManager.GetTaskCount();
                }
                _listBox.Update();
            }
        }
    }

    private System.Drawing.Image GetTailImage(LBItem item)
    {
        return DRADETO.Resources.ImagesManager.DetailArrow;
    }

    private void btnAdd_Tapped(object sender, EventArgs e)
    {
        // Not wrapped in using, so it is disposed explicitly after the dialog closes.
        AddDUTForm addForm = new AddDUTForm(null,null,DRADETO.UI.Documenting.Common.CreationMode.New);        

        if (addForm.ShowDialog() == DialogResult.OK)
        {
            // The count is reset from the same source as GetData, search or full list.
            if (TaskManager.IsSearchState)
                _listBox.TotalItemCount = TaskManager.GetSearchTaskCount(searchCondition);
            else
                _listBox.TotalItemCount = TaskManager.GetTaskCount();
            // Rewinds to the first row so the refreshed count and page start together.
            _listBox.ScrollerPos = 0;
            _listBox.Update();
        }

        addForm.Dispose();
    }

    private void btnSearch_Tapped(object sender, EventArgs e)
    {
        using (TaskSearchForm searchForm = new TaskSearchForm())
        {
            if (searchForm.ShowDialog() == DialogResult.OK)
            {
                searchCondition = searchForm.SearchCondition;
                // SearchAll leaves search mode, so GetData and later counts go back to the full
                // list.
                if (searchCondition.SearchAll)
                {
                    TaskManager.IsSearchState = false;
                    _listBox.TotalItemCount = TaskManager.GetTaskCount();
                }
                else
                {
                    TaskManager.IsSearchState = true;
                    _listBox.TotalItemCount = TaskManager.GetSearchTaskCount(searchCondition);
                }

                _listBox.ScrollerPos = 0;
                _listBox.Update();
            }
        }
    }

    private void btnDelete_Tapped(object sender, EventArgs e)
    {
        // A password prompt appears only when task data security is on and a password is set. A
        // failed check returns before the delete dialog opens.
        if (DRADETO.Core.AuthorityManager.EnabledTaskDataSecurity)
        {
            String pwd = DRADETO.Core.AuthorityManager.DataPassword;
            if (!string.IsNullOrEmpty(pwd))
            {
                if (!DRADETO.UI.Components.AuthorityManagerHelper.CheckPassword(pwd, null, null))
                    return;
            }
        }

        using (TaskDeleteMgrForm deleteMgrForm = new TaskDeleteMgrForm(this.searchCondition))
        {
            deleteMgrForm.ShowDialog();
            // The count is refreshed whatever the dialog returned, since rows may have been
            // deleted before it closed.
            if (TaskManager.IsSearchState)
                _listBox.TotalItemCount = TaskManager.GetSearchTaskCount(searchCondition);
            else
                _listBox.TotalItemCount = TaskManager.GetTaskCount();
            _listBox.ScrollerPos = 0;
            _listBox.Update();
        }
    }		

	#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
				// Designer components are released only on an explicit Dispose, not from the
				// finalizer path.
				if( disposing && (components != null) )
				{
						components.Dispose();
				}
				base.Dispose( disposing );
		}
	#endregion

	#region Windows Form Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
		private void InitializeComponent()
		{
				this.toolBar = new DRADETO.UI.Components.ucToolBar();
				this.titleBar = new DRADETO.UI.Components.ucTitleBar();
				this.btnAdd = new DRADETO.Windows.Forms.ucToolButton();
				this.btnSearch = new DRADETO.Windows.Forms.ucToolButton();
				this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
				this.toolBar.SuspendLayout();
				this.SuspendLayout();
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
				// titleBar
				// 
				this.titleBar.Image = null;
                this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_Tests";
				this.titleBar.Location = new System.Drawing.Point(0, 0);
				this.titleBar.Name = "titleBar";
				this.titleBar.TabIndex = 1;
                this.titleBar.Title = "Test Center";
				this.titleBar.HomeButtonVisible = true;
				// 
				// btnAdd
				// 
				this.btnAdd.IsDownBorder = true;
				this.btnAdd.Location = new System.Drawing.Point(10, 80);
				this.btnAdd.Name = "btnAdd";
				this.btnAdd.Size = new System.Drawing.Size(80, 80);
				this.btnAdd.TabIndex = 8;
				this.btnAdd.TransParent = false;
				this.btnAdd.Tapped += new EventHandler(this.btnAdd_Tapped);
				// 
				// btnSearch
				// 
				this.btnSearch.IsDownBorder = true;
				this.btnSearch.Location = new System.Drawing.Point(10, 160);
				this.btnSearch.Name = "btnSearch";
				this.btnSearch.Size = new System.Drawing.Size(80, 80);
				this.btnSearch.TabIndex = 9;
				this.btnSearch.TransParent = false;
                this.btnSearch.Tapped += new EventHandler(this.btnSearch_Tapped);
				//
				//  btnDelete
				//                
                this.btnDelete.IsDownBorder = true;
				this.btnDelete.Location = new System.Drawing.Point(10, 240);
				this.btnDelete.Name = "btnDelete";
				this.btnDelete.Size = new System.Drawing.Size(80, 80);
				this.btnDelete.TabIndex = 10;
				this.btnDelete.TransParent = false;
				this.btnDelete.Tapped += new EventHandler(this.btnDelete_Tapped);
				// 
				// TaskMgrForm
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
				this.ClientSize = new System.Drawing.Size(640, 480);
				this.Controls.Add(this.titleBar);
				this.Controls.Add(this.toolBar);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				this.Name = "TaskMgrForm";
				this.Text = "TaskMgrForm";
				this.toolBar.ResumeLayout(false);
				this.ResumeLayout(false);

		}
		#endregion
}
}
