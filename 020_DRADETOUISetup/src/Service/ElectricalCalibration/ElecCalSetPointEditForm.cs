/*
 * Shows a dialog for editing a list of up to seven calibration set points for one channel, working
 * on a private copy of the values passed in. The constructor copies the points, builds seven rows
 * of point and delete buttons once, and then calls ShowCaliData. ShowCaliData redraws the rows
 * from the current array each time the array is replaced. Deleting a row or adding a NaN
 * placeholder rebuilds the array and redraws it; tapping a point opens a numeric editor limited to
 * the channel range. OK rejects any NaN point, sorts the copy ascending and closes the form, after
 * which the caller reads CalPoints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Resources;
using DRADETO.UI.Components;
using SelreFen.Conversion;

namespace DRADETO.UI.Setup.Service.ElectricalCalibration
{
    public class ElecCalSetPointEditForm : DRADETO.Windows.Forms.ucForm
    {
        /// <summary>
        /// Text shown on a row whose point is still NaN, meaning it was added but never given a
        /// value.
        /// </summary>
        private const string NotExistString =  "--------";

        private System.ComponentModel.IContainer components = null;
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucLabel lblCalPointsTitle;
        private DRADETO.Windows.Forms.ucLabel lblChannelName;
        /// <summary>
        /// Working copy that the handlers replace or change; the caller's array is never written.
        /// </summary>
        private float[] _calPoints;

        /// <summary>
        /// Seven is the fixed row capacity; button i always stands for _calPoints[i], and that
        /// index is held in its Tag.
        /// </summary>
        private DRADETO.Windows.Forms.ucButton[] pointButtons = new DRADETO.Windows.Forms.ucButton[7];
        private DRADETO.Windows.Forms.ucButton[] DeleteButtons = new DRADETO.Windows.Forms.ucButton[7];

        private DRADETO.Core.Module.IChannel Channel = null;

        public float[] CalPoints
        {
            get { return _calPoints; }
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// DrawButtons must run before ShowCaliData, which indexes the button arrays. Channel must
        /// also be set first, because ShowCaliData reads Channel.Decimals.
        /// </summary>
        public ElecCalSetPointEditForm(float[] calPoints, IChannel channel, string lblCalPointsTitle, System.Drawing.Image image, string channelName)
        {
            InitializeComponent();
            this.titleBar.Image = image;
            this.lblChannelName.Text = channelName;
            this._calPoints = new float[calPoints.Length];
            Array.Copy(calPoints, _calPoints, calPoints.Length);
            this.Channel = channel;
            DrawButtons();
            this.lblCalPointsTitle.Text = lblCalPointsTitle;
            ShowCaliData(_calPoints);

            this.toolBar.TitleButtons = TitleButtons.Ok;
            // None keeps the tap from supplying a result itself, so the form closes only when
            // Ok_Click sets DialogResult after its check passes.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new System.EventHandler(Ok_Click);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed controls only; the point and delete rows are created afterwards by
        /// DrawButtons.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.lblCalPointsTitle = new DRADETO.Windows.Forms.ucLabel();
            this.lblChannelName = new DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 0;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // lblCalPointsTitle
            // 
            this.lblCalPointsTitle.Border = true;
            this.lblCalPointsTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblCalPointsTitle.Location = new System.Drawing.Point(85, 70);
            this.lblCalPointsTitle.Name = "lblCalPointsTitle";
            this.lblCalPointsTitle.Size = new System.Drawing.Size(150, 50);
            this.lblCalPointsTitle.TabIndex = 4;
            this.lblCalPointsTitle.Text = "校准点";
            this.lblCalPointsTitle.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblChannelName
            // 
            this.lblChannelName.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblChannelName.Location = new System.Drawing.Point(0, 0);
            this.lblChannelName.Name = "lblChannelName";
            this.lblChannelName.Size = new System.Drawing.Size(80, 52);
            this.lblChannelName.TabIndex = 13;
            this.lblChannelName.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblChannelName.Transparent = true;
            // 
            // ElecCalSetPointEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblChannelName);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.lblCalPointsTitle);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ElecCalSetPointEditForm";
            this.Text = "ElecCalItemEditForm";
            this.Text = "DRADETO_Setup_ElecCalItemEditForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// OK button click handler.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void Ok_Click(object sender, EventArgs e)
        {
            // A NaN here is a row added with the add button but never edited; the warning returns
            // early and leaves the dialog open.
            foreach (float point in this.CalPoints)
            {
                float fPoint = point;
                if (float.IsNaN(fPoint))
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_NotNumber"), StringsManager.GetString("DRADETO_Calibration_CalPoint"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            //从小到大排序
            List<float> list = _calPoints.ToList<float>();
            // The result is ascending regardless of entry order, e.g. [5, 1, 3] becomes [1, 3, 5].
            list.Sort();
            _calPoints = list.ToArray();

            this.DialogResult = DialogResult.OK;
        }

        private void DrawButtons()
        {
            this.SuspendLayout();
            const int width = 50;

            // Row i sits at y = 70 + (i+1)*50, so row 0 is at 120, just under the title label, and
            // row 6 at 420, ending at 470 inside the 480-pixel client height. The delete button
            // sits at x = 235, right of the 150-wide point button at x = 85.
            for (int i = 0; i < 7; i++)
            {
                DRADETO.Windows.Forms.ucButton ucBtn = pointButtons[i];
                // The null checks let this run again without adding duplicate controls.
                if (null == ucBtn)
                {
                    ucBtn = new Windows.Forms.ucButton();
                    ucBtn.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);
                    ucBtn.Location = new System.Drawing.Point(85, 70 + (i + 1) * width);
                    ucBtn.Size = new System.Drawing.Size(150, width);
                    ucBtn.Tag = i;
                    ucBtn.Border = true;
                    this.Controls.Add(ucBtn);
                    ucBtn.TransParent = true;
                    pointButtons[i] = ucBtn;
                }

                DRADETO.Windows.Forms.ucButton deleteBtn = DeleteButtons[i];
                if (null == deleteBtn)
                {
                    deleteBtn = new Windows.Forms.ucButton();
                    deleteBtn.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);
                    deleteBtn.Location = new System.Drawing.Point(235, 70 + (i + 1) * width);
                    deleteBtn.Size = new System.Drawing.Size(width, width);
                    this.Controls.Add(deleteBtn);
                    deleteBtn.TransParent = true;
                    deleteBtn.Tag = i;
                    DeleteButtons[i] = deleteBtn;
                }
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Removes every handler ShowCaliData may have attached. Without this, each redraw would
        /// stack another subscription and one tap would fire several times. A point button may
        /// carry either the edit handler or the add handler, so both are removed; removal matches a
        /// new delegate by target and method.
        /// </summary>
        private void ClearButtonsMessage()
        {
            foreach (DRADETO.Windows.Forms.ucButton ucBtn in pointButtons)
            {
                ucBtn.Text = string.Empty;
                ucBtn.Image = null;
                ucBtn.Visible = false;
                ucBtn.Tapped -= new EventHandler(pointBtn_Click);
                ucBtn.Tapped -= new EventHandler(AddButton_Click);
            }

            foreach (DRADETO.Windows.Forms.ucButton ucBtn in DeleteButtons)
            {
                ucBtn.Image = null;
                ucBtn.Visible = false;
                ucBtn.Tapped -= new EventHandler(deleteBtn_Click);
            }
        }

        private void ShowCaliData(float[] calPoints)
        {
            this.SuspendLayout();
            ClearButtonsMessage();
            int count = calPoints.Length;

            // Example: for [1, NaN], row 0 shows 1 formatted, row 1 shows dashes, both get delete
            // buttons, and row 2 becomes the add button.
            for (int i = 0; i < count; i++)
            {
                var btn = pointButtons[i];
                btn.Visible = true;
                if (!float.IsNaN(calPoints[i]))
                {
                    // Uses one more decimal place than the channel, matching the rounding applied
                    // in pointBtn_Click.
                    btn.Text = TextConverter.Format(calPoints[i], Channel.Decimals + 1, false);
                }
                else
                {
                    btn.Text = NotExistString;
                }
                btn.Tapped += new EventHandler(pointBtn_Click);

                var deleteBtn = DeleteButtons[i];
                deleteBtn.Visible = true;
                deleteBtn.Image = ImagesManager.Decrease;
                deleteBtn.Tapped += new EventHandler(deleteBtn_Click);
            }

            // Only the first unused row becomes an add button, and it has no delete button. With
            // seven points there is no add button.
            if (count < 7)
            {
                var btn = pointButtons[count];
                btn.Visible = true;
                btn.Image = ImagesManager.Add;
                btn.Tapped += new EventHandler(AddButton_Click);
            }

            this.ResumeLayout(true);
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            DRADETO.Windows.Forms.ucButton btn = sender as DRADETO.Windows.Forms.ucButton;
            // Example: for [1, 2, 3], deleting row 1 leaves [1, 3]; the redraw moves 3 into row 1
            // and turns row 2 into the add button.
            int index = (int)btn.Tag;

            List<float> list = CalPoints.ToList<float>();
            list.RemoveAt(index);
            this._calPoints = list.ToArray();
            this.ShowCaliData(this.CalPoints);
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            List<float> list = CalPoints.ToList<float>();
            // NaN marks the new row as unset until it is edited, and Ok_Click refuses it.
            list.Add(float.NaN);
            this._calPoints = list.ToArray();
            this.ShowCaliData(this.CalPoints);
        }

        private void pointBtn_Click(object sender, EventArgs e)
        {
            DRADETO.Windows.Forms.ucButton btn = sender as DRADETO.Windows.Forms.ucButton;
            int index = (int)btn.Tag;

            var numEditor = new NumericBox();
            numEditor.Value = _calPoints[index];
            numEditor.Decimals = Channel.Decimals;
            // Limits are rounded to the channel's decimals, e.g. Decimals 2 and LRV 0.004 give 0.
            numEditor.LowLimit = (float)Math.Round(Channel.LRV, Channel.Decimals);
            numEditor.HighLimit = (float)Math.Round(Channel.URV, Channel.Decimals);
            numEditor.Title = StringsManager.GetString("DRADETO_Calibration_CalPoint");
            numEditor.Message = string.Format("{0}~{1}", TextConverter.Format(numEditor.LowLimit, 3), TextConverter.Format(numEditor.HighLimit, 3));

            if (numEditor.ShowDialog() == DialogResult.OK)
            {
                if (btn != null)
                {
                    // Stored with one extra decimal, e.g. Decimals 2 turns 1.23456 into 1.235.
                    // Only this button's text changes, so no full redraw is needed.
                    _calPoints[index] = (float)Math.Round(numEditor.ValueF, Channel.Decimals + 1);
                    btn.Text = TextConverter.Format(_calPoints[index], Channel.Decimals + 1, false);
                }
            }
            numEditor.Dispose();
        }
    }
}
