/*
 * Lists an application's stored records in pages, using three delegates from the subclass: one
 * gives the record count, one loads a page and one deletes a record. The constructor builds the
 * title bar, tool bar and list box in code, then starts in normal style. The IsDeleteStyle setter
 * switches between the two modes; each switch empties the checked set and swaps which buttons and
 * row images show. In delete style a tap checks or unchecks a row and keeps selectedItems in step.
 * The bottom button asks once, deletes each checked record and then reloads from the top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.Apps.AppBase
{
    /// <summary>
    /// Screen listing an application's stored records, newest first, a page at a time. A tap on a row
    /// shows the record; the delete manager removes the checked rows. The application's form draws
    /// the rows and shows the detail.
    /// </summary>
    public abstract class RecordsForm<TInfo> : ucForm where TInfo : class
    {
        protected ucTitleBar titleBar;
        protected ucToolBar toolBar;
        protected ucToolButton btnDelete;
        private ucListBox listBox;
        private readonly string appNameKey;
        private readonly Func<int> getCount;
        private readonly Action<TInfo> deleteInfo;
        /// <summary>
        /// Records checked in delete style. Every change of style and every Reload empties it, so
        /// it holds only rows checked since then.
        /// </summary>
        private List<TInfo> selectedItems = new List<TInfo>();
        private bool isDeleteStyle = false;

        /// <param name="appNameKey">String key of the application's name, the caption of the delete question.</param>
        /// <param name="getCount">Number of stored records.</param>
        /// <param name="loadPage">The records from an index on, newest first.</param>
        /// <param name="deleteInfo">Deletes a stored record.</param>
        protected RecordsForm(string appNameKey, Func<int> getCount, Func<int, int, List<TInfo>> loadPage, Action<TInfo> deleteInfo)
        {
            this.appNameKey = appNameKey;
            this.getCount = getCount;
            this.deleteInfo = deleteInfo;
            SuspendLayout();
            this.titleBar = new ucTitleBar();
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.toolBar = new ucToolBar();
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            // With DialogResult.None a tap on this button runs its handler instead of closing the
            // dialog; the bottom button is set the same way below.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += TopButton_Tapped;
            this.toolBar.BottomButton.Image = ImagesManager.File_Delete;
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += BottomButton_Tapped;
            this.btnDelete = AddToolButton("btnDelete", ImagesManager.File_DeleteMgr, 80, 2, delegate { IsDeleteStyle = true; });
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = GetType().Name;
            this.Text = this.Name;

            this.listBox = new ucListBox(true);
            // The list box takes pages as lists of objects, so each page is widened to object
            // while the records themselves pass through unchanged.
            this.listBox.GetData = (index, count) => loadPage(index, count).ConvertAll<object>(info => info);
            this.listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            this.listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            this.listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            this.listBox.Location = new Point(0, 60);
            this.listBox.Size = new Size(540, 420);
            // The count is read only here and in Reload, so deletions show in the list only after
            // Reload.
            this.listBox.TotalItemCount = getCount();
            this.listBox.Parent = this;

            // Uses the property rather than the field so that normal style is fully applied: the
            // bottom button hides and rows get the normal item style.
            IsDeleteStyle = false;
            ResumeLayout(false);
        }

        /// <summary>
        /// In delete style a tap checks a row, the form's own tool buttons hide and the bottom button
        /// deletes the checked rows.
        /// </summary>
        private bool IsDeleteStyle
        {
            get { return this.isDeleteStyle; }
            set
            {
                this.isDeleteStyle = value;
                this.selectedItems.Clear();
                this.toolBar.BottomButton.Visible = value;
                // Only the buttons added through AddToolButton are toggled. The top button stays
                // because it leaves delete style, and the bottom button is the delete action.
                foreach (Control button in this.toolBar.Controls)
                {
                    if (button is ucToolButton && button != this.toolBar.TopButton && button != this.toolBar.BottomButton)
                    {
                        button.Visible = !value;
                    }
                }
                this.listBox.ItemStyle = value ? ListItemStyle.DeleteStyle : ListItemStyle.NormalStyle;
                this.listBox.Update();
            }
        }

        /// <summary>
        /// Draws the record's columns in the row's text area.
        /// </summary>
        protected abstract void DrawRecord(Graphics g, LBItem item, TInfo info, Rectangle rect);

        /// <summary>
        /// Shows the tapped record.
        /// </summary>
        protected abstract void ShowDetail(TInfo info);

        /// <summary>
        /// Puts a button of the form's own on the tool bar; it hides in delete style.
        /// </summary>
        protected ucToolButton AddToolButton(string name, Image image, int top, int tabIndex, EventHandler tapped)
        {
            ucToolButton button = new ucToolButton();
            button.Image = image;
            button.IsDownBorder = true;
            button.Location = new Point(10, top);
            button.Name = name;
            button.Size = new Size(80, 80);
            button.TabIndex = tabIndex;
            button.TransParent = false;
            button.Tapped += tapped;
            this.toolBar.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Lists the stored records again from the top.
        /// </summary>
        protected void Reload()
        {
            this.selectedItems.Clear();
            this.listBox.TotalItemCount = this.getCount();
            // Returns to the first page, because after deletions the old scroll position may lie
            // past the new end.
            this.listBox.ScrollerPos = 0;
            this.listBox.Update();
        }

        private void DrawItem(Graphics g, LBItem item)
        {
            // The text area starts 4 px in and leaves 14 px plus the tail image width on the
            // right. For example, a 540 px row with a 32 px image gives a width of 540 - 14 - 32 =
            // 494 px.
            Rectangle rect = new Rectangle(item.Rect.X + 4, item.Rect.Y, item.Rect.Width - 14 - item.TailImage.Width, item.Rect.Height);
            DrawRecord(g, item, item.BindingContext as TInfo, rect);
        }

        private Image GetTailImage(LBItem item)
        {
            // In delete style every row is offered the unchecked box; OnItemClicked then swaps the
            // image on each tapped row.
            return IsDeleteStyle ? ImagesManager.List_UnChecked : ImagesManager.DetailArrow;
        }

        private void OnItemClicked(LBItem item)
        {
            TInfo info = item.BindingContext as TInfo;
            if (!IsDeleteStyle)
            {
                ShowDetail(info);
                return;
            }
            // The row's tail image holds its checked state, so comparing it with List_UnChecked
            // decides whether this tap checks or unchecks the record.
            if (item.TailImage == ImagesManager.List_UnChecked)
            {
                item.TailImage = ImagesManager.List_Checked;
                this.selectedItems.Add(info);
            }
            else
            {
                item.TailImage = ImagesManager.List_UnChecked;
                this.selectedItems.Remove(info);
            }
            this.listBox.InvalidateLBItem(item, true);
        }

        private void TopButton_Tapped(object sender, EventArgs e)
        {
            // In delete style the top button leaves delete style and keeps the form open; only in
            // normal style does it close the form with Cancel.
            if (IsDeleteStyle)
            {
                IsDeleteStyle = false;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // With nothing checked, no question is asked and nothing happens.
            if (this.selectedItems.Count == 0)
            {
                return;
            }
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_AskToDeleteSelectItems"),
                StringsManager.GetString(this.appNameKey),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                // Deletes the records in the order they were checked. If deleteInfo throws, the
                // loop stops and Reload is not reached.
                foreach (TInfo info in this.selectedItems)
                {
                    this.deleteInfo(info);
                }
                Reload();
            }
        }
    }
}
