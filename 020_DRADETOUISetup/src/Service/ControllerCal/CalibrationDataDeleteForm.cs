/*
 * Lets the user tick calibration records in a paged list and delete them. The list box pulls rows
 * through PageList_GetPageData, draws them with PageList_OnDrawItem and asks GetTailImage for the
 * tick mark, while clicks toggle membership in selectedHeaders. The toolbar's bottom button asks
 * for confirmation and deletes the ticked records by id through TempCalibrationDataMgr. It then
 * removes them from the shown list and refreshes the row count. The designer leaves the title
 * empty, so the caller sets it through Title.
 */
using DRADETO.Core;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.Core.ControllerCalibration;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class CalibrationDataDeleteForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Replaced by the constructor's argument; because the same list object is kept, the
        /// removals in btnDelete_Click also shrink the caller's list.
        /// </summary>
        private List<CalibrationHeader> source = new List<CalibrationHeader>();
        private ucListBox lbCurrentData = new ucListBox();
        /// <summary>
        /// Headers ticked by the user, in click order; PageList_OnItemClicked keeps the row images
        /// in step with this list.
        /// </summary>
        private List<CalibrationHeader> selectedHeaders = new List<CalibrationHeader>();

        #region CalibrationDataDeleteForm.

        public CalibrationDataDeleteForm(List<CalibrationHeader> sourceData)
        {

            InitializeComponent();
            source = sourceData;
            SuspendLayout();
            lbCurrentData.Location = new Point(5, 60);
            lbCurrentData.Size = new Size(530, 410);
            lbCurrentData.AutoScroll = true;
            lbCurrentData.Parent = this;
            lbCurrentData.TotalItemCount = source.Count;
            lbCurrentData.GetData = PageList_GetPageData;
            lbCurrentData.DrawItem = PageList_OnDrawItem;
            lbCurrentData.OnItemClicked = PageList_OnItemClicked;
            lbCurrentData.Visible = true;
            lbCurrentData.GetTailImage = GetTailImage;
            lbCurrentData.Name = "lbCurrentData";

            
            // None stops the delete button from setting the form's DialogResult, so tapping it
            // does not close the form and several deletions can be made in one visit.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.File_Delete;
            toolBar.BottomButton.Tapped += btnDelete_Click;
            ResumeLayout(false);
        }
        #endregion
        #region  Button.

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (selectedHeaders.Count == 0)
                return;

            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_CalibrationMsgAskToDelete"),
                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) !=
                DialogResult.OK)
                return;

            // Stored records are deleted first, by the string form of each Id; source is trimmed
            // only after that call returns, so if the delete throws, the shown list is left as it
            // was.
            List<string> headerIds = new List<string>();
            for (int i = 0; i < selectedHeaders.Count; i++)
            {
                headerIds.Add(selectedHeaders[i].Id.ToString());
            }

            TempCalibrationDataMgr.DeleteCalDataInfos(headerIds.ToArray());

            for (int i = 0; i < selectedHeaders.Count; i++)
            {
                source.Remove(selectedHeaders[i]);
            }
            selectedHeaders.Clear();

            // Sets the row count to the shortened list before redrawing, so 10 records with 3
            // ticked leave 7 rows.
            lbCurrentData.TotalItemCount = source.Count;
            lbCurrentData.Update();

        }
        #endregion

        #region   PageList
        private List<object> PageList_GetPageData(int index, int count)
        {
            int srcCount = source.Count;
            // Clamps the last page: with 12 records, index 10 and count 5 give getCount 2. Index
            // must not exceed source.Count, because a negative count makes GetRange throw.
            int getCount = index + count > srcCount ? srcCount - index : count;
            List<CalibrationHeader> headers = source.GetRange(index, getCount);
            // Hands the page to the list box as plain objects; the header objects themselves are
            // shared, not copied.
            List<object> list = headers.ConvertAll<object>(delegate(CalibrationHeader x) {return x;});
            return list;
        }

        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {

            var header = lbItem.BindingContext as CalibrationHeader;
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            Font font = lbItem.TextFont;
            Font secondFont = lbItem.SecondTextFont;
            Brush brush = lbItem.TextBrush;


            // The area left of the tail image is split into two columns and two rows, with name
            // over operator on the left and data type over date on the right. For example, a
            // 520-wide rect with a 40-wide tail image gives halfW 240.
            int halfW = (rect.Width - lbItem.TailImage.Width) / 2;
            int halfH = rect.Height / 2;


            
            g.DrawString(header.Name, font, brush,
                new Rectangle(rect.Left + 4, rect.Top, halfW, halfH),
                ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleLeftFormat);

            g.DrawString(header.Operator, secondFont, brush,
                new Rectangle(rect.Left + 4, rect.Top + halfH, halfW, halfH),
               ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleLeftFormat);

           // The enum's description string is used as a resource key, so the data type is shown
           // localized.
           g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription(header.DataType)), secondFont, brush,
                new Rectangle(rect.Left + halfW, rect.Top, halfW, halfH),
               ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleRightFormat);


            string date = header.CalibrateDate.ToShortDateString();
            g.DrawString(date, secondFont, brush,
                new Rectangle(rect.Left + halfW, rect.Top + halfH, halfW, halfH),
                ucGenericPageList<CalibrationHeader, CalibrationHeader >.MiddleRightFormat);
        }

        /// <summary>
        /// A row shows ticked when its header is selected; clicking changes the row's image.
        /// </summary>
        private Image GetTailImage(LBItem item)
        {
            return selectedHeaders.Contains(item.BindingContext as CalibrationHeader)
                ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
        }
        private void PageList_OnItemClicked(LBItem item)
        {

            CalibrationHeader header = item.BindingContext as CalibrationHeader;
            // Toggles the selection: the row's image is set here directly while the header is
            // added or removed, so the tick and selectedHeaders stay in agreement.
            if (selectedHeaders.Contains(header))
            {
                item.TailImage = ImagesManager.List_UnChecked;
                selectedHeaders.Remove(header);
            }
            else
            {
                item.TailImage = ImagesManager.List_Checked;
                selectedHeaders.Add(header);
            }         

        }

        #endregion


        #region Common.
        /// <summary>
        /// Passes through to the title bar, whose designer value is an empty string.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.CancelAndOK;
            // 
            // CalibrationDataDeleteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalibrationDataDeleteForm";
            this.Text = "CalibrationDataDeleteForm";
            this.ResumeLayout(false);

        }


        #endregion


    }
}
