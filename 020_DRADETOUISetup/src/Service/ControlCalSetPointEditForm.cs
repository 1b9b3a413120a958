/*
 * Edits a list of up to ten calibration points for a channel and hands the result back through
 * CalPoints once the dialog closes with OK. Each of the ten rows has a value button and a delete
 * button, created once and then reused. After every add or delete, ShowCaliData redraws all rows
 * from _calPoints. Tapping a value opens a numeric editor limited to the channel's range. The
 * bottom toolbar button checks that no point is still empty, sorts the points and closes the
 * dialog.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DRADETO.Communication;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Core.Module;
using SelreFen.Conversion;
using SelreFen.Comm;

namespace DRADETO.UI.Setup.Service
{
    /// <summary>
    /// 设置调节器校准点
    /// </summary>
    public partial class ControlCalSetPointEditForm : ucForm
    {
        #region 属性域

        /// <summary>
        /// 空值
        /// </summary>
        private const string NotExistString = "--------";

        /// <summary>
        /// Working copy of the points; NaN marks a point that was added but not yet given a value.
        /// Add and delete replace the whole array, while editing a value changes an element in
        /// place.
        /// </summary>
        private float[] _calPoints;

        /// <summary>
        /// 获取调节器校准点
        /// </summary>
        public float[] CalPoints
        {
            // Returns the working array itself. After an OK close it is sorted in ascending order.
            get
            { return _calPoints; }
        }


        /// <summary>
        /// 标题内容
        /// </summary>
        public string Title
        {
            get
            { return titleBar.Title; }
            set
            { titleBar.Title = value; }
        }

        /// <summary>
        /// 点按钮
        /// </summary>
        private ucButton[] pointButtons = new ucButton[10];

        /// <summary>
        /// 删除按钮
        /// </summary>
        private ucButton[] DeleteButtons = new ucButton[10];

        /// <summary>
        /// 通道
        /// </summary>
        private IChannel Channel = null;

        #endregion

        #region 构造函数

        public ControlCalSetPointEditForm(float[] calPoints, IChannel channel, string lblCalPointsTitle, Image image, string channelName)
        {
            InitializeComponent();
            this.titleBar.Image = image;
            // The points are copied so the caller's array stays unchanged if the dialog is
            // cancelled.
            _calPoints = new float[calPoints.Length];
            Array.Copy(calPoints, _calPoints, calPoints.Length);
            Channel = channel;
            // The buttons must exist before ShowCaliData, which reads pointButtons and
            // DeleteButtons by index.
            DrawButtons();
            this.lblCalPointsTitle.Text = lblCalPointsTitle;
            ShowCaliData(_calPoints);
            // With DialogResult set to None, a tap does not close the form on its own, so Ok_Click
            // can refuse to close when a point is empty.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(Ok_Click);
        }
        #endregion

        #region 方法

        /// <summary>
        /// 绘制按钮
        /// </summary>
        private void DrawButtons()
        {
            this.SuspendLayout();
            int buttonHeight = 50;
            for (int i = 0; i < 10; i++)
            {
                var btn = pointButtons[i];
                if (btn == null)
                {
                    btn = new ucButton();
                    btn.Font = new Font("Lucida Sans Unicode", 16F);
                    // Row i sits one button height below the title label, e.g. i = 0 gives y = 20
                    // + 50 = 70, directly under the label at y = 20.
                    btn.Location = new Point(85, 20 + (i + 1) * buttonHeight);
                    btn.Size = new Size(150, buttonHeight);
                    // The tag holds the row index that the click handlers use to find the point in
                    // _calPoints.
                    btn.Tag = i;
                    btn.Border = true;
                    this.panel.Controls.Add(btn);
                    btn.TransParent = true;
                    pointButtons[i] = btn;
                }

                var deleteButton = DeleteButtons[i];
                if (deleteButton == null)
                {
                    deleteButton = new ucButton();
                    deleteButton.Font = new Font("Lucida Sans Unicode", 16F);
                    deleteButton.Location = new Point(235, 20 + (i + 1) * buttonHeight);
                    deleteButton.Size = new Size(buttonHeight, buttonHeight);
                    this.panel.Controls.Add(deleteButton);
                    deleteButton.TransParent = true;
                    deleteButton.Tag = i;
                    DeleteButtons[i] = deleteButton;
                }

            }

            this.ResumeLayout(false);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // A NaN point is one that was added but never filled in, so the dialog stays open and
            // shows a warning.
            foreach (float point in CalPoints)
            {
                if (float.IsNaN(point))
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_NotNumber"), StringsManager.GetString("DRADETO_Calibration_CalPoint"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // The points are stored in ascending order, e.g. {5, 1, 3} becomes {1, 3, 5}.
            var temp = _calPoints.ToList();
            temp.Sort();
            this._calPoints = temp.ToArray();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 重新显示校准点
        /// </summary>
        /// <param name="calPoints"></param>
        private void ShowCaliData(float[] calPoints)
        {
            this.SuspendLayout();
            // Hiding every button and removing its handlers first stops handlers from piling up
            // across redraws, which would make one tap run a handler several times.
            ClearButtonsMessage();
            int calPointCount = calPoints.Length;
            for (int i = 0; i < calPointCount; i++)
            {
                var pointButton = pointButtons[i];
                pointButton.Visible = true;
                // Points still at NaN show the dashed placeholder text instead of a number.
                if (!float.IsNaN(calPoints[i]))
                {
                    pointButton.Text = TextConverter.Format(calPoints[i], 3, false);
                }
                else
                {
                    pointButton.Text = NotExistString;
                }
                pointButton.Tapped += new EventHandler(pointBtn_Click);
                var deleteButton = DeleteButtons[i];
                deleteButton.Visible = true;
                deleteButton.Image = ImagesManager.Decrease;
                deleteButton.Tapped += new EventHandler(deleteBtn_Click);
            }

            // The first unused row becomes the add button, e.g. with 3 points, row 3 shows the add
            // image. With all 10 rows used, no add button is shown.
            if (calPointCount < 10)
            {
                var addButton = pointButtons[calPointCount];
                addButton.Visible = true;
                addButton.Image = ImagesManager.Add;
                addButton.Tapped += new EventHandler(AddButton_Click);
            }
            this.ResumeLayout(true);
        }

        /// <summary>
        /// 清楚按钮上的信息
        /// </summary>
        private void ClearButtonsMessage()
        {
            // The handlers are removed with new delegates, which works because delegates to the
            // same method on the same instance compare equal.
            foreach (ucButton pointButton in pointButtons)
            {
                pointButton.Text = string.Empty;
                pointButton.Image = null;
                pointButton.Visible = false;
                pointButton.Tapped -= new EventHandler(pointBtn_Click);
                pointButton.Tapped -= new EventHandler(AddButton_Click);
            }

            foreach (ucButton deleteButton in DeleteButtons)
            {
                deleteButton.Image = null;
                deleteButton.Visible = false;
                deleteButton.Tapped -= new EventHandler(deleteBtn_Click);
            }
        }

        /// <summary>
        /// 删除状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            var deleteButton = sender as ucButton;
            int index = (int)deleteButton.Tag;
            var temp = CalPoints.ToList();
            // The later points move up one row, e.g. deleting index 1 from {1, 2, 3} leaves {1,
            // 3}, and row 2 becomes the add button.
            temp.RemoveAt(index);
            _calPoints = temp.ToArray();
            ShowCaliData(CalPoints);
        }

        /// <summary>
        /// 增加校准点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddButton_Click(object sender, EventArgs e)
        {
            var temp = CalPoints.ToList();
            // The new point starts as NaN, so it shows as the placeholder and must be edited
            // before OK is accepted.
            temp.Add(float.NaN);
            _calPoints = temp.ToArray();
            ShowCaliData(CalPoints);
        }

        /// <summary>
        /// 点状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pointBtn_Click(object sender, EventArgs e)
        {
            var pointButton = sender as ucButton;
            int index = (int)pointButton.Tag;
            NumericBox numericBox = new NumericBox();
            numericBox.Value = _calPoints[index];
            numericBox.Decimals = Channel.Decimals;
            // The allowed input range is the channel's LRV to URV, rounded to the channel's number
            // of decimals.
            numericBox.LowLimit = (float)Math.Round(Channel.LRV, Channel.Decimals);
            numericBox.HighLimit = (float)Math.Round(Channel.URV, Channel.Decimals);
            numericBox.Title = StringsManager.GetString("DRADETO_Calibration_CalPoint");
            numericBox.Message = string.Format("{0}~{1}", TextConverter.Format(numericBox.LowLimit, 3), TextConverter.Format(numericBox.HighLimit, 3));
            if (numericBox.ShowDialog() == DialogResult.OK)
            {
                if (pointButton != null)
                {
                    // The value is stored rounded to 3 decimals and written into the array in
                    // place. Only this button's text is updated, with no full redraw.
                    _calPoints[index] = (float)Math.Round(numericBox.ValueF, 3);
                    pointButton.Text = TextConverter.Format(_calPoints[index], 3, false);
                }
            }
            // The editor is disposed whether or not the user confirmed.
            numericBox.Dispose();
        }
        #endregion
    }
}
