/*
 * Shows a table of numbered text choices as a three-column grid of items and returns the one the
 * user picks. The constructor copies the table into a list whose order sets both the grid
 * positions and the index used for preselection. Callers should set SelectValue before the form
 * loads, because Load hands the matching index to the grid. Picking an item stores its key in
 * SelectValue and sets DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Core;

namespace DRADETO.UI.HART
{
    public class EnumEditForm : ucForm
    {
        #region Fields

        private System.ComponentModel.IContainer components = null;
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucGridView grid = null;

        private string title = string.Empty;

        /// <summary>
        /// Index into list of the entry whose key equals SelectValue, or -1 while nothing has
        /// matched; Load passes it to the grid as the initial selection.
        /// </summary>
        private int selectIndex = -1;
        /// <summary>
        /// Snapshot of the constructor's dictionary in enumeration order; grid item i displays
        /// list[i], so list indices and grid positions line up.
        /// </summary>
        private List<KeyValuePair<uint, string>> list = new List<KeyValuePair<uint, string>>();
        private uint selectValue;

        #endregion


        #region Public methods
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                this.title = value;
                titleBar.Title = value;
            }
        }

        public uint SelectValue
        {
            get { return selectValue; }
            set
            {
                if (value < 0) value = 0;

                // Linear search by key; if no entry has this key, both selectValue and selectIndex
                // keep their previous values, so an unknown value is silently ignored.
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Key == value)
                    {
                        selectValue = value;
                        selectIndex = i;
                        break;
                    }
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary> 
        /// 사용되고 있는 모든 리소스를 정리합니다. 
        /// </summary> 
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param> 
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component initialization

        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(540, 55);
            this.titleBar.TabIndex = 3;
            this.titleBar.Title = "";
            // 
            // EnumEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "EnumEditForm";
            this.Text = "EnumEditForm";
            this.Load += new System.EventHandler(this.EnumEditForm_Load);
            this.ResumeLayout(false);
        }

        #endregion


        #region Constructors
        public EnumEditForm(Dictionary<uint, string> tables)
        {
            InitializeComponent();

            this.SuspendLayout();
            toolBar.BottomButton.Visible = false;

            foreach (KeyValuePair<uint, string> x in tables)
            {
                list.Add(x);
            }

            grid = new ucGridView();
            grid.Size = new System.Drawing.Size(530, 419);
            grid.Location = new System.Drawing.Point(5, 61);
            grid.ItemHeight = 50;
            grid.Columns = 3;
            grid.MarginLeft = 4;
            grid.MarginTop = 4;
            grid.ItemHSpace = 5;
            grid.ItemWidth = 170;
            grid.TransParent = true;
            grid.Style = GVStyle.Images;
            grid.Parent = this;
            grid.OnSingleSelectedChanged += new OnSingleSelectedChangedHandler(grid_OnSingleSelectedChanged);
            grid.VScroller.Pos = 0;

            this.ResumeLayout();
        }
        #endregion
        #region Events

        void grid_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            selItem.Selected = true;

            // Each item's BindingContext is the boxed pair from list (see Load), so this type test
            // recovers the key; any other context plays an error sound instead.
            if (selItem.BindingContext is KeyValuePair<uint, string>)
            {
                KeyValuePair<uint, string> item = (KeyValuePair<uint, string>)(object)selItem.BindingContext;

                this.SelectValue = item.Key;
                // Setting DialogResult closes the form when it was shown with ShowDialog,
                // returning OK to the caller.
                DialogResult = DialogResult.OK;
            }
            else
            {
                Sound.Error();
            }
        }


        private void EnumEditForm_Load(object sender, EventArgs e)
        {
            // Runs at Load rather than in the constructor so that a SelectValue set after
            // construction is already reflected in selectIndex.
            grid.Initialize(
                new List<string>(this.list.ConvertAll(x => x.Value)),
                this.list.ConvertAll(x => (object)x),
                new int[] { this.selectIndex });
        }


        #endregion

    }
}
