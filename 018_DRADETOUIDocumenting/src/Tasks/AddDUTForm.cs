/*
 * Lets the user choose one or two instruments, shows each as a three-row card, and returns a task
 * built from them. The constructor stores the given instruments and calls RelayOut. RelayOut picks
 * one of three layouts based on which of FirstInstrument and SecondInstrument are set, and binds
 * them to the two list items that liInstrument_OnDrawItem paints. Tapping the add area opens
 * DUTSelectForm to fill the empty slot, and tapping a card clears that slot; each of these
 * handlers ends in RelayOut. The forward button checks the selection, builds Task, and in New or
 * Execute mode opens TaskDetailForm before setting DialogResult to OK.
 */
using DRADETO.UI;
using DRADETO.Resources;
using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.Windows;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using SelreFen.Application.Core;
using System.ComponentModel;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Documenting.Tools;
using DRADETO.UI.Documenting.Tasks.TaskDetail;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Components;

namespace DRADETO.UI.Documenting.Tasks
{
    /// <summary>
    /// 添加设备界面
    /// </summary>
    public class AddDUTForm : ucForm
    {
        #region 窗体控件变量
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private System.ComponentModel.IContainer components = null;
        private DRADETO.UI.Components.ucToolBar toolBar;
        /// <summary>
        /// Add area, visible whenever a slot can still be filled. Tapping the panel itself or
        /// btnAdd runs the same btnAdd_Tapped handler.
        /// </summary>
        private DRADETO.Windows.Forms.ucPanel panelAdd;
        private DRADETO.Windows.Forms.ucButton btnAdd;
        /// <summary>
        /// Card bound to FirstInstrument by RelayOut. Tapping it removes the first instrument and
        /// moves the second one up into its place.
        /// </summary>
        private DRADETO.Windows.Forms.ucListItem liFirst;
        /// <summary>
        /// Card bound to SecondInstrument. It is only shown when both slots are filled, and tapping
        /// it clears the second slot.
        /// </summary>
        private DRADETO.Windows.Forms.ucListItem liSecond;
        #endregion
        #region 私有变量
        /// <summary>
        /// Set by RelayOut in the single-instrument case from the first instrument's category. It
        /// decides whether the add area is offered below the card.
        /// </summary>
        private bool _isSupportSecond = false;
        /// <summary>
        /// Read only by liInstrument_OnDrawItem. While false, the first card is painted without its
        /// close icon; the second card always gets one.
        /// </summary>
        private bool _isFirstDelete = true;            // 第一个设备删除按钮是否可选中态
        /// <summary>
        /// First slot. RelayOut keeps it filled whenever any instrument is selected by moving the
        /// second instrument here if this one is null.
        /// </summary>
        private DRADETO.Documenting.Instruments.TInstrument _firstInstrument;
        /// <summary>
        /// Second slot. RelayOut empties it in the single-instrument branch, so it is non-null only
        /// while the first slot is also filled.
        /// </summary>
        private DRADETO.Documenting.Instruments.TInstrument _secondInstrument;
        /// <summary>
        /// Null until BottomButton_Tapped passes its checks. A fresh task is created on every
        /// successful forward tap.
        /// </summary>
        private DRADETO.Documenting.Tasks.TTask _task;
        /// <summary>
        /// Category filter passed to DUTSelectForm when the first slot is empty. It stays Unkown
        /// except in Edit mode, where the constructor copies it from the first instrument.
        /// </summary>
        private InstrumentCategory _category = InstrumentCategory.Unkown;
        /// <summary>
        /// Chooses what the forward button does after building the task: New and Execute open
        /// TaskDetailForm, and any other mode only sets DialogResult.
        /// </summary>
        private Documenting.Common.CreationMode _creationMode;
        #endregion
      
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体控件
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() 
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.panelAdd = new DRADETO.Windows.Forms.ucPanel();
            this.btnAdd = new DRADETO.Windows.Forms.ucButton();
            this.liFirst = new DRADETO.Windows.Forms.ucListItem();
            this.liSecond = new DRADETO.Windows.Forms.ucListItem();
            this.panelAdd.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_New1";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Add Instrument";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Back;
            // 
            // panelAdd
            // 
            this.panelAdd.AutoScroll = true;
            this.panelAdd.Border = true;
            this.panelAdd.Controls.Add(this.btnAdd);
            this.panelAdd.Location = new System.Drawing.Point(5, 175);
            this.panelAdd.Name = "panelAdd";
            this.panelAdd.Size = new System.Drawing.Size(530, 180);
            this.panelAdd.Tapped += new EventHandler(this.btnAdd_Tapped);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(215, 40);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 100);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.TransParent = false;
            this.btnAdd.Tapped += new EventHandler(this.btnAdd_Tapped);
            // 
            // liFirst
            // 
            this.liFirst.LocalizableHeadTextKeyword = "";
            this.liFirst.Location = new System.Drawing.Point(5, 70);
            this.liFirst.Name = "liFirst";
            this.liFirst.Size = new System.Drawing.Size(530, 180);
            this.liFirst.TabIndex = 5;
            this.liFirst.Tapped += new EventHandler(this.liFirst_Tapped);
            // 
            // liSecond
            // 
            this.liSecond.LocalizableHeadTextKeyword = "";
            this.liSecond.Location = new System.Drawing.Point(5, 275);
            this.liSecond.Name = "liSecond";
            this.liSecond.Size = new System.Drawing.Size(530, 180);
            this.liSecond.TabIndex = 6;
            this.liSecond.Tapped += new EventHandler(this.liSecond_Tapped);
            // 
            // AddDUTForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liSecond);
            this.Controls.Add(this.liFirst);
            this.Controls.Add(this.panelAdd);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AddDUTForm";
            this.Text = "AddDUTForm";
            this.panelAdd.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
       
