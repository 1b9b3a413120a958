namespace DRADETO.UI.Setup.Service {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    using DRADETO.Core;
    using DRADETO.Core.Module;
    using DRADETO.Module.Controller;
    using DRADETO.UI.Components;
    using DRADETO.Resources;
    using DRADETO.Windows.Forms;
    using SelreFen.Conversion;
    using SelreFen.OS;

    using SelreFen.Application.Core;

    public class ControllerProcessForm : ucForm {        

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
       
        private void InitializeComponent() {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnEdit = new DRADETO.Windows.Forms.ucToolButton();
            this.btnPrevStep = new DRADETO.Windows.Forms.ucToolButton();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.lblCalValueTitle = new DRADETO.Windows.Forms.ucLabel();
            this.lblCalPointsTitle = new DRADETO.Windows.Forms.ucLabel();
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.btnRestore = new DRADETO.Windows.Forms.ucToolButton();
             this.toolBar.SuspendLayout();
             this.panel.SuspendLayout();
             this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnRestore);
            this.toolBar.Controls.Add(this.btnEdit);
            this.toolBar.Controls.Add(this.btnPrevStep);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Top_Bottom;
            // 
            // btnEdit
            // 
            this.btnEdit.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnEdit.IsDownBorder = true;
            this.btnEdit.Location = new System.Drawing.Point(8, 80);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(80, 80);
            this.btnEdit.TabIndex = 14;
            this.btnEdit.TransParent = true;
            this.btnEdit.Tapped += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnPrevStep
            // 
            this.btnPrevStep.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnPrevStep.IsUpBorder = true;
            this.btnPrevStep.Location = new System.Drawing.Point(8, 316);
            this.btnPrevStep.Name = "btnPrevStep";
            this.btnPrevStep.Size = new System.Drawing.Size(80, 80);
            this.btnPrevStep.TabIndex = 11;
            this.btnPrevStep.TransParent = true;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // lblCalValueTitle
            // 
            this.lblCalValueTitle.Border = true;
            this.lblCalValueTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblCalValueTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblCalValueTitle.Location = new System.Drawing.Point(235, 20);
            this.lblCalValueTitle.Name = "lblCalValueTitle";
            this.lblCalValueTitle.Size = new System.Drawing.Size(150, 50);
            this.lblCalValueTitle.TabIndex = 13;
            this.lblCalValueTitle.Text = "Measured Value";
            this.lblCalValueTitle.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.None;
            // 
            // lblCalPointsTitle
            // 
            this.lblCalPointsTitle.Border = true;
            this.lblCalPointsTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblCalPointsTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblCalPointsTitle.Location = new System.Drawing.Point(85, 20);
            this.lblCalPointsTitle.Name = "lblCalPointsTitle";
            this.lblCalPointsTitle.Size = new System.Drawing.Size(150, 50);
            this.lblCalPointsTitle.TabIndex = 12;
            this.lblCalPointsTitle.Text = "Calibration Point";
            this.lblCalPointsTitle.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.None;
 
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Controls.Add(this.lblCalPointsTitle);
            this.panel.Controls.Add(this.lblCalValueTitle);
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // btnRestore
            // 
            this.btnRestore.Font = new System.Drawing.Font("SimSun", 9F);
            this.btnRestore.IsDownBorder = true;
            this.btnRestore.Location = new System.Drawing.Point(8, 160);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(80, 80);
            this.btnRestore.TabIndex = 15;
            this.btnRestore.TransParent = false;
            this.btnRestore.Visible = false;
            // 
            // ControllerProcessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerProcessForm";
            this.Text = "DRADETO_Setup_ControllerProcessForm";
            this.Load += new System.EventHandler(this.ControllerProcessForm_Load);
            this.Closed += new System.EventHandler(this.ControllerProcessForm_Closed);
             this.toolBar.ResumeLayout(false);
             this.panel.ResumeLayout(false);
             this.ResumeLayout(false);
         }


        #region Private Variables

        private System.ComponentModel.IContainer components = null;

        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucToolButton btnPrevStep;
        private ucLabel lblCalValueTitle;
        private ucLabel lblCalPointsTitle;
        private ucToolButton btnEdit;
        private ucPanel panel;
        private ucToolButton btnRestore;

        private ControllerItemClass controllerCom = null;

        private CalibrationRole Role = CalibrationRole.Customer;

        private bool isCalibrated = false;
        private ControllerCalibrationData calData = null;
        private ControllerCalibrationData currentCalData = null;

        private ucButton[] pointButtons = new ucButton[10];
        private ucButton[] valueButtons = new ucButton[10];

        private int calIndex = -1;

        private ucNumericLabel lblMeasuringValue = null;
        private ucLabel lblCalDate = null;

        #endregion

        #region Ctor

        public ControllerProcessForm(CalItem item, CalibrationRole role)
            : base() {
            InitializeComponent();
            this.Role = role;
            controllerCom = new ControllerItemClass(item, role);

            this.DrawButtons();

            #region Binding

            this.SuspendLayout();

            btnEdit.Image = ImagesManager.Edit;
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(Cancel_Click);
            toolBar.BottomButton.Visible = true;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.Start;
            toolBar.BottomButton.Tapped += new EventHandler(btnNextStep_Click);
            btnPrevStep.Image = ImagesManager.PrevPoint;
            btnPrevStep.Visible = false;
            btnPrevStep.Tapped += new EventHandler(btnPrevStep_Click);

            string currentUnit = "\r";
            currentUnit += controllerCom.Unit.Name;

            if (this.Role == CalibrationRole.Customer) {
                btnEdit.Visible = false;
                btnRestore.Visible = true;
                btnRestore.IsUpBorder = true;
                btnRestore.Image = ImagesManager.Restore;
                btnRestore.Tapped += new EventHandler(btnRestore_Click);
            }

            if (item == CalItem.AC_V) {
                this.lblCalPointsTitle.Text = StringsManager.GetString("DRADETO_Calibration_ActualValue") + currentUnit;
            }
            else {
                this.lblCalPointsTitle.Text = StringsManager.GetString("DRADETO_Calibration_CalPoint") + currentUnit;
            }

            this.lblCalValueTitle.Text = StringsManager.GetString("DRADETO_Calibration_MeasuredValue") + currentUnit;
            this.ResumeLayout(false);

            #endregion
        }
       
        private void btnRestore_Click(object sender, EventArgs e) {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskResotre"), StringsManager.GetString("DRADETO_Services_Calibration"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                   
                if (Controller.Commands.RestoreControllerCalibrationInfo(ControllerCalibrationItem.All)) {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_ResotreSuccess"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ControllerProcessForm_Load(sender, e);

            }
                else {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_RestoreFailed"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

            }
        }
        #endregion
        private void DrawButtons() {
            this.SuspendLayout();
            int topBtn = 50;  

            for (int i = 0; i < 10; i++) {

                ucButton pointBtn = this.pointButtons[i];
                if (pointBtn == null) {
                    pointBtn = new ucButton();
                    pointBtn.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);
                    pointBtn.Location = new System.Drawing.Point(85, 20 + (i + 1) * topBtn);
                    pointBtn.Size = new Size(150, topBtn);
                    pointBtn.Tag = i;
                    pointBtn.Border = true;
                    this.panel.Controls.Add(pointBtn);
                    pointBtn.TransParent = true;
                    this.pointButtons[i] = pointBtn;
                }

                ucButton valueBtn = this.valueButtons[i];
                if (valueBtn == null) {
                    valueBtn = new ucButton();
                    valueBtn.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);
                    valueBtn.Location = new System.Drawing.Point(235, 20 + (i + 1) * topBtn);
                    valueBtn.Size = new Size(150, topBtn);
                    valueBtn.Border = true;
                    valueBtn.Tag = i;
                    this.panel.Controls.Add(valueBtn);
                    valueBtn.TransParent = true;
                    this.valueButtons[i] = valueBtn;
                }
            }

            this.ResumeLayout(false);
        }

        private void Cancel_Click(object sender, EventArgs e) {
            if (this.calIndex >= 0) {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskAbort"), StringsManager.GetString("DRADETO_Services_Calibration")
                    , MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    this.DialogResult = DialogResult.Cancel;
                else
                    return;
            }

            this.DialogResult = DialogResult.Cancel;
        }

        private void btnNextStep_Click(object sender, EventArgs e) {

            if (this.calIndex < 0) {
                if ((controllerCom.Unit != null)) {
                    this.calIndex = 0;

                    this.lblCalDate.Visible = false;
                    this.toolBar.BottomButton.Image = ImagesManager.NextPoint;
                    this.btnPrevStep.Visible = true;
                    this.btnEdit.Visible = false;

                    #region MesuringValue

                    Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(MeasuringValueChanging);

                    this.lblMeasuringValue.Visible = true;
                    this.lblMeasuringValue.BringToFront();

                    #endregion
                }
                else {
                    Sound.Error();
                    return;
                }
            }
            else {

                if (this.calIndex < calData.CalPointCount) {
                    try {
                        this.calData.Actuals[this.calIndex] = string.IsNullOrEmpty(this.lblMeasuringValue.Text) ? float.NaN : float.Parse(this.lblMeasuringValue.Text);
                    }
                    catch {
                        this.calData.Actuals[this.calIndex] = float.NaN;
                    }
                    this.lblMeasuringValue.Text = string.Empty;
                    this.valueButtons[this.calIndex].Text = SelreFen.Conversion.TextConverter.Format(this.calData.Actuals[this.calIndex], controllerCom.Decimals);
                    this.valueButtons[this.calIndex].ForeColor = IsExceed(controllerCom, this.calData.CalPoints[this.calIndex], this.calData.Actuals[this.calIndex]) ? ThemesManager.Theme.AlarmTextClr : ThemesManager.Theme.DisabledTextClr;
                    this.pointButtons[this.calIndex].Enabled = false;
                    this.pointButtons[this.calIndex].Focused = false;
                    this.valueButtons[this.calIndex].Focused = false;
                    this.calIndex++;
                }

                if (!(this.calIndex < this.calData.CalPointCount)) {

                    Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(MeasuringValueChanging);
                    this.toolBar.BottomButton.Image = ImagesManager.File_Save;
                    this.lblMeasuringValue.Visible = false;

                    if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskToSave"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {

                        this.calData.Date = DateTimeEx.Now;                       
                        if (controllerCom.SetCalInfo(this.calData)) {
                            
                            this.isCalibrated = true;
                            this.ShowCaliData(this.isCalibrated, this.calData);
                        }
                        else {
                            IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_SaveFailed"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;   
                        }

                        this.lblCalDate.Visible = true;
                        this.toolBar.BottomButton.Image = ImagesManager.Start;
                        this.btnPrevStep.Visible = false;
                        this.btnEdit.Visible = true;
                        this.calIndex = -1;

                        for (int i = 0; i < this.calData.CalPointCount; i++) {
                            this.pointButtons[i].Enabled = true;
                            this.valueButtons[i].Enabled = true;
                        }
                    }
                }
            }

            #region Focus the button

            if (calIndex < this.calData.CalPointCount) {
                if (this.calIndex >= 0) {
                    this.pointButtons[this.calIndex].Enabled = true;
                    this.pointButtons[this.calIndex].Focused = true;
                    this.valueButtons[this.calIndex].Enabled = true;
                    this.valueButtons[this.calIndex].Focused = true;
                    this.lblMeasuringValue.BackColor = ThemesManager.Theme.ButtonFocusColor;
                    this.lblMeasuringValue.Location = new Point(235, this.valueButtons[calIndex].Top + 2);
                    if (!this.lblMeasuringValue.Visible) {
                        this.lblMeasuringValue.BringToFront();
                        this.lblMeasuringValue.Visible = true;
                    }
                }
            }
            #endregion
        }

        private void btnPrevStep_Click(Object sender, EventArgs e) {

            if (this.calIndex < 0) { return; }

            if (this.calIndex == 0) {
                Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(MeasuringValueChanging);

                this.pointButtons[this.calIndex].Enabled = true;
                this.pointButtons[this.calIndex].Focused = false;
                this.valueButtons[this.calIndex].Focused = false;
                this.valueButtons[this.calIndex].Text = NotExistString;
                this.valueButtons[this.calIndex].ForeColor = ThemesManager.Theme.DisabledTextClr;
                this.calIndex = -1;
                this.lblMeasuringValue.Visible = false;

                if (this.Role == CalibrationRole.Customer) {
                    btnEdit.Visible = false;
                }
                else {
                    btnEdit.Visible = true;
                }
                this.btnPrevStep.Visible = false;
                this.toolBar.BottomButton.Image = ImagesManager.Start;

                controllerCom.GetCalInfo(out currentCalData);
                this.ShowCaliData(this.isCalibrated, this.currentCalData);
            }
            else {
                if (this.calIndex < this.calData.CalPointCount) {
                    this.lblMeasuringValue.Text = string.Empty;
                    this.pointButtons[this.calIndex].Enabled = true;
                    this.pointButtons[this.calIndex].Focused = false;
                    this.valueButtons[this.calIndex].Focused = false;
                    this.valueButtons[this.calIndex].ForeColor = ThemesManager.Theme.DisabledTextClr;
                    this.calIndex--;
                }
                else {
                    Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(MeasuringValueChanging);
                    this.calIndex = this.calData.CalPointCount - 1;
                    this.toolBar.BottomButton.Image = ImagesManager.AutoStep_NextStep;
                }

                this.lblMeasuringValue.Location = new Point(235, this.valueButtons[calIndex].Top + 2);
                this.lblMeasuringValue.Visible = true;
                this.lblMeasuringValue.BackColor = ThemesManager.Theme.ButtonFocusColor;
                this.pointButtons[this.calIndex].Enabled = true;
                this.pointButtons[this.calIndex].Focused = true;
                this.valueButtons[this.calIndex].Focused = true;
            }
        }

        private void ControllerProcessForm_Load(object sender, EventArgs e) {

            if (controllerCom != null) {
                bool isCalibrated = controllerCom.GetCalInfo(out currentCalData);

                if (currentCalData == null || currentCalData.CalPointCount == 0) {
                    currentCalData = new ControllerCalibrationData((ushort)controllerCom.Unit.Id, controllerCom.BaseCalPoints, controllerCom.BaseCalPoints, (DateTime)DateTimeEx.Now);
                    currentCalData.Type = (byte)((this.Role == CalibrationRole.Laboratory) ? CalibrationEventType.Laboratory : CalibrationEventType.Customer);
                }
                else
                    this.isCalibrated = true;

                if (isCalibrated && this.isCalibrated) {

                }
                else if (!this.isCalibrated) {
                    float[] baseCalPoints = controllerCom.BaseCalPoints;
                    currentCalData = new ControllerCalibrationData((ushort)controllerCom.Unit.Id, baseCalPoints, new float[baseCalPoints.Length], DateTime.UtcNow);
                }

                this.calData = currentCalData;
                this.ShowCaliData(this.isCalibrated, currentCalData);
                Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Controller_OnMeasuringValueChanged);
                Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(Controller_OnMeasuringValueChanged);
            }
        }

        private void ClearButtonsMessage() {
            if (this.panel.Controls.Contains(this.lblCalDate)) {
                this.panel.Controls.Remove(this.lblCalDate);
            }
            foreach (ucButton btn in this.pointButtons) {
                btn.Text = string.Empty;
                btn.Visible = false;
                btn.Tapped -= new EventHandler(pointBtn_Click);
            }
            foreach (ucButton btn in this.valueButtons) {
                btn.Image = null;
                btn.Visible = false;
                btn.Tapped -= new EventHandler(valueBtn_Click);
            }
        }

        private void ShowCaliData(bool isCalibrated, ControllerCalibrationData calData) {

            this.SuspendLayout();

            this.ClearButtonsMessage();

            if (calData == null || calData.CalPointCount == 0) {
                calData = new ControllerCalibrationData((ushort)controllerCom.Unit.Id, controllerCom.BaseCalPoints, new float[controllerCom.BaseCalPoints.Length], (DateTime)DateTimeEx.Now);
            }

            for (int i = 0; i < calData.CalPointCount; i++) {

                ucButton pointBtn = pointButtons[i];
                pointBtn.Visible = true;
                pointBtn.Tapped += new EventHandler(pointBtn_Click);
                ucButton valueBtn = valueButtons[i];

                valueBtn.Visible = true;
                valueBtn.Tapped += new EventHandler(valueBtn_Click);

                pointBtn.Text = SelreFen.Conversion.TextConverter.Format(calData.CalPoints[i], this.controllerCom.Decimals + 1, false);
                valueBtn.Text = isCalibrated ? SelreFen.Conversion.TextConverter.Format(calData.Actuals[i], this.controllerCom.Decimals + 1) : NotExistString;
            }

            if (lblMeasuringValue == null) {
                lblMeasuringValue = new ucNumericLabel();
                lblMeasuringValue.Visible = false;
                lblMeasuringValue.Font = new Font("Lucida Sans Unicode", 18F, FontStyle.Bold);
                lblMeasuringValue.Size = new Size(150, 50);
                lblMeasuringValue.Text = string.Empty;
                panel.Controls.Add(lblMeasuringValue);
            }

            lblCalDate = new ucLabel();

            lblCalDate.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Bold);
            lblCalDate.Size = new Size(150, 50);
            if (calData.CalPointCount < 10) {
                lblCalDate.Location = new Point(235, 20 + (calData.CalPointCount + 1) * 50);
            }
            lblCalDate.Alignment = Alignment.Left | Alignment.Bottom;
            lblCalDate.Transparent = true;
            this.panel.Controls.Add(lblCalDate);
            lblCalDate.Text = this.FormatCalDate(isCalibrated, calData);
            lblCalDate.Visible = true;
            this.ResumeLayout(true);
        }

        private void valueBtn_Click(object sender, EventArgs e) {

            ucButton valueBtn = sender as ucButton;
            int id = (int)valueBtn.Tag;

            NumericBox numericBox = new NumericBox();
            numericBox.Value = calData.Actuals[id];
            numericBox.Decimals = controllerCom.Decimals;
            numericBox.LowLimit = controllerCom.LRV;
            numericBox.HighLimit = controllerCom.URV;
            numericBox.Title = StringsManager.GetString("DRADETO_Calibration_MeasuredValue");
            numericBox.Message = string.Format("{0}~{1}", TextConverter.Format(numericBox.LowLimit, 3), TextConverter.Format(numericBox.HighLimit, 3));

            if (numericBox.ShowDialog() == DialogResult.OK) {
                if (valueBtn != null) {
                    if (controllerCom.Unit.Id == ElectricUnit.ohm.Id && numericBox.ValueF == 0) {
                        Sound.Error();
                    }
                    else {
                        calData.Actuals[id] = (float)Math.Round(numericBox.ValueF, controllerCom.Decimals + 1);
                        valueBtn.Text = SelreFen.Conversion.TextConverter.Format(calData.Actuals[id], controllerCom.Decimals + 1, false);
                    }
                }
            }
            numericBox.Dispose();
        }

        private string FormatCalDate(bool isCalibrated, ControllerCalibrationData calData) {
            string message = NotExistString;
            if (isCalibrated) {
                message = DateTimeEx.ToDateString(calData.Date);
            }
            return message;
        }

        private void pointBtn_Click(object sender, EventArgs e) {

            ucButton pointBtn = sender as ucButton;
            int id = (int)pointBtn.Tag;

            NumericBox numericBox = new NumericBox();
            numericBox.Value = calData.CalPoints[id];
            numericBox.Decimals = controllerCom.Decimals;
            numericBox.LowLimit = controllerCom.LRV;
            numericBox.HighLimit = controllerCom.URV;
            numericBox.Title = StringsManager.GetString("DRADETO_Calibration_CalPoint");
            numericBox.Message = string.Format("{0}~{1}", TextConverter.Format(numericBox.LowLimit, 3), TextConverter.Format(numericBox.HighLimit, 3));

            if (numericBox.ShowDialog() == DialogResult.OK) {
                if (pointBtn != null) {
                    if (controllerCom.Unit.Id == ElectricUnit.ohm.Id && numericBox.ValueF == 0) {
                        Sound.Error();
                    }
                    else {
                        calData.CalPoints[id] = (float)Math.Round(numericBox.ValueF, controllerCom.Decimals + 1);
                        pointBtn.Text = SelreFen.Conversion.TextConverter.Format(calData.CalPoints[id], controllerCom.Decimals + 1, false);
                        this.valueButtons[id].Text = pointBtn.Text;
                    }
                }
            }
            numericBox.Dispose();
        }

        private void Controller_OnMeasuringValueChanged(Core.Module.IChannel sender, params double[] values) {
            UIHelper.UIThreadSafe(this, delegate() {
                if (lblMeasuringValue != null && lblMeasuringValue.Visible) {
                    this.lblMeasuringValue.Text = this.controllerCom.TVText;
                }
                if (calIndex >= 0 && calIndex < calData.CalPoints.Length && IsExceed(controllerCom, calData.CalPoints[calIndex], controllerCom.TV))               
                       lblMeasuringValue.ForeColor = ThemesManager.Theme.AlarmTextClr;
                else
                       lblMeasuringValue.ForeColor = ThemesManager.Theme.InfoTextClr;
            });
        }

        private bool IsExceed(ControllerItemClass electricCH, double calPoint, double calValue) {
            if (electricCH != null && Math.Abs(calPoint - calValue) > (electricCH.URV - electricCH.LRV) * 0.05) {
                return true;
            }

            return false;
        }

        private void MeasuringValueChanging(Core.Module.IChannel sender, params double[] values) {
            UIHelper.UIThreadSafe(this, delegate() {
                this.valueButtons[this.calIndex].Text = this.controllerCom.TVText;                
            });
        }

        private void btnEdit_Click(Object sender, EventArgs e) {
            using (ControlCalSetPointEditForm Currentform = new ControlCalSetPointEditForm(calData.CalPoints, Controller.Entity, this.lblCalPointsTitle.Text,this.titleBar.Image,this.controllerCom.Item.ToString())) {
                Currentform.Title = this.titleBar.Title;                    
                if (Currentform.ShowDialog() == DialogResult.OK) {  

                    this.calData.CalPoints = new float[Currentform.CalPoints.Length];
                    Array.Copy(Currentform.CalPoints, this.calData.CalPoints, Currentform.CalPoints.Length);
                    this.calData.Actuals = new float[Currentform.CalPoints.Length];
                    this.ShowCaliData(false, this.calData);
                }
            }
        }

        private void lblMeasuringValue_Click(object sender, EventArgs e) {
            if (this.calIndex < 0) { return; }
            using (NumericBox numericBox = new NumericBox()) {
                numericBox.Value = string.IsNullOrEmpty((sender as Control).Text) ? 0 : float.Parse((sender as Control).Text);
                numericBox.Decimals = controllerCom.Decimals;
                if (numericBox.ShowDialog() == DialogResult.OK) {
                    (sender as Control).Text = numericBox.ValueText;
                    this.valueButtons[calIndex].Text = numericBox.ValueText;
                }
            }
        }

        private void ControllerProcessForm_Closed(object sender, EventArgs e) {

            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Controller_OnMeasuringValueChanged);
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(MeasuringValueChanging);

            if (this.valueButtons != null) {
                for (int i = this.valueButtons.Length - 1; i >= 0; i--) {
                    if (this.valueButtons[i] != null) {
                        this.valueButtons[i].Dispose();
                        this.valueButtons[i] = null;
                    }
                }
            }
            if (this.pointButtons != null) {
                for (int i = this.pointButtons.Length - 1; i >= 0; i--) {
                    if (this.pointButtons[i] != null) {
                        this.pointButtons[i].Dispose();
                        this.pointButtons[i] = null;
                    }
                }
            }
            if (this.lblMeasuringValue != null) {
                this.lblMeasuringValue.Dispose();
                this.lblMeasuringValue = null;
            }
            if (this.lblCalDate != null) {
                this.lblCalDate.Dispose();
                this.lblCalDate = null;
            }
        }           
        #region Properties

        public string Title {
            get { return titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        #endregion
        private const string NotExistString = "--------";
        private const string FactoryDataString = "********";
    }
}
