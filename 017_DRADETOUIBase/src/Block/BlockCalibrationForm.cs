/*
 * Shows a block's temperature calibration points beside their measured values, lets the user edit
 * them by hand, runs a step-by-step calibration against a chosen external reference channel, and
 * saves the result through BlockMgr. The form works on a clone of the block it receives and keeps
 * the original for restoring. Load fills in default points when the block has none and draws the
 * rows through ShowCaliData. While calibrating, calIndex tracks the current point: Next records
 * the channel reading and moves the controller target on, and Prev steps back or, at the first
 * point, drops the run. Points and actuals are stored in Celsius and converted to the system
 * temperature unit for display and entry; channel events reach the controls through
 * UIHelper.UIThreadSafe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

namespace DRADETO.UI.Base.Block
{
    #region BlockCalibrationForm

    /// <summary>
    /// Block Calibration 
    /// </summary>
    public class BlockCalibrationForm : DRADETO.Windows.Forms.ucForm
    {
        #region 私有成員變數

        /// <summary>
        /// Fixes the length of both button arrays, so at most seven rows can be drawn; the setpoint
        /// editor is limited to the same count.
        /// </summary>
        private const int MAX_CALPOINT_COUNT = 7;

        /// <summary>
        /// Placeholder text shown in the date label when there is no calibration, and in the first
        /// row's value button when a run is dropped at the first point.
        /// </summary>
        private const string NotExistString = "--------";

        private const string FactoryDataString = "********";

        #endregion              

        #region 私有成員參考

        /// <summary>
        /// Shared controller instance: it supplies the controller type for the default points, the
        /// LRV/URV limits and decimals for the entry dialogs, and takes the calibration target
        /// temperature.
        /// </summary>
        private DRADETO.Module.Controller.Controller controller = DRADETO.Module.Controller.Controller.Entity;

        /// <summary>
        /// 外部參考量測通道
        /// </summary>
        private DRADETO.Module.Electric.TemperatureSensorChannel elecChannel = null;

        /// <summary>
        /// 本來的校正設定
        /// </summary>
        private readonly DRADETO.Module.Controller.Blocks.BlockStyle oBlock = null;


        /// <summary>
        /// 目前的校正設定
        /// </summary>
        private DRADETO.Module.Controller.Blocks.BlockStyle currentBlock = null;

        #endregion

        #region 私有控制項變數
        /// <summary>
        /// Toolbar whose top button cancels and whose bottom button starts or advances calibration;
        /// both are wired in the constructor.
        /// </summary>
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucToolButton btnPrevStep;
        private DRADETO.Windows.Forms.ucToolButton btnEdit;
        
        /// <summary>
        /// 是否有校正值
        /// </summary>
        private bool isCalibrated = false;

        /// <summary>
        /// 暫存校正目標值按鈕組
        /// </summary>
        private DRADETO.Windows.Forms.ucButton[] pointButtons = new DRADETO.Windows.Forms.ucButton[MAX_CALPOINT_COUNT];

        /// <summary>
        /// 暫存校正測量值按鈕組
        /// </summary>
        private DRADETO.Windows.Forms.ucButton[] valueButtons = new DRADETO.Windows.Forms.ucButton[MAX_CALPOINT_COUNT];

        /// <summary>
        /// 目前的進行校正點
        /// </summary>
        private int calIndex = -1;

        /// <summary>
        /// Scrolling panel that holds the two column titles, the button rows, the date label and
        /// the floating measuring label; StartCalibration and StopCalibration move and resize it.
        /// </summary>
        private DRADETO.Windows.Forms.ucPanel panel;
        private DRADETO.Windows.Forms.ucLabel lblCalPointsTitle;
        private DRADETO.Windows.Forms.ucLabel lblCalValueTitle;
        private DRADETO.Windows.Forms.ucPanel pnlString;
        /// <summary>
        /// Created once by the first ShowCaliData call and reused; it floats over the active row's
        /// value button while calibrating.
        /// </summary>
        private DRADETO.Windows.Forms.ucNumericLabel lblMeasuringValue = null;
        /// <summary>
        /// Recreated on every ShowCaliData call and removed again by ClearButtonsMessage, so there
        /// is never more than one date label in the panel.
        /// </summary>
        private DRADETO.Windows.Forms.ucLabel lblCalDate = null;
        private DRADETO.Windows.Forms.ucListItem liNote;
        private DRADETO.Windows.Forms.ucListItem liName;

        /// <summary>
        /// Designer container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Passes straight through to the title bar, so the caller can set the heading after
        /// construction.
        /// </summary>
        public string Title
        {
            get
            {
                return titleBar.Title;
            }
            set
            {
                titleBar.Title = value;
            }
        }

        #endregion

        #region BlockCalibrationForm()
        /// <summary>
        /// BlockCalibrationForm 
        /// <br/>校正視窗 
        /// </summary>
        /// <remarks>
        /// Block 校正視窗。
        /// </remarks>
        /// <param name="style">Block 校正設定</param>
        public BlockCalibrationForm(DRADETO.Module.Controller.Blocks.BlockStyle style)
        {
            // InitializeComponent must run first, because DrawButtons adds its buttons to the
            // panel that it creates.
            InitializeComponent();

            this.SuspendLayout();

            // Creates all seven row pairs up front and leaves them hidden; later steps only show,
            // hide and relabel them, so the arrays never hold null after this call.
            DrawButtons();

            // The form edits a copy, so stepping back from the first point can restore the block passed in.
            oBlock = style;
            // The form edits a clone, so stepping back from the first point can restore the block
            // that was passed in.
            currentBlock = style.Clone();
            liName.TailText = currentBlock.Name;
            liNote.TailText = currentBlock.Note;

            // toolBar
            toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.OKCancel;
            // With DialogResult None a tap does not close the form by itself; Cancel_Click decides
            // whether it closes.
            toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None ;
            toolBar.TopButton.Tapped += Cancel_Click;

            toolBar.BottomButton.Visible = true;
            // Same for the bottom button, whose tap drives the calibration steps through
            // btnNextStep_Click instead of closing the form.
            toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None ;
            toolBar.BottomButton.Image  = DRADETO.Resources.ImagesManager.Start;
            toolBar.BottomButton.Tapped +=btnNextStep_Click;

            // calButtons
            btnPrevStep.Image = DRADETO.Resources.ImagesManager.File_Save;
            btnPrevStep.Tapped += btnPrevStep_Click;

            btnEdit.Image = DRADETO.Resources.ImagesManager.Edit;
            // InitializeComponent has already subscribed btnEdit_Click, so removing it first
            // leaves exactly one subscription.
            btnEdit.Tapped -= btnEdit_Click;
            btnEdit.Tapped += btnEdit_Click;

            #region 自动抓单位，不再吃资源码

            // The unit name is appended to both column titles, matching the unit that ShowCaliData
            // converts the Celsius values into.
            string unit = DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit.Name  ;
            lblCalPointsTitle.Text = DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_CalPoint") + unit;
            lblCalValueTitle.Text = DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_MeasuredValue") + unit;

            #endregion


            this.ResumeLayout(false);
        }
        #endregion

        #region GetBaseCalPoints(DRADETO.Module.Controller.ControllerType type)

        /// <summary>
        /// Gets the conductor base cal points.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private static float[] GetBaseCalPoints(DRADETO.Module.Controller.ControllerType type)
        {
            // The starting array is always replaced. H2 controllers get five points from 33 to
            // 660; every other type gets 25, 0, -30, 100 and 155. The values are treated as
            // Celsius elsewhere, and the order is not sorted here.
            float[] retvals = new float[5];
            if (type == DRADETO.Module.Controller.ControllerType.H2)
            {
                retvals = new float[] { 33f, 100f, 250f, 420f, 660f };

            }
            else
            {
                retvals = new float[] { 25f, 0f, -30f, 100f, 155f };


            }
            return retvals;
        }

        #endregion

        #region GetEmtryCalPoints(int length)

        /// <summary>
        /// 取得指定長度的空的Actual 陣列資料
        /// </summary>
        /// <param name="length">需要長度</param>
        /// <returns></returns>
        private static float[] GetEmtryCalPoints(int length)
        {
            // Fills the array with NaN, which marks each point as not yet measured; a length of 0
            // gives an empty array.
            var retvals = new List<float>();
            for (int i = 0; i < length; i++)
            {
                retvals.Add(float.NaN);
            }
            return retvals.ToArray();
        }

        #endregion

        #region GetOCal 取得原始的校正資料
        /// <summary>
        /// 取得原始的校正資料
        /// </summary>
        /// <returns></returns>
        private static DRADETO.Module.Controller.Blocks.BlockStyle GetOCal(DRADETO.Module.Controller.ControllerType type)
        {
            // Builds a fresh block whose default points match in number the NaN actuals, with an
            // empty name and the current time as its date.
            var calPoints = GetBaseCalPoints(type);

            return new DRADETO.Module.Controller.Blocks.BlockStyle()
            {
                CalPoints = calPoints,
                Actuals = GetEmtryCalPoints(calPoints.Length) ,
                Name = string.Empty
                , Date = DateTimeEx.Now
            };
        }
        #endregion

        #region DrawButtons 
        /// <summary>
        /// 繪製 校正點與量測 按鈕
        /// </summary>
        private void DrawButtons()
        {
            // Rows are 50 pixels high and start one row below the titles: row i sits at y = 25 +
            // (i + 1) * 50, so row 0 is at 75 and row 6 at 375. Point buttons sit at x = 85, value
            // buttons at x = 235, and each Tag holds the row index that the click handlers read
            // back.
            this.SuspendLayout();
            int height = 50;
            for (int i = 0; i < MAX_CALPOINT_COUNT; i++)
            {
                #region 校正點
                var calPointBtn = pointButtons[i];
                if (calPointBtn == null)
                {
                    //上按鈕
                    calPointBtn = new DRADETO.Windows.Forms.ucButton();
                    calPointBtn.Font = new System.Drawing.Font("Lucida Sans Unicode",
                                                                16F, System.Drawing.FontStyle.Regular);
                    calPointBtn.Location = new System.Drawing.Point(85, 25 + (i + 1) * height);
                    calPointBtn.Size = new System.Drawing.Size(150, height);
                    calPointBtn.Tag = i;
                    calPointBtn.Border = true;

                    panel.Controls.Add(calPointBtn);
                    calPointBtn.TransParent = true;
                    pointButtons[i] = calPointBtn;
                }
                #endregion

                #region 測量值
                var valueButton = valueButtons[i];
                if (valueButton == null)
                {
                    valueButton = new DRADETO.Windows.Forms.ucButton();
                    valueButton.Font = new System.Drawing.Font("Lucida Sans Unicode",
                                                                                       16F, System.Drawing.FontStyle.Regular);
                    valueButton.Location = new System.Drawing.Point(235, 25 + (i + 1) * height);
                    valueButton.Size = new System.Drawing.Size(150, height);
                    valueButton.Locked = false;
                    valueButton.Border = true;
                    panel.Controls.Add(valueButton);
                    valueButton.TransParent = true;
                    valueButton.Tag = i;
                    valueButtons[i] = valueButton;
                }
                #endregion
            }

            this.ResumeLayout(false);
        }
        #endregion

        #region ClearCalData 清除校正點與量測值按鈕上的資料
        /// <summary>
        /// 清除校正點與量測值按鈕上的資料
        /// </summary>
        private void ClearButtonsMessage()
        {
            // Removing the old date label here lets ShowCaliData add a new one positioned under
            // the new last row.
            if (panel.Controls.Contains(lblCalDate))
            {
                panel.Controls.Remove(lblCalDate);
            }


            foreach (var btn in pointButtons)
            {
                btn.Text = string.Empty;
                btn.Visible = false;
                // Point buttons lose their click handler while hidden; ShowCaliData re-attaches it
                // only for the rows it shows.
                btn.Tapped -= pointBtn_Click;
            }


            foreach (var btn in valueButtons)
            {
                btn.Image = null;
                btn.Visible = false;
            }


        }
        #endregion

        #region ShowCaliData 

        /// <summary>
        /// 顯示校正點與量測值
        /// </summary>
        /// <param name="style">要顯示的資料</param>
        private void ShowCaliData(DRADETO.Module.Controller.Blocks.BlockStyle style)
        {
            // With a null or empty block this replaces currentBlock with the default block and
            // marks the data as not calibrated; otherwise it marks it calibrated. Each visible row
            // shows the Celsius point and actual converted to the system unit with the
            // controller's decimals.
            this.SuspendLayout();

            ClearButtonsMessage();
            if (style == null || style.CalPointCount == 0)
            {
                currentBlock = style = GetOCal(controller.ControllerType);
                isCalibrated = false;
            }
            else
            {
                isCalibrated = true;
            }

            for (int i = 0; i < style.CalPointCount; i++) // 有幾個校正點就 Show 幾個
            {
                var calPBtn = pointButtons[i];
                calPBtn.Visible = true;
                // Removing before adding keeps a single handler when ShowCaliData runs again on
                // the same buttons.
                calPBtn.Tapped -= pointBtn_Click;
                calPBtn.Tapped += pointBtn_Click;

                var valueBtn = valueButtons[i];
                valueBtn.Visible = true;
                // Display Value in temperature unit
                calPBtn.Text = TextConverter.Format(
                                 TemperatureUnit.ConvertFromCelsius(style.CalPoints[i],
                                                                    DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit),
                                                    controller.Decimals);
                valueBtn.Text = TextConverter.Format(
                                    TemperatureUnit.ConvertFromCelsius(style.Actuals[i],
                                                                            DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit),
                                                                            controller.Decimals);
            }

            for (int i = 0; i < style.CalPointCount; i++)// 有幾個校正點就 Show 幾個
            {
                // 設定校正點按鈕
                var valueBtn = valueButtons[i];
                valueBtn.Visible = true;
                // Same remove-then-add pattern for the value buttons, which ClearButtonsMessage
                // does not detach.
                valueBtn.Tapped -= valueBtn_Click;
                valueBtn.Tapped += valueBtn_Click;
                
            }
            // 顯示溫度量測值
            if (lblMeasuringValue == null)
            {
                lblMeasuringValue = new DRADETO.Windows.Forms.ucNumericLabel();
                lblMeasuringValue.Visible = false;
                lblMeasuringValue.Font = new System.Drawing.Font(
                    "Lucida Sans Unicode",
                    18F, System.Drawing.FontStyle.Bold);
                lblMeasuringValue.Size = new System.Drawing.Size(150, 50);
                panel.Controls.Add(lblMeasuringValue);
            }

            lblCalDate = new DRADETO.Windows.Forms.ucLabel();
            lblCalDate.Font = new System.Drawing.Font(
                "Lucida Sans Unicode",
                16F, System.Drawing.FontStyle.Bold);
            lblCalDate.Size = new System.Drawing.Size(150, 50);
            // Placed one row below the last point and in the value column: with 5 points, y = 25 +
            // 6 * 50 = 325.
            lblCalDate.Location = new System.Drawing.Point(235, 25 + (style.CalPointCount + 1) * 50);
            lblCalDate.Alignment = DRADETO.Windows.Forms.Alignment.Bottom_Right;
            lblCalDate.Transparent = true;
            panel.Controls.Add(lblCalDate);
            lblCalDate.Text = this.FormatCalDate(this.isCalibrated, style);
            lblCalDate.Visible = true;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Returns the NotExistString placeholder unless isCalibrated is true and the block is not
        /// null; only then is the block's date formatted.
        /// </summary>
        private string FormatCalDate(bool isCalibrated, DRADETO.Module.Controller.Blocks.BlockStyle calData)
        {
            string retvals = NotExistString;
            if (isCalibrated)
            {
                if (calData != null)
                {
                    retvals = DateTimeEx.ToDateString(calData.Date.DateTime);
                }
            }
            return retvals;
        }
        #endregion

        #region IsExceed 判斷實際溫度與目標溫度正差值是否超過 50

        /// <summary>
        /// 量測值 是否 exceed 校正點 </br>
        /// 判斷實際溫度與目標溫度正差值是否超過 50，如果有超過則變成紅字。
        /// </summary>
        /// <param name="ch">量測的Channel</param>
        /// <param name="calPoint">校正點溫度</param>
        /// <param name="calValue">實際溫度</param>
        /// <returns></returns>
        private bool IsExceed(DRADETO.Core.Module.IChannel ch, double calPoint, double calValue)
        {
            // With a channel, returns true only when the difference is more than 50: target 100
            // and reading 151 gives true, a reading of 150 gives false. With a null channel the
            // result is false.
            if (ch != null)
            {
                if (Math.Abs(calPoint - calValue) > 50)
                {
                    return true;
                }
            }
            else if ((ch != null) && Math.Abs(calPoint - calValue) > (ch.UpperLimit - ch.LowerLimit) * 0.05)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region ExChannel_OnMeasuringValueChanged 收到溫度量測值改變事件

        /// <summary>
        /// 收到溫度量測值改變事件
        /// </summary>
        /// <param name="sender">BaseChannel</param>
        /// <param name="values">新的溫度值</param>
        private void ExChannel_OnMeasuringValueChanged(DRADETO.Core.Module.IChannel sender, double[] values)
        {
            // Channel events may arrive off the UI thread, so the update is marshalled onto the
            // form. The label text follows the channel's PV text, and its color turns to the alarm
            // color while the reading is more than 50 away from the current target.
            UIHelper.UIThreadSafe(this, delegate
            {

                if (lblMeasuringValue != null && lblMeasuringValue.Visible)
                    lblMeasuringValue.Text = this.elecChannel.PVText;


                if ((calIndex >= 0) && (calIndex < currentBlock.CalPoints.Length)
                    && IsExceed(this.elecChannel, currentBlock.CalPoints[calIndex]
                                                           , this.elecChannel.PV))
                    lblMeasuringValue.ForeColor = DRADETO.Resources.ThemesManager.Theme.AlarmTextClr;
                else
                    lblMeasuringValue.ForeColor = DRADETO.Resources.ThemesManager.Theme.InfoTextClr;

            });
        }

        #endregion

        #region pointBtn_Click 校正點按鈕事件

        /// <summary>
        /// 點擊校正點按鈕時觸發 tds_TextBox Click </br>
        /// 修改校正點
        /// </summary>
        /// <param name="sender">校正點按鈕</param>
        /// <param name="e">event argument</param>
        /// <remarks>
        /// 修改校正點
        /// </remarks>
        private void pointBtn_Click(object sender, EventArgs e)
        {
            // The local calIndex is the row read from the button Tag and shadows the field that
            // tracks the running calibration step.
            var btn = sender as DRADETO.Windows.Forms.ucButton;
            int calIndex = (int)btn.Tag;

            using (DRADETO.UI.Components.NumericBox dialog = new DRADETO.UI.Components.NumericBox())
            {
                // The dialog starts from the stored value shown in the system unit, while its limits
                // come from the controller range.
                dialog.Value = (float)TemperatureUnit.ConvertFromCelsius(currentBlock.CalPoints[calIndex], DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit);
                dialog.Decimals = controller.Decimals;
                dialog.LowLimit = Math.Round(controller.LRV, controller.Decimals);
                dialog.HighLimit = Math.Round(controller.URV, controller.Decimals);
                dialog.Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_CalPoint");
                dialog.Message = string.Format("({0}~{1}){2}", dialog.LowLimit, dialog.HighLimit, controller.TemperatureUnit.Name);

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (btn != null)
                    {
                        // The entry is converted back to Celsius and rounded to the controller's
                        // decimals before storing; the button keeps the value as typed in the
                        // system unit.
                        var newvalue = (float)Math.Round(TemperatureUnit.ConvertToCelsius(dialog.ValueF, DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit), controller.Decimals);
                        currentBlock.CalPoints[calIndex] = newvalue;
                        btn.Text = TextConverter.Format(dialog.ValueF, controller.Decimals, false);
                        // The value button in the same row is given the same text as the point
                        // button; Actuals is not changed here.
                        valueButtons[calIndex].Text = btn.Text;
                    }
                }
                dialog.Dispose();
            }
        }
        #endregion

        #region valueBtn_Click 校正值按鈕事件

        /// <summary>
        /// 點擊校正值按鈕時觸發 tds_TextBox Click </br>
        /// 修改校正值
        /// </summary>
        /// <param name="sender">校正值按鈕</param>
        /// <param name="e">event argument</param>
        /// <remarks>
        /// 修改校正值
        /// </remarks>
        private void valueBtn_Click(object sender, EventArgs e)
        {
            // Any sender that is not a ucButton is ignored; otherwise the row comes from its Tag.
            var btn = sender as DRADETO.Windows.Forms.ucButton;
            if (btn == null) return;

            int calIndex = (int)btn.Tag;
            using (DRADETO.UI.Components.NumericBox dialog = new DRADETO.UI.Components.NumericBox())
            {
                dialog.Value = (float)TemperatureUnit.ConvertFromCelsius(currentBlock.Actuals[calIndex], DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit);

                dialog.Decimals = controller.Decimals;
                dialog.LowLimit = Math.Round(controller.LRV, controller.Decimals);
                dialog.HighLimit = Math.Round(controller.URV, controller.Decimals);
                dialog.Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_CurrentValue");
                dialog.Message = string.Format("({0}~{1}){2}", dialog.LowLimit, dialog.HighLimit, controller.TemperatureUnit.Name);

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Stored as Celsius rounded to the controller's decimals, the same way as a
                    // point edit, but into Actuals for that row.
                    var newvalue = (float)Math.Round(TemperatureUnit.ConvertToCelsius(dialog.ValueF, DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit), controller.Decimals);
                    currentBlock.Actuals[calIndex] = newvalue;
                    btn.Text = TextConverter.Format(dialog.Value, controller.Decimals, false);
                }
            }
        }
        #endregion

        #region MeasuringValueChanging 收到溫度量測值改變事件

        /// <summary>
        /// 收到溫度量測值改變事件
        /// </summary>
        /// <param name="sender">BaseChannel</param>
        /// <param name="values">量測值們</param>
        private void MeasuringValueChanging(DRADETO.Core.Module.IChannel sender, double[] values)
        {
            // Writes the live reading into the value button of the field calIndex, so this handler
            // relies on calIndex being a valid row while it is subscribed; StartCalibration
            // subscribes it, and the last step and StopCalibration remove it.
            UIHelper.UIThreadSafe(this, delegate
            {
                this.valueButtons[calIndex].Text = this.elecChannel.PVText;
            });
        }
        #endregion

        #region Cancel_Click 取消按鈕事件

        /// <summary>
        /// 取消( 取消校正 )
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">argument</param>
        private void Cancel_Click(object sender, EventArgs e)
        {
            // A running calibration (calIndex 0 or more) needs confirmation before closing;
            // declining returns with the form still open. When no calibration is running, the form
            // closes with Cancel straight away.
            if (this.calIndex >= 0)
            {
                if (DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Msg_AskAbort"),
                    DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"),
                    System.Windows.Forms.MessageBoxButtons.OKCancel,
                    System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
                else
                {
                    return;
                }
            }

            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        #endregion

        #region btnNextStep_Click NextStep 按鈕

        /// <summary>
        /// calIndex drives this handler: -1 means idle, 0 up to CalPointCount - 1 is the row being
        /// measured, and CalPointCount means every row has been passed. When idle it starts a run;
        /// otherwise it records the current row and moves on, and it ends with a save prompt after
        /// the last row.
        /// </summary>
        private void btnNextStep_Click(object sender, EventArgs e)
        {
            if (this.calIndex < 0)
            {
                // A run can only start when the external reference channel reports itself
                // available; otherwise the user gets an error sound and a warning and nothing
                // changes.
                if (DRADETO.Module.Controller.ExternalReferenceChannel.Entity.IsAvailable)
                {
                    using (var dialog = new BlockStandardMeasureSetupForm())
                    {
                        dialog.Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Setup_BlockMgr_BlockCalSetup");
                        if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        {
                            return;
                        }

                        // The channel picked in the setup dialog becomes the reading source for
                        // the whole run; StartCalibration then sets calIndex to 0, so the code
                        // below highlights row 0.
                        this.elecChannel = dialog.CurrentChannel;
                        this.StartCalibration();
                    }
                }
                else
                {
                    DRADETO.Core.Sound.Error();
                    DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_TempField_Msg_ExChannelNotOnline"),
                        DRADETO.Resources.StringsManager.GetString("DRADETO_Setup_BlockMgr_BlockCal"),
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);

                    return;
                }
            }
            else
            {
                // 目前正在校正中
                if (calIndex < currentBlock.CalPointCount) // 結束校正
                {
                    // The channel's PV is treated as being in the system unit and converted to
                    // Celsius before storing as the row's actual.
                    currentBlock.Actuals[calIndex] = (float)TemperatureUnit.ConvertToCelsius((float)this.elecChannel.PV,
                                                                                             DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit);
                    valueButtons[calIndex].Text = TextConverter.Format(currentBlock.Actuals[calIndex], this.elecChannel.Decimals);

                    // The recorded value is shown in the alarm color when it is more than 50 away
                    // from the target, and in the disabled color otherwise.
                    valueButtons[calIndex].ForeColor = IsExceed(this.elecChannel, currentBlock.CalPoints[calIndex], currentBlock.Actuals[calIndex])
                                                        ? DRADETO.Resources.ThemesManager.Theme.AlarmTextClr
                                                        : DRADETO.Resources.ThemesManager.Theme.DisabledTextClr;


                    this.pointButtons[calIndex].Enabled = false;
                    this.pointButtons[calIndex].Focused = false;
                    this.valueButtons[calIndex].Focused = false;

                    // Example with 5 points: at row 4 this makes calIndex 5, so no new target is
                    // set and the last-point branch below runs.
                    calIndex++;
                    if (calIndex < currentBlock.CalPointCount) // 還有下一點
                    {
                        this.controller.SetTargetValue(currentBlock.CalPoints[calIndex]);
                    }
                }

                if (calIndex >= currentBlock.CalPointCount) // 最後一點
                {
                    // The per-row live update is detached before saving so it cannot write into a
                    // row index past the end.
                    this.elecChannel.OnPVValueChanged -= MeasuringValueChanging;
                    toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.File_Save;
                    lblMeasuringValue.Visible = false;
                    // The save prompt runs directly; if it is confirmed and the block is stored,
                    // StopCalibration resets calIndex to -1.
                    this.btnSave_Click(this, new EventArgs());
                    return;
                }
            }


            // Highlights the new current row and moves the measuring label over its value button,
            // 2 pixels below the button's top.
            if (calIndex < currentBlock.CalPointCount) // 還小於校正點個數
            {
                if (calIndex >= 0)
                {
                    this.pointButtons[calIndex].Enabled = true;
                    this.pointButtons[calIndex].Focused = true;
                    this.valueButtons[calIndex].Enabled = true;
                    this.valueButtons[calIndex].Focused = true;

                    lblMeasuringValue.BackColor = DRADETO.Resources.ThemesManager.Theme.ButtonFocusColor;
                    lblMeasuringValue.Location = new System.Drawing.Point(235, valueButtons[calIndex].Top + 2);
                    if (!lblMeasuringValue.Visible)
                    {
                        lblMeasuringValue.BringToFront();
                        lblMeasuringValue.Visible = true;
                    }
                }
            }


            #region 設定液溫為校正目標溫度
            if ((calIndex >= 0) && (calIndex < currentBlock.CalPointCount))
            {
                this.lblMeasuringValue.Text = TextConverter.Format(currentBlock.Actuals[calIndex], this.elecChannel.Decimals, false);

                // 觸發 升溫. 強制取消延時升溫.                                           
                controller.SetTargetValue(currentBlock.CalPoints[calIndex], true);

            }
            #endregion
        }

        #endregion

        #region btnPrevStep_Click PrevStep 按鈕

        /// <summary>
        /// While idle this button acts as Save (StopCalibration gives it the save icon). While
        /// running it steps one row back, and at row 0 it drops the run and restores the original
        /// block.
        /// </summary>
        private void btnPrevStep_Click(object sender, EventArgs e)
        {
            if (calIndex < 0)
            {
                // SAVE
                this.btnSave_Click(sender, e);
                return;
            }

            if (calIndex == 0)
            {

                pointButtons[calIndex].Enabled = true;
                pointButtons[calIndex].Focused = false;
                valueButtons[calIndex].Focused = false;

                // Row 0's value button gets the placeholder before the block is restored.
                valueButtons[calIndex].Text = BlockCalibrationForm.NotExistString;
                valueButtons[calIndex].ForeColor = DRADETO.Resources.ThemesManager.Theme.DisabledTextClr;


                this.StopCalibration();
                // Restores the block passed to the constructor, discarding every value recorded or
                // edited in this run.
                currentBlock = oBlock.Clone();
                this.ShowCaliData(currentBlock);
                return;
            }

            // This branch moves one row back; since calIndex is at least 1 here, the result is
            // always a valid row.
            if (calIndex < pointButtons.Length)
            {
                pointButtons[calIndex].Enabled = true;
                pointButtons[calIndex].Focused = false;
                valueButtons[calIndex].Focused = false;

                valueButtons[calIndex].ForeColor = DRADETO.Resources.ThemesManager.Theme.DisabledTextClr;

                toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.NextPoint;

                calIndex--;
            }
            else // 最後一點
            {
                // Reached only when calIndex is at least 7, which happens when a seven-point block
                // has passed its last point without StopCalibration running. It re-attaches the
                // live update and returns to the last row.
                this.elecChannel.OnPVValueChanged += MeasuringValueChanging;
                calIndex = pointButtons.Length - 1;
            }

            // Places the measuring label over the value button of the row now current, 2 pixels
            // below its top, matching btnNextStep_Click.
            this.lblMeasuringValue.Location = new System.Drawing.Point(235, this.valueButtons[this.calIndex].Top + 2);
            lblMeasuringValue.Visible = true;
            lblMeasuringValue.BackColor = DRADETO.Resources.ThemesManager.Theme.ButtonFocusColor;
            this.pointButtons[calIndex].Enabled = true;
            this.pointButtons[calIndex].Focused = true;
            this.valueButtons[calIndex].Focused = true;

            #region 設定液溫為校正目標溫度
            if ((calIndex >= 0) && (calIndex < currentBlock.CalPointCount))
            {
                this.lblMeasuringValue.Text = TextConverter.Format(currentBlock.Actuals[calIndex], this.elecChannel.Decimals, false);



                // 觸發 降溫. 強制取消延時降溫.                                           
                controller.SetTargetValue(currentBlock.CalPoints[calIndex], true);

            }
            #endregion

        }
        #endregion

        #region btnEdit_Click 開Setpoints修改視窗

        /// <summary>
        /// The editor starts from the current points, takes the controller range, decimals and
        /// unit, and is capped at the row count. On OK the points are replaced, every actual is
        /// reset to NaN, and the rows are redrawn.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            var candidates = this.currentBlock.DoubleListCalPoints; ;
            using (var dialog = new DRADETO.UI.Components.SetpointsEditForm(controller.LRV, controller.URV, controller.Decimals, controller.Unit, candidates))
            {
                // override 
                dialog.MaxPointNumber = MAX_CALPOINT_COUNT;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    currentBlock.CalPoints = new float[dialog.Points.Count];
                    BlockCalibrationForm.CopyDoubleListToFloatArray(dialog.Points, currentBlock.CalPoints);

                    currentBlock.Actuals = GetEmtryCalPoints(dialog.Points.Count);

                    this.isCalibrated = false;
                    this.ShowCaliData(currentBlock);
                }
            }
        }

        /// <summary>
        /// The target must be at least as long as the source; each double is narrowed through
        /// NumericConverter.DoubleToFloat.
        /// </summary>
        private static void CopyDoubleListToFloatArray(List<double> source, float[] target)
        {
            for (int i = 0; i < source.Count; i++)
            {
                target[i] = NumericConverter.DoubleToFloat(source[i]);
            }
        }
        #endregion

        #region BlockCalibrationForm_Load 開啟視窗事件

        /// <summary>
        /// Runs once the form loads; a null or empty block is replaced by the default points for
        /// the controller type, with NaN actuals and the current date, before the rows are drawn.
        /// </summary>
        private void BlockCalibrationForm_Load(object sender, EventArgs e)
        {
            if ((this.currentBlock != null)
                && (currentBlock.CalPointCount != 0))
            {
                this.isCalibrated = true;
            }
            else
            {
                this.isCalibrated = false;
                currentBlock = new DRADETO.Module.Controller.Blocks.BlockStyle();
                currentBlock.CalPoints = GetBaseCalPoints(controller.ControllerType);
                currentBlock.Actuals = GetEmtryCalPoints(currentBlock.CalPointCount);
                currentBlock.Date = DateTimeEx.Now;
            }
            this.ShowCaliData(currentBlock);

        }
        #endregion

        #region BlockCalibrationForm_Closing 視窗關閉事件

        /// <summary>
        /// Detaches the label handler that StartCalibration attached; elecChannel stays null when
        /// no run was started, hence the check.
        /// </summary>
        private void BlockCalibrationForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.elecChannel != null)
            {
                this.elecChannel.OnPVValueChanged -= this.ExChannel_OnMeasuringValueChanged;
            }
        }
        #endregion

        #region btnSave_Click Save 確認事件

        /// <summary>
        /// Asks for confirmation first, stamps the current time, sorts the rows by point and stores
        /// the block. Only a successful store redraws the rows and ends the calibration; a failure
        /// shows a warning and leaves the form state as it was.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Msg_AskToSave"),
                DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"),
                System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question)
                    == System.Windows.Forms.DialogResult.OK)
            {
                currentBlock.Date = DateTimeEx.Now;

                #region #BUG-23807 依校正點資料大小排序儲存 #BUG-24562 更正
                // Builds the sorted-to-source index map. Points {25, 0, -30, 100, 155} sort to
                // {-30, 0, 25, 100, 155}, giving indexes {2, 1, 0, 3, 4}, so each actual moves
                // with its point. IndexOf returns the first match, so equal points both map to the
                // first such row.
                var indexs = new List<int>();
                var cals = (List<float>)currentBlock.CalPoints.ToList();      // current  cal points
                var calps = (List<float>)currentBlock.CalPoints.ToList();     // will be sorted 
                calps.Sort();

                //src idx : 0 ~n
                foreach (var v in calps)
                {
                    indexs.Add(cals.IndexOf(v));  //sorted idx to srcidx : {sortidx:srcidx}
                }
                int len = currentBlock.CalPointCount;
                var tmpcals = new float[len];
                var tmpacts = new float[len];
                for (int i = 0; i < len; i++)
                {
                    tmpcals[i] = currentBlock.CalPoints[indexs[i]];
                    tmpacts[i] = currentBlock.Actuals[indexs[i]];
                }
                // The reordered values are copied back into the existing arrays rather than
                // replacing them.
                Array.Copy(tmpcals, currentBlock.CalPoints, len);
                Array.Copy(tmpacts, currentBlock.Actuals, len);
                #endregion

                if (DRADETO.Module.Controller.Blocks.BlockMgr.AddBlockStyle(currentBlock))
                {
                    this.ShowCaliData(currentBlock);
                }
                else
                {
                    DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Msg_SaveFailed")
                                               , DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"),
                                               System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
                StopCalibration();
            }
        }
        #endregion

        #region StartCalibration
        /// <summary>
        /// 開始進行校正
        /// </summary>
        /// <returns>true if the target is setted</returns>
        private bool StartCalibration()
        {
            // Needs elecChannel set and the labels created by ShowCaliData. It hides the name and
            // note panel, grows the point panel to fill the area from y = 60 to the bottom edge at
            // 480, attaches both channel handlers, and sets the controller target to the first
            // point. The returned result is not used by btnNextStep_Click.
            this.SuspendLayout();
            this.calIndex = 0;

            this.lblCalDate.Visible = false;

            toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.NextPoint;
            btnEdit.Visible = false;
            this.lblMeasuringValue.Visible = true;
            this.lblMeasuringValue.BringToFront();
            this.elecChannel.OnPVValueChanged += MeasuringValueChanging;
            this.elecChannel.OnPVValueChanged += ExChannel_OnMeasuringValueChanged;

            pnlString.Visible = false;
            panel.Location = new System.Drawing.Point(0, 60);
            panel.Size = new System.Drawing.Size(540, 420);
            btnPrevStep.Image = DRADETO.Resources.ImagesManager.PrevPoint;


            this.ResumeLayout(false);

            return this.controller.SetTargetValue(currentBlock.CalPoints[calIndex]);
        }
        #endregion

        #region StopCalibration
        /// <summary>
        /// 停止進行校正
        /// </summary>
        private void StopCalibration()
        {
            // Undoes StartCalibration: it detaches the live row update, returns calIndex to -1,
            // re-enables every visible row, and puts the panel back at y = 170 with height 310
            // under the name and note items. It also marks the data calibrated and refreshes the
            // date label.
            this.SuspendLayout();

            if (this.elecChannel != null) this.elecChannel.OnPVValueChanged -= MeasuringValueChanging;
            this.isCalibrated = true;
            this.lblCalDate.Visible = true;
            this.lblCalDate.Text = this.FormatCalDate(this.isCalibrated, this.currentBlock);

            toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.Start;
            btnEdit.Visible = true;
            calIndex = -1;
            for (int i = 0; i < currentBlock.CalPointCount; i++)
            {
                pointButtons[i].Enabled = true;
                valueButtons[i].Enabled = true;
            }

            panel.Size = new System.Drawing.Size(540, 310);
            panel.Location = new System.Drawing.Point(0, 170);
            pnlString.Visible = true;
            btnPrevStep.Image = DRADETO.Resources.ImagesManager.File_Save;
            lblMeasuringValue.Visible = false;

            this.ResumeLayout(false);
        }
        #endregion

        #region liName_Click 名稱

        /// <summary>
        /// Edits the block name with an on-screen keypad limited to 16 characters; only OK updates
        /// both the list item and the block.
        /// </summary>
        private void liName_Click(object sender, EventArgs e)
        {
            using (var dialog = new DRADETO.UI.Components.KeypadBox())
            {
                dialog.Title = liName.HeadText;
                dialog.PadText = liName.TailText;
                dialog.MaxLength = 16;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    currentBlock.Name = liName.TailText = dialog.PadText;
                }
            }
        }
        #endregion

        #region liNote_Click 備註

        /// <summary>
        /// Same keypad edit for the note, also limited to 16 characters.
        /// </summary>
        private void liNote_Click(object sender, EventArgs e)
        {
            using (var dialog = new DRADETO.UI.Components.KeypadBox())
            {
                dialog.Title = liNote.HeadText;
                dialog.PadText = liNote.TailText;
                dialog.MaxLength = 16;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    currentBlock.Note = liNote.TailText = dialog.PadText;
                }
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed controls: the toolbar with the Prev and Edit buttons, the title bar,
        /// the point panel with the column titles, and the name and note panel. It also wires Load,
        /// Closing, the Edit tap and the name and note taps; the point and value rows are added
        /// later by DrawButtons.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnPrevStep = new DRADETO.Windows.Forms.ucToolButton();
            this.btnEdit = new DRADETO.Windows.Forms.ucToolButton();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.lblCalPointsTitle = new DRADETO.Windows.Forms.ucLabel();
            this.lblCalValueTitle = new DRADETO.Windows.Forms.ucLabel();
            this.pnlString = new DRADETO.Windows.Forms.ucPanel();
            this.liNote = new DRADETO.Windows.Forms.ucListItem();
            this.liName = new DRADETO.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.panel.SuspendLayout();
            this.pnlString.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnPrevStep);
            this.toolBar.Controls.Add(this.btnEdit);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnPrevStep
            // 
            this.btnPrevStep.IsUpBorder = true;
            this.btnPrevStep.Location = new System.Drawing.Point(8, 315);
            this.btnPrevStep.Name = "btnPrevStep";
            this.btnPrevStep.Size = new System.Drawing.Size(80, 80);
            this.btnPrevStep.TabIndex = 2;
            this.btnPrevStep.TransParent = false;
            // 
            // btnEdit
            // 
            this.btnEdit.IsDownBorder = true;
            this.btnEdit.Location = new System.Drawing.Point(8, 80);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(80, 80);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.TransParent = false;
            this.btnEdit.Tapped += new System.EventHandler(this.btnEdit_Click);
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
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Controls.Add(this.lblCalPointsTitle);
            this.panel.Controls.Add(this.lblCalValueTitle);
            this.panel.Location = new System.Drawing.Point(0, 170);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 310);
            // 
            // lblCalPointsTitle
            // 
            this.lblCalPointsTitle.Border = true;
            this.lblCalPointsTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblCalPointsTitle.Location = new System.Drawing.Point(85, 25);
            this.lblCalPointsTitle.Name = "lblCalPointsTitle";
            this.lblCalPointsTitle.Size = new System.Drawing.Size(150, 50);
            this.lblCalPointsTitle.TabIndex = 4;
            this.lblCalPointsTitle.Text = "Calibration Point";
            this.lblCalPointsTitle.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Top;
            // 
            // lblCalValueTitle
            // 
            this.lblCalValueTitle.Border = true;
            this.lblCalValueTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblCalValueTitle.Location = new System.Drawing.Point(235, 25);
            this.lblCalValueTitle.Name = "lblCalValueTitle";
            this.lblCalValueTitle.Size = new System.Drawing.Size(150, 50);
            this.lblCalValueTitle.TabIndex = 5;
            this.lblCalValueTitle.Text = "Measured Value";
            this.lblCalValueTitle.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Top;
            // 
            // pnlString
            // 
            this.pnlString.Controls.Add(this.liNote);
            this.pnlString.Controls.Add(this.liName);
            this.pnlString.Location = new System.Drawing.Point(0, 60);
            this.pnlString.Name = "pnlString";
            this.pnlString.Size = new System.Drawing.Size(540, 110);
            // 
            // liNote
            // 
            this.liNote.HeadText = "Notes";
            this.liNote.LocalizableHeadTextKeyword = "DRADETO_RecordCommonNotes";
            this.liNote.Location = new System.Drawing.Point(5, 55);
            this.liNote.Name = "liNote";
            this.liNote.Size = new System.Drawing.Size(530, 55);
            this.liNote.TabIndex = 0;
            this.liNote.Text = "ucListItem1";
            this.liNote.Tapped += new System.EventHandler(this.liNote_Click);
            // 
            // liName
            // 
            this.liName.HeadText = "Name";
            this.liName.LocalizableHeadTextKeyword = "DRADETO_RecordCommonName";
            this.liName.Location = new System.Drawing.Point(5, 0);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(530, 55);
            this.liName.TabIndex = 0;
            this.liName.Text = "ucListItem1";
            this.liName.Tapped += new System.EventHandler(this.liName_Click);
            // 
            // BlockCalibrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlString);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BlockCalibrationForm";
            this.Text = "BlockCalibrationForm";
            this.Load += new System.EventHandler(this.BlockCalibrationForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.BlockCalibrationForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.pnlString.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

    #endregion
}