        #region 外部接口
        /// <summary>
        /// These setters only store the value. Changing a slot from outside does not move or redraw
        /// the cards until something calls RelayOut.
        /// </summary>
        public DRADETO.Documenting.Instruments.TInstrument FirstInstrument
        {
            get
            {
                return _firstInstrument;
            }
            set
            {
                _firstInstrument = value;
            }
        }

        public DRADETO.Documenting.Instruments.TInstrument SecondInstrument
        {
            get
            {
                return _secondInstrument;
            }
            set
            {
                _secondInstrument = value;
            }
        }

        /// <summary>
        /// Read by the caller after this form reports OK. It holds the instruments in order: first,
        /// then second if present.
        /// </summary>
        public DRADETO.Documenting.Tasks.TTask Task
        {
            get
            {
                return _task;
            }
            set
            {
                _task = value;
            }
        }
        #endregion

     
        /// <summary>
        /// 添加设备界面
        /// </summary>
        /// <param name="first">主设备</param>
        public AddDUTForm(TInstrument first, TInstrument second, Documenting.Common.CreationMode mode)
        {
            // Layout is suspended after the designer setup so the toolbar, images, handlers and
            // RelayOut's moves are applied in one pass at ResumeLayout.
            this.InitializeComponent();
            this.SuspendLayout();

            // With no dialog result on the button itself, tapping forward does not close the form
            // on its own. BottomButton_Tapped decides after validation.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.Forward;
            toolBar.BottomButton.Tapped += new EventHandler(this.BottomButton_Tapped);
            btnAdd.Image = ImagesManager.File_Add;

            // One handler paints both cards. It tells them apart by comparing the bound object
            // with _firstInstrument, which matters only for the close icon.
            liFirst.OnDrawItem +=new ucListItem.OnDrawItemHandler(liInstrument_OnDrawItem);
            liSecond.OnDrawItem += new ucListItem.OnDrawItemHandler(liInstrument_OnDrawItem);

            // Clearing both bindings makes the draw handler return early until RelayOut binds the
            // actual instruments.
            liFirst.BindingObject = liSecond.BindingObject = null;
            liFirst.TopBorder = liSecond.TopBorder = true;


            _firstInstrument = first;
            _secondInstrument = second;
            _creationMode = mode;
            // In Edit mode the first instrument must be non-null here, because its category is
            // read to set the picker's filter for later additions.
            if (_creationMode == CreationMode.Edit)
                _category = FirstInstrument.Category;
            // Runs once with the constructor's arguments, so a null first and non-null second are
            // normalised into the first slot before the form is shown.
            RelayOut();

            this.ResumeLayout(false);
        }

        /// <summary>
        /// 显示设备
        /// </summary>
        /// <param name="listItem"></param>
        /// <param name="g"></param>
        private void liInstrument_OnDrawItem(ucListItem listItem, Graphics g)
        {
            // Unbound cards, such as the hidden second card, draw nothing at all, not even the
            // divider lines.
            if (listItem.BindingObject == null) return;
            DRADETO.Documenting.Instruments.TInstrument instrument = listItem.BindingObject as DRADETO.Documenting.Instruments.TInstrument;
            Rectangle rectOwner = listItem.ClientRectangle;
            Font fCotent = listItem.Font;
            SolidBrush fontBrush = new SolidBrush(listItem.ForeColor);
            Pen ptLine = new Pen(ThemesManager.Theme.LabelBackClr);
            ptLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            StringFormat sfDraw = new StringFormat();
            Rectangle rectDraw = new Rectangle();

            // The two dotted lines at y+60 and y+120 split the 180-pixel card into three rows.
            // Text rows start at y+10, y+70 and y+130, each 40 high, in two columns at x+60 and
            // x+290, each 220 wide.
            g.DrawLine(ptLine, rectOwner.Left + 50, rectOwner.Top + 60, rectOwner.Left + 500, rectOwner.Top + 60);
            g.DrawLine(ptLine, rectOwner.Left + 50, rectOwner.Top + 120, rectOwner.Left + 500, rectOwner.Top + 120);
            // The 36x36 category icon sits in the left margin of the middle row, at (7,72) from
            // the card's corner.
            rectDraw.X = rectOwner.Left + 7;
            rectDraw.Y = rectOwner.Top + 72;
            rectDraw.Width = 36;
            rectDraw.Height = 36;
            GraphicsHelper.DrawImageWithDefaultColorKey(g, TaskHelper.GetTaskInstrumentImage(instrument.Category), rectDraw, new Rectangle(0, 0, 36, 36), DRADETO.Windows.Forms.Alignment.MiddleCenter);
            sfDraw.Alignment = StringAlignment.Near;
            sfDraw.LineAlignment = StringAlignment.Center;

            // 画第一行
            rectDraw.X = rectOwner.Left + 60;
            rectDraw.Y = rectOwner.Top + 10;
            rectDraw.Width = 220;
            rectDraw.Height = 40;
            // First row: name in the left column, serial number in the right.
            g.DrawString(instrument.Name, fCotent, fontBrush, rectDraw, sfDraw);
            rectDraw.X = rectOwner.Left + 290;
            g.DrawString(instrument.SN, fCotent, fontBrush, rectDraw, sfDraw);

            // 画第二行
            switch (instrument.Category)
            {
                // Every category case draws the input description at the left of row two. What
                // fills the other three cells depends on the category; a category with no case
                // here gets only the first row and the icon.
                case InstrumentCategory.RTD: // 热电阻
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    // The first display segment error string is shown if that array has any
                    // entries; otherwise the first plain segment error string is used. Spaces are
                    // removed in both cases, so "± 0.5 ℃" becomes "±0.5℃".
                    g.DrawString(instrument.ErrorInfo.ErrorDataInfo.DisplaysegmentErrorStrs.Length > 0 ? instrument.ErrorInfo.ErrorDataInfo.DisplaysegmentErrorStrs[0].Replace(" ", "") : instrument.ErrorInfo.ErrorDataInfo.SegmentErrorStrs[0].Replace(" ", ""), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    // Row three shows the sensor's R0 in ohms on the left and the localised wiring
                    // type on the right.
                    g.DrawString(string.Format("R0:{0}Ω", (instrument as RTDInstrument).SensorInfo.R0), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as RTDInstrument).RTDWiredType)), fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.TC: // 热电偶
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(instrument.ErrorInfo.ErrorDataInfo.DisplaysegmentErrorStrs.Length > 0 ? instrument.ErrorInfo.ErrorDataInfo.DisplaysegmentErrorStrs[0].Replace(" ", "") : instrument.ErrorInfo.ErrorDataInfo.SegmentErrorStrs[0].Replace(" ", ""), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    string cjcTypeKey = "";

                    // A fixed cold-junction type shows its label, the fixed value and the input
                    // unit, for example "label:0℃". Any other type shows only the localised label.
                    if ((instrument as TCInstrument).CJCType == DRADETO.Module.Electric.CJCType.Fixed)
                        cjcTypeKey = string.Format("{0}:{1}{2}", StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as TCInstrument).CJCType)),
                          (instrument as TCInstrument).FixedCJC, instrument.InputInfo.Unit);
                    else
                        cjcTypeKey = StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as TCInstrument).CJCType));
                    g.DrawString(cjcTypeKey, fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.Thermistor: // 热敏电阻
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(instrument.ErrorInfo.ErrorDataInfo.DisplaysegmentErrorStrs.Length > 0 ? instrument.ErrorInfo.ErrorDataInfo.DisplaysegmentErrorStrs[0].Replace(" ", "") : instrument.ErrorInfo.ErrorDataInfo.SegmentErrorStrs[0].Replace(" ", ""), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as ThermistorInstrument).WiredType)), fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.LiquidInGlassThermometer: // 压力计
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(instrument.ErrorInfo.ErrorDataInfo.DisplaysegmentErrorStrs.Length > 0 ? instrument.ErrorInfo.ErrorDataInfo.DisplaysegmentErrorStrs[0].Replace(" ", "") : instrument.ErrorInfo.ErrorDataInfo.SegmentErrorStrs[0].Replace(" ", ""), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    g.DrawString(string.Format("{0}:{1}{2}", StringsManager.GetString("DRADETO_Task_ScaleInterval"), (instrument as SurfaceInstrument).ScaleInterval, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.SurfaceThermometer: // 表面温度计
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(instrument.ErrorInfo.ErrorDataInfo.DisplaysegmentErrorStrs.Length > 0 ? instrument.ErrorInfo.ErrorDataInfo.DisplaysegmentErrorStrs[0].Replace(" ", "") : instrument.ErrorInfo.ErrorDataInfo.SegmentErrorStrs[0].Replace(" ", ""), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    g.DrawString(string.Format("{0}:{1}{2}", StringsManager.GetString("DRADETO_Task_ScaleInterval"), (instrument as SurfaceInstrument).ScaleInterval, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.Transmitter:    // 变送器
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    // Transmitter cards show accuracy as a percentage where sensor cards show the
                    // error string.
                    g.DrawString(string.Format("{0}%", instrument.Accuracy), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    // Analog transmitters show the output range. Any other type shows "HART:"
                    // followed by the localised process type.
                    if ((instrument as TransmitterInstrument).TransmitterType == TransmitterType.Analog)  //  模拟输出
                        g.DrawString(instrument.OutputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    else  // 数字HART输出
                        g.DrawString(string.Format("HART:{0}", StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as TransmitterInstrument).HartProcessType))), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    // The right cell of row three holds the localised transfer-function type.
                    g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription(instrument.XferFunction.FunType)), fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.Switch: // 开关
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    // The setpoint error is followed by the input unit. Row three then shows
                    // switch type with setpoint, and switch category.
                    g.DrawString(string.Format("{0}{1}", (instrument as SwitchInstrument).SetpointError, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    g.DrawString(string.Format("{0}:{1}{2}", StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as SwitchInstrument).SwitchType)), (instrument as SwitchInstrument).SetPoint, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as SwitchInstrument).SwitchCatgory)), fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.TemperatureController: // 温控器
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(string.Format("{0}%", instrument.Accuracy), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    g.DrawString(string.Format("{0}:{1}{2}", StringsManager.GetString("DRADETO_Task_ScaleInterval"), (instrument as TemperatureControllerInstrument).ScaleInterval, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    // One contact shows "value unit", and two show both joined by a comma. Any
                    // other count leaves the right cell of row three empty. The same rule repeats
                    // for the next two gauge types.
                    if ((instrument as TemperatureControllerInstrument).ContactCount == 1)
                        g.DrawString(string.Format("{0}{1}", (instrument as TemperatureControllerInstrument).FirstContact, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    else if ((instrument as TemperatureControllerInstrument).ContactCount == 2)
                        g.DrawString(string.Format("{0}{1},{2}{3}", (instrument as TemperatureControllerInstrument).FirstContact, instrument.InputInfo.Unit,
                            (instrument as TemperatureControllerInstrument).SecondContact, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.BimetallicThermometer: // 双金属温度计
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(string.Format("{0}%", instrument.Accuracy), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    g.DrawString(string.Format("{0}:{1}{2}", StringsManager.GetString("DRADETO_Task_ScaleInterval"), (instrument as BimetallicThermometerInstrument).ScaleInterval, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    if ((instrument as BimetallicThermometerInstrument).ContactCount == 1)
                        g.DrawString(string.Format("{0}{1}", (instrument as BimetallicThermometerInstrument).FirstContact, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    else if ((instrument as BimetallicThermometerInstrument).ContactCount == 2)
                        g.DrawString(string.Format("{0}{1},{2}{3}", (instrument as BimetallicThermometerInstrument).FirstContact, instrument.InputInfo.Unit,
                            (instrument as BimetallicThermometerInstrument).SecondContact, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.FilledSystemThermometer: // 充灌液温度计
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(string.Format("{0}%", instrument.Accuracy), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    g.DrawString(string.Format("{0}:{1}{2}", StringsManager.GetString("DRADETO_Task_ScaleInterval"), (instrument as FilledSystemThermometerInstrument).ScaleInterval, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    if ((instrument as FilledSystemThermometerInstrument).ContactCount == 1)
                        g.DrawString(string.Format("{0}{1}", (instrument as FilledSystemThermometerInstrument).FirstContact, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    else if ((instrument as FilledSystemThermometerInstrument).ContactCount == 2)
                        g.DrawString(string.Format("{0}{1},{2}{3}", (instrument as FilledSystemThermometerInstrument).FirstContact, instrument.InputInfo.Unit,
                            (instrument as FilledSystemThermometerInstrument).SecondContact, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.ThermometersForTransformerWindings: // 变压器测温仪表
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(string.Format("{0}%", instrument.Accuracy), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    g.DrawString(string.Format("{0}:{1}{2}", StringsManager.GetString("DRADETO_Task_ScaleInterval"), (instrument as ThermometersForTransformerWindingsInstrument).ScaleInterval, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    if ((instrument as ThermometersForTransformerWindingsInstrument).ContactCount == 1)
                        g.DrawString(string.Format("{0}{1}", (instrument as ThermometersForTransformerWindingsInstrument).FirstContact, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    else if ((instrument as ThermometersForTransformerWindingsInstrument).ContactCount == 2)
                        g.DrawString(string.Format("{0}{1},{2}{3}", (instrument as ThermometersForTransformerWindingsInstrument).FirstContact, instrument.InputInfo.Unit,
                            (instrument as ThermometersForTransformerWindingsInstrument).SecondContact, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    break;
                case InstrumentCategory.DigitalThermometer: // 数显压力表
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 70;
                    rectDraw.Width = 220;
                    rectDraw.Height = 40;
                    g.DrawString(instrument.InputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 290;
                    g.DrawString(string.Format("{0}%", instrument.Accuracy), fCotent, fontBrush, rectDraw, sfDraw);
                    rectDraw.X = rectOwner.Left + 60;
                    rectDraw.Y = rectOwner.Top + 130;
                    g.DrawString(string.Format("{0}:{1}{2}", StringsManager.GetString("DRADETO_Task_ScaleInterval"), (instrument as DigitGaugeInstrument).ScaleInterval, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);


                    // With one contact only the first contact value is drawn. Any count above one
                    // draws both values, unlike the other gauge cases, which stop at exactly two.
                    if ((instrument as DigitGaugeInstrument).ContactCount > 0) //是接点式压力表
                    {
                        rectDraw.X = rectOwner.Left + 290;
                        if ((instrument as DigitGaugeInstrument).ContactCount == 1)
                            g.DrawString(string.Format("{0}{1}", (instrument as DigitGaugeInstrument).FirstContact, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                        else
                            g.DrawString(string.Format("{0}{1},{2}{3}", (instrument as DigitGaugeInstrument).FirstContact, instrument.InputInfo.Unit,
                            (instrument as DigitGaugeInstrument).SecondContact, instrument.InputInfo.Unit), fCotent, fontBrush, rectDraw, sfDraw);
                    }
                    else//对应变送器
                    {
                        rectDraw.X = rectOwner.Left + 290;
                        // A gauge without contacts shows its analog output range only when output
                        // is enabled; otherwise that cell stays empty.
                        if ((instrument as DigitGaugeInstrument).IsOutEnable)
                            g.DrawString((instrument as DigitGaugeInstrument).AnalogOutputInfo.ToString(), fCotent, fontBrush, rectDraw, sfDraw);
                    }

                    break;
            }
            // The close icon marks the card as tappable for removal. The first card shows it only
            // while _isFirstDelete is true, and any other bound instrument always shows it.
            Image img = (instrument == _firstInstrument) ? (_isFirstDelete ? Resources.ImagesManager.Candidate_Close : null) : Resources.ImagesManager.Candidate_Close;// 切换成第二设备时，第一设备的删除比图片不显示
            if (img != null)
            {
                // The icon is right-aligned one pixel inside the card and 8 pixels down. On a
                // 530-wide card with a 32-wide icon it starts at x = 530 - 1 - 32 = 497.
                Rectangle rectTemp = new Rectangle(listItem.Width - 1 - img.Width, rectOwner.Top + 8, img.Width, img.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, img, rectTemp, new Rectangle(0, 0, img.Width, img.Height));
            }
        }

        /// <summary>
        /// 重新布局界面
        /// </summary>
        private void RelayOut()
        {
            // Chooses among three layouts: both slots filled, one slot filled, or none. It also
            // rebinds the cards, so every change to the slots must be followed by this call for
            // the screen to match.
            if (FirstInstrument != null || SecondInstrument != null)
            {
                // Two instruments: the add area is hidden and the cards are stacked at y 70 and
                // 275.
                if (FirstInstrument != null && SecondInstrument != null) //双设备
                {
                    panelAdd.Visible = false;
                    liFirst.Visible = liSecond.Visible = true;
                    liFirst.Location = new Point(5, 70);
                    liSecond.Location = new Point(5, 275);
                    liFirst.BindingObject = FirstInstrument;
                    liSecond.BindingObject = SecondInstrument;
                }
                else //单设备
                {
                    // A lone second instrument is moved into the first slot. For example, first
                    // null and second X becomes first X and second null, so later code can rely on
                    // FirstInstrument alone.
                    FirstInstrument = (FirstInstrument == null) ? SecondInstrument : FirstInstrument;
                    SecondInstrument = null;
                    // Only the sensor-type categories listed in IsSupportSecondInstrument allow a
                    // second instrument. For those, the add area is placed below the card.
                    _isSupportSecond = IsSupportSecondInstrument(FirstInstrument.Category);
                    if (_isSupportSecond)
                    {
                        liSecond.Visible = false;
                        liFirst.Visible = panelAdd.Visible = true;
                        liFirst.Location = new Point(5, 70);
                        panelAdd.Location = new Point(5, 275);
                    }
                    else
                    {
                        // Categories that cannot pair show a single card centred at y 175, with no
                        // way to add more.
                        panelAdd.Visible = liSecond.Visible = false;
                        liFirst.Visible = true;
                        liFirst.Location = new Point(5, 175);
                    }
                    liFirst.BindingObject = FirstInstrument;
                }
                // Forward is enabled as soon as at least one instrument is chosen.
                toolBar.BottomButton.Visible = true;
            }
            else // 未选择任何设备
            {
                // With nothing selected, only the centred add area remains and forward is hidden,
                // so BottomButton_Tapped's empty-selection message can appear only if this layout
                // is bypassed.
                toolBar.BottomButton.Visible = false;
                liFirst.Visible = liSecond.Visible = false;
                panelAdd.Visible = true;
                panelAdd.Location = new Point(5, 175);
            }

            // Both cards are refreshed even if hidden, so their painted content follows the new
            // bindings at once.
            liFirst.Refresh();
            liSecond.Refresh();
        }

        /// <summary>
        /// 检测是否支持添加第二设备
        /// </summary>
        /// <param name="firstCategory">主设备的种类</param>
        private bool IsSupportSecondInstrument(InstrumentCategory firstCategory)
        {
            // True for RTD, TC, thermistor, liquid-in-glass and surface thermometers. Every other
            // category, including Unkown, returns false.
            if (firstCategory == InstrumentCategory.RTD ||
               firstCategory == InstrumentCategory.TC ||
               firstCategory == InstrumentCategory.Thermistor ||
               firstCategory == InstrumentCategory.LiquidInGlassThermometer ||
               firstCategory == InstrumentCategory.SurfaceThermometer)
                return true;
            else
                return false;
        }

        #region 响应事件
        private void btnAdd_Tapped(object sender, EventArgs e)
        {
            // A filled first slot means this tap picks the second instrument. The picker gets the
            // first instrument's category and Id.
            if (FirstInstrument != null)
            {
                DUTSelectForm dutForm = new DUTSelectForm(FirstInstrument.Category, FirstInstrument.Id);
                // A cancelled picker leaves the slot unchanged, but RelayOut still runs
                // afterwards.
                if (dutForm.ShowDialog() == DialogResult.OK)
                {
                    SecondInstrument = dutForm.SelectInstrument;
                }
                dutForm.Dispose();
            }
            else
            {
                // With the first slot empty, the picker is filtered by _category and given
                // Guid.Empty in place of an instrument Id.
                DUTSelectForm dutForm = new DUTSelectForm(_category, Guid.Empty);
                if (dutForm.ShowDialog() == DialogResult.OK)
                {
                    FirstInstrument = dutForm.SelectInstrument;
                }
                dutForm.Dispose();
            }
            // Relayout is needed even after a cancel, because a picked second instrument must show
            // as its own card and hide the add area.
            RelayOut();
        }

        private void liFirst_Tapped(object sender, EventArgs e)
        {
            // Removing the first card promotes the second instrument. If there was no second, both
            // slots end up null and RelayOut shows the empty layout.
            FirstInstrument = SecondInstrument;
            SecondInstrument = null;
            RelayOut();
        }

        private void liSecond_Tapped(object sender, EventArgs e)
        {
            // The first instrument is kept, so RelayOut falls into the single-instrument branch
            // and shows the add area again for pairable categories.
            SecondInstrument = null;
            RelayOut();
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Order of checks: nothing selected shows a message, two instruments with different
            // input unit Ids show another, and only then is a task built.
            if (FirstInstrument == null && SecondInstrument == null)
            {
                DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Task_NoInstrument"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // Pairs must share an input unit. For example, unit Ids 1 and 2 are rejected, and
                // the form stays open with the selection unchanged.
                if (FirstInstrument != null && SecondInstrument != null && FirstInstrument.InputInfo.Unit.Id != SecondInstrument.InputInfo.Unit.Id)
                {
                    DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Task_TwoDeviceUnitDiff"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // A fresh task replaces any earlier one, with the first instrument always
                    // added before the second.
                    _task = new DRADETO.Documenting.Tasks.TTask();
                    _task.Instruments.Add(FirstInstrument);
                    if (SecondInstrument != null)
                        _task.Instruments.Add(SecondInstrument);
                    // New and Execute both open the detail form with the same mode. For example,
                    // Execute here opens TaskDetailForm in Execute mode.
                    if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
                    {
                        TaskDetailForm taskDetailForm;
                        if (_creationMode == CreationMode.Execute)
                            taskDetailForm = new TaskDetailForm(_task, Documenting.Common.CreationMode.Execute);
                        else
                            taskDetailForm = new TaskDetailForm(_task, CreationMode.New);
                        // This form reports OK once the task is built, whatever the detail form
                        // returned.
                        if (taskDetailForm.ShowDialog() == DialogResult.OK)
                            taskDetailForm.Dispose();
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                        this.DialogResult = DialogResult.OK;
                }
            } 
        }
        #endregion
    }; // end of class AddDUTForm
} // End of namespace DRADETO.UI.Documenting.Tasks
