using System;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public partial class CalibrationDataSelectForm
    {
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListItem liFactoryCalData;
        private DRADETO.Windows.Forms.ucToolButton btnDelete;
        private DRADETO.Windows.Forms.ucListItem liUserCaldata;
        private DRADETO.Windows.Forms.ucLabel lblPeriodTitle;
        private DRADETO.Windows.Forms.ucToolButton btnInput;
        private DRADETO.Windows.Forms.ucToolButton btnExport;

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        private DRADETO.Windows.Forms.ucListBox lbCurrentData = new Windows.Forms.ucListBox();
        private System.Collections.Generic.List<DRADETO.Core.ControllerCalibration.CalibrationHeader> sourceHeaders = new System.Collections.Generic.List<DRADETO.Core.ControllerCalibration.CalibrationHeader>();    
        
        private SelreFen.Application.Core.CalibrationRole _role = SelreFen.Application.Core.CalibrationRole.service;
        private DRADETO.Core.ControllerCalibration.CalibrationDataInfo userData = null;
        private enum BackupDir : byte
        {
            sdcard=0,
            udisk=1
        }
        private string[] saveDirs = new string[2] { DRADETO.Resources.StringsManager.GetString("DRADETO_Diagnosis_Info_SDCard"), DRADETO.Resources.StringsManager.GetString("DRADETO_Apps_Snapshot_UDiskStorage") };

        private System.ComponentModel.IContainer components = null;

        public CalibrationDataSelectForm(SelreFen.Application.Core.CalibrationRole role)
        {
            InitializeComponent();
            lblPeriodTitle.Transparent = false;
            lblPeriodTitle.BackColor = DRADETO.Resources.ThemesManager.Theme.LableTitleBackColor;
            lblPeriodTitle.ForeColor = DRADETO.Resources.ThemesManager.Theme.LableTitleForeColor;
            GetSourceHeaders();
            _role = role;
            SuspendLayout();
            btnDelete.Image = DRADETO.Resources.ImagesManager.File_DeleteMgr;
            lbCurrentData.Location = new System.Drawing.Point(5, 255);
            lbCurrentData.Size = new System.Drawing.Size(530, 220);
            lbCurrentData.AutoScroll = true;
            lbCurrentData.Parent = this;
            lbCurrentData.TotalItemCount = sourceHeaders.Count;
            lbCurrentData.GetData = new DRADETO.Windows.Forms.ucListBox.GetDataHandler(PageList_GetPageData);
            lbCurrentData.DrawItem = new DRADETO.Windows.Forms.ucListBox.DrawItemHandler(PageList_OnDrawItem);
            lbCurrentData.OnItemClicked = new DRADETO.Windows.Forms.ucListBox.OnItemClickedHanlder(PageList_OnItemClicked);
            lbCurrentData.Visible = true;
            lbCurrentData.GetTailImage = new DRADETO.Windows.Forms.ucListBox.GetTailImageHandler(GetTailImage);
            lbCurrentData.Name = "lbCurrentData";
            lblPeriodTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 15, System.Drawing.FontStyle.Bold);

            SetCalDataUsedStatus();

            DRADETO.Core.ControllerCalibration.CalibrationDataInfo di = null;
            long r;
            liUserCaldata.OnDrawItem = DrawLiUserDataItem;
            if (DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserDataLoad(out di,out r))
            {
                userData = di;
                liUserCaldata.Refresh();
            }
            else
            {
                userData = null;
                liUserCaldata.Refresh();
            }

            DRADETO.Module.Controller.ControllerCalibrationData selfCal = null;
            DRADETO.Module.Controller.Controller.Commands.GetSelfCalibrationFinally(out selfCal, SelreFen.Application.Core.CalibrationRole.factory);
            DRADETO.Module.Controller.TemperatureFieldCalibrationData axialTempCal = null;
            DRADETO.Module.Controller.Controller.Commands.GetAxialTempCorrection(out axialTempCal, SelreFen.Application.Core.CalibrationRole.factory);
            DRADETO.Core.ControllerCalibration.CalibrationDataInfo factoryData = DRADETO.Core.ControllerCalibration.TempCalibrationDataMgr.GetOtherCalDataInfo(DRADETO.Core.ControllerCalibration.CalibrationDataInfo.FactoryGuid);
            DRADETO.Module.Controller.ControllerCalibrationData controllerData = null;
            if (factoryData != null)
                controllerData = DRADETO.Module.Controller.ControllerCalibrationData.Parse(factoryData.IndicationData);
            if (selfCal != null && axialTempCal != null)
            {
                DRADETO.Core.ControllerCalibration.DataType dataType = Core.ControllerCalibration.DataType.TempCalibrationData;
                SelreFen.Application.Core.DateTimeEx time = axialTempCal.Date;
                if (controllerData != null && DateTime.Compare(controllerData.Date, axialTempCal.Date) > 0)
                {
                    dataType = factoryData.DataType;
                    time = new SelreFen.Application.Core.DateTimeEx(factoryData.CalibrateDate);
                }
                else if (DateTime.Compare(selfCal.Date, axialTempCal.Date) > 0)
                {
                    dataType = Core.ControllerCalibration.DataType.ControllerCalibrationData;
                    time = selfCal.Date;
                }
                liFactoryCalData.TailText = time.ToDateString();
                liFactoryCalData.TailAdditionalText = DRADETO.Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(dataType));
            }
            if (_role != SelreFen.Application.Core.CalibrationRole.service)
            {
                btnInput.Visible = true;
                btnExport.Visible = true;
                btnInput.Image = DRADETO.Resources.ImagesManager.File_Open;
                btnExport.Image = DRADETO.Resources.ImagesManager.Export;
            }
            else
            {
                btnInput.Visible = false;
                btnExport.Visible = false;
            }

            ResumeLayout(false);
        }

        private void DrawLiUserDataItem(DRADETO.Windows.Forms.ucListItem listItem, System.Drawing.Graphics g)
        {
            System.Drawing.Font itemFont = new System.Drawing.Font(listItem.Font.Name, listItem.Font.Size, listItem.Font.Style);
            System.Drawing.Brush itemBrush = new System.Drawing.SolidBrush(listItem.ForeColor);
            if (!DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserCalibrated)
                itemBrush = new System.Drawing.SolidBrush(DRADETO.Resources.ThemesManager.Theme.LabelBoderClr);
            int xBase = 4;
            int yBase = 0;
            int txtWidth = 0;
            System.Drawing.Rectangle r;
            if (listItem.HeadImageVisible)
            {
                if (listItem.HeadImage != null)
                {
                    r = new System.Drawing.Rectangle(xBase, (listItem.Height - listItem.HeadImage.Height) / 2, listItem.HeadImage.Width, listItem.HeadImage.Height);
                    DRADETO.Windows.Forms.GraphicsHelper.DrawImageWithDefaultColorKey(g, listItem.HeadImage, r, new System.Drawing.Rectangle(0, 0, listItem.HeadImage.Width, listItem.HeadImage.Height));
                    xBase += listItem.HeadImage.Width + 14;
                }
                else
                    xBase += 54;
                txtWidth = listItem.Width - xBase;
            }
            else
            {
                xBase = 8;
                txtWidth = listItem.Width / 2;
            }
            string s = listItem.HeadText;
            System.Drawing.SizeF sz = System.Drawing.SizeF.Empty;
            int sHeight = 0;
            bool hasHead = string.IsNullOrEmpty(s);
            if (hasHead)
                sHeight = (int)g.MeasureString(" ", listItem.Font).Height;
            else
            {
                sz = g.MeasureString(s, listItem.Font);
                sHeight = (int)sz.Height;
            }
            if (!string.IsNullOrEmpty(listItem.HeadSecondRowText))
                yBase = (listItem.Height / 2 - sHeight) / 2;
            else
            {
                if (listItem.HeadTextAlign == DRADETO.Windows.Forms.VerticalAlignment.Top)
                    yBase = 4;
                else if (listItem.HeadTextAlign == DRADETO.Windows.Forms.VerticalAlignment.Middle)
                    yBase = (listItem.Height - sHeight) / 2;
                else
                    yBase = listItem.Height - 4;
            }
            System.Drawing.Rectangle rTxt = new System.Drawing.Rectangle(xBase, yBase, txtWidth, sHeight);
            if (!string.IsNullOrEmpty(s))
            {
                bool needDispose = false;
                itemFont = listItem.Font;
                if (listItem.AutoAdjustmentFont)
                    while (sz.Width > rTxt.Width * 0.95f || sz.Height > sHeight)
                    {
                        if (itemFont.Size < 10)
                            break;

                        System.Drawing.Font tempFont = itemFont;
                        itemFont = new System.Drawing.Font(tempFont.Name, tempFont.Size - 1, tempFont.Style);
                        if (needDispose)
                        {
                            tempFont.Dispose();
                            tempFont = null;
                        }
                        else
                            needDispose = true;
                        sz = g.MeasureString(s, itemFont);
                    }
                System.Drawing.StringFormat fStyle2 = new System.Drawing.StringFormat();
                fStyle2.Alignment = System.Drawing.StringAlignment.Near;
                g.DrawString(s, itemFont, itemBrush, rTxt, fStyle2);
                if (needDispose)
                {
                    itemFont.Dispose();
                    itemFont = null;
                }
            }
            if (!string.IsNullOrEmpty(listItem.HeadSecondRowText))
            {
                yBase += listItem.Height / 2;
                g.DrawString(listItem.HeadSecondRowText, listItem.Font, itemBrush, xBase, yBase);
            }
            int right = listItem.Width - 15;
            if (listItem.TailImage != null)
            {
                int xx = listItem.Width - 1 - listItem.TailImage.Width;
                r = new System.Drawing.Rectangle(xx, (listItem.Height - listItem.TailImage.Height) / 2, listItem.TailImage.Width, listItem.TailImage.Height);
                DRADETO.Windows.Forms.GraphicsHelper.DrawImageWithDefaultColorKey(g, listItem.TailImage, r, new System.Drawing.Rectangle(0, 0, listItem.TailImage.Width, listItem.TailImage.Height));
                right = xx;
            }

            string defaultText = "------";
            System.Drawing.Pen boderPen = new System.Drawing.Pen(listItem.BorderColor, 2);
            int mid = listItem.Width / 2;
            int top = 2; int bottom = listItem.Height / 2;
            int top2 = listItem.Height / 2; int bottom2 = listItem.Height - 2;
            g.DrawLine(boderPen, mid, bottom, right, bottom);
            int wd = right - mid;
            itemFont = new System.Drawing.Font(listItem.Font.Name, listItem.Font.Size, listItem.Font.Style);
            string periodTxt = DRADETO.Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(DRADETO.Core.ControllerCalibration.DataType.ControllerCalibrationData));
            string dateValue1 = string.Empty;
            string manufacturerTxt = DRADETO.Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(DRADETO.Core.ControllerCalibration.DataType.TempCalibrationData));
            string dateValue11 = string.Empty;
            if (userData == null)
            {
                dateValue1 = dateValue11 = defaultText;
            }
            else
            {
                try
                {
                    DRADETO.Module.Controller.ControllerCalibrationData controllerPeriodCal = DRADETO.Module.Controller.ControllerCalibrationData.Parse(userData.IndicationData);
                    dateValue1 = SelreFen.Application.Core.DateTimeEx.ToDateString(controllerPeriodCal.Date);
                }
                catch
                {
                    dateValue1 = defaultText;
                }

                try
                {
                    DRADETO.Module.Controller.TemperatureFieldCalibrationData tempPeriodCal = DRADETO.Module.Controller.TemperatureFieldCalibrationData.Parse(userData.TempFieldData);
                    dateValue11 = SelreFen.Application.Core.DateTimeEx.ToDateString(tempPeriodCal.Date);
                }
                catch
                {
                    dateValue11 = defaultText;
                }
            }

            System.Drawing.RectangleF r1 = new System.Drawing.RectangleF(mid, top, right - mid, (bottom - top) / 2);
            System.Drawing.SizeF size = GetMaxTextSize(g, itemFont, periodTxt, dateValue1, manufacturerTxt, dateValue11);
            while (size.Width > r1.Width * 0.95f)
            {
                System.Drawing.Font tempFont = itemFont;
                itemFont = new System.Drawing.Font(tempFont.Name, tempFont.Size - 1, System.Drawing.FontStyle.Regular);
                size = GetMaxTextSize(g, itemFont, periodTxt, dateValue1, manufacturerTxt, dateValue11);
            }

            System.Drawing.StringFormat drawFormat = new System.Drawing.StringFormat();
            drawFormat.Alignment = System.Drawing.StringAlignment.Far;
            drawFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            g.DrawString(periodTxt, itemFont, itemBrush, new System.Drawing.RectangleF(mid, top, right - mid, (bottom - top) / 2), drawFormat);
            g.DrawString(dateValue1, itemFont, itemBrush, new System.Drawing.RectangleF(mid, ((top + (bottom - top) / 2)), right - mid, (bottom - top) / 2), drawFormat);
            g.DrawString(manufacturerTxt, itemFont, itemBrush, new System.Drawing.RectangleF(mid, bottom, right - mid, (bottom2 - bottom) / 2), drawFormat);
            g.DrawString(dateValue11, itemFont, itemBrush, new System.Drawing.RectangleF(mid, (bottom + (bottom2 - bottom) / 2), right - mid, (bottom2 - bottom) / 2), drawFormat);
            itemBrush.Dispose();
        }

        private static System.Drawing.SizeF GetMaxTextSize(System.Drawing.Graphics g, System.Drawing.Font font, params string[] values)
        {
            System.Drawing.SizeF[] sz = new System.Drawing.SizeF[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                sz[i] = g.MeasureString(values[i], font);
            }

            System.Drawing.SizeF max = sz[0];
            for (int i = 1; i < values.Length; i++)
            {
                if (sz[i].Width > max.Width)
                    max = sz[i];
            }

            return max;
        }

        private void SetCalDataUsedStatus()
        {
            if (DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserCalibrated)
            {
                liUserCaldata.TailImage = DRADETO.Resources.ImagesManager.Radio_Checked;
            }
            else
            {
                liUserCaldata.TailImage = DRADETO.Resources.ImagesManager.Radio_UnChecked;
            }

            if (!DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserCalibrated
                && DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UsedCalibrationRowid == 0)
            {
                liFactoryCalData.TailImage = DRADETO.Resources.ImagesManager.Radio_Checked;
            }
            else
            {
                liFactoryCalData.TailImage = DRADETO.Resources.ImagesManager.Radio_UnChecked;
            }
            liUserCaldata.Refresh();
            liFactoryCalData.Refresh();
            lbCurrentData.Update();
        }

        private void GetSourceHeaders()
        {
            sourceHeaders = DRADETO.Core.ControllerCalibration.TempCalibrationDataMgr.GetCalibrationDataHeaders();
        }

        private System.Collections.Generic.List<object> PageList_GetPageData(int index, int count)
        {
            int total = sourceHeaders.Count;
            int getCount = index + count > total ? total - index : count;

            var ot=sourceHeaders.GetRange(index, getCount);
            return ot.ConvertAll<object>(x =>x);
        }

        private void PageList_OnDrawItem(System.Drawing.Graphics g, DRADETO.Windows.Forms.LBItem lbItem)
        {
            DRADETO.Core.ControllerCalibration.CalibrationHeader header = lbItem.BindingContext as DRADETO.Core.ControllerCalibration.CalibrationHeader;
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            System.Drawing.Font f = lbItem.TextFont;
            System.Drawing.Font f2 = lbItem.SecondTextFont;
            System.Drawing.Brush b = lbItem.TextBrush;
            if (DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UsedCalibrationRowid < header.Rowid)
            {
                b = new System.Drawing.SolidBrush(DRADETO.Resources.ThemesManager.Theme.LabelBoderClr);
            }
            System.Drawing.Image img = DRADETO.Resources.ImagesManager.Radio_UnChecked;
            if (!DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserCalibrated)
            {
                if (header.Rowid == DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UsedCalibrationRowid)
                {
                    img = DRADETO.Resources.ImagesManager.Radio_Checked;
                }
            }
            int wd = (rect.Width - (int)(img == null ? 0 : img.Width)) / 2;
            int wh = rect.Height / 2;
            g.DrawString(header.Name, f, b, new System.Drawing.Rectangle(rect.Left + 4, rect.Top, wd, wh), DRADETO.Windows.Forms.ucGenericPageList<Core.ControllerCalibration.CalibrationHeader, Core.ControllerCalibration.CalibrationHeader>.MiddleLeftFormat);
            g.DrawString(header.Operator, f2, b, new System.Drawing.Rectangle(rect.Left + 4, rect.Top + wh, wd, wh), DRADETO.Windows.Forms.ucGenericPageList<Core.ControllerCalibration.CalibrationHeader, Core.ControllerCalibration.CalibrationHeader>.MiddleLeftFormat);
            g.DrawString(header.Note, f2, b, new System.Drawing.Rectangle(rect.Left + wd, rect.Top, wd, wh), DRADETO.Windows.Forms.ucGenericPageList<Core.ControllerCalibration.CalibrationHeader, Core.ControllerCalibration.CalibrationHeader>.MiddleRightFormat);
            string dateTxt = header.CalibrateDate.ToShortDateString();
            g.DrawString(dateTxt, f2, b, new System.Drawing.Rectangle(rect.Left + wd, rect.Top + wh, wd, wh), DRADETO.Windows.Forms.ucGenericPageList<Core.ControllerCalibration.CalibrationHeader, Core.ControllerCalibration.CalibrationHeader>.MiddleRightFormat);
            lbItem.TailImage = img;
        }

        private static System.Drawing.Image GetTailImage(DRADETO.Windows.Forms.LBItem item)
        {
            return null;
        }

        private void PageList_OnItemClicked(DRADETO.Windows.Forms.LBItem item)
        {
            DRADETO.Core.ControllerCalibration.CalibrationHeader header = item.BindingContext as DRADETO.Core.ControllerCalibration.CalibrationHeader;
            using (CalibrationDataViewForm frm = new CalibrationDataViewForm(_role, header))
            {
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SetCalDataUsedStatus();
                }
            }
        }

        private void liFactoryCalData_Click(object sender, EventArgs e)
        {
            DRADETO.Module.Controller.ControllerCalibrationData controllerData = null;
            DRADETO.Core.ControllerCalibration.CalibrationDataInfo factoryData = DRADETO.Core.ControllerCalibration.TempCalibrationDataMgr.GetOtherCalDataInfo(DRADETO.Core.ControllerCalibration.CalibrationDataInfo.FactoryGuid);
            DRADETO.Module.Controller.ControllerCalibrationData factoryEditData = null;
            if (factoryData != null)
            {
                try
                {
                    controllerData = DRADETO.Module.Controller.ControllerCalibrationData.Parse(factoryData.IndicationData);
                }
                catch
                { }
                try
                {
                    factoryEditData = DRADETO.Module.Controller.ControllerCalibrationData.Parse(factoryData.IndicationShowData);
                }
                catch { }
            }
            DRADETO.Module.Controller.ControllerCalibrationData selfCal = null;
            DRADETO.Module.Controller.Controller.Commands.GetSelfCalibrationFinally(out selfCal, SelreFen.Application.Core.CalibrationRole.factory);
            DRADETO.Module.Controller.ControllerCalibrationData axialTempCal = null;
            DRADETO.Module.Controller.Controller.Entity.GetAxialTempCorrection(out axialTempCal, SelreFen.Application.Core.CalibrationRole.factory);
            if (controllerData == null)
            {
                float[] val = new float[2] { DRADETO.Module.Controller.Controller.Entity.InnerLRV, DRADETO.Module.Controller.Controller.Entity.InnerURV };
                controllerData = new DRADETO.Module.Controller.ControllerCalibrationData((ushort)SelreFen.Application.Core.TemperatureUnit.C.Id, val, val, SelreFen.Application.Core.DateTimeEx.Now.Date);
            }

            if (_role != SelreFen.Application.Core.CalibrationRole.service)
            {
                using (CalibrationDataViewForm frm = new CalibrationDataViewForm(_role, controllerData, factoryEditData, selfCal, axialTempCal))
                {
                    if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        SetCalDataUsedStatus();
                    }
                }
            }
            else
            {
                if (DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Msg_AskResotre"), DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
                {
                    if ((axialTempCal == null || DRADETO.Module.Controller.Controller.Entity.SetAxialTempCorrectionAbsolute(axialTempCal, _role)) &&
                        DRADETO.Module.Controller.Controller.Commands.SetSelfCalibrationAbsolute(controllerData, _role))
                    {
                        DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Msg_ResotreSuccess"), DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                        DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserCalibrated = false;
                        SetCalDataUsedStatus();
                    }
                    else
                    {
                        DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Msg_RestoreFailed"), DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            string currentPassword = DRADETO.Core.AuthorityManager.DataPassword;
            if (!string.IsNullOrEmpty(currentPassword))
            {
                if (!DRADETO.UI.Components.AuthorityManagerHelper.CheckPassword(currentPassword, new string[] { DRADETO.Core.AuthorityManager.FacturerAdminPassword }, null))
                    return;
            }
            System.Collections.Generic.List<DRADETO.Core.ControllerCalibration.CalibrationHeader> validCaldata = new System.Collections.Generic.List<Core.ControllerCalibration.CalibrationHeader>();
            for (int i = 0; i < sourceHeaders.Count; i++)
            {
                if (sourceHeaders[i].Rowid > DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UsedCalibrationRowid)
                {
                    validCaldata.Add(sourceHeaders[i]);
                }
            }
            using (CalibrationDataDeleteForm frm = new CalibrationDataDeleteForm(validCaldata))
            {
                frm.Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_CalibrationDelete");
                frm.ShowDialog();
                sourceHeaders = DRADETO.Core.ControllerCalibration.TempCalibrationDataMgr.GetCalibrationDataHeaders();
                lbCurrentData.TotalItemCount = sourceHeaders.Count;
                lbCurrentData.Update();
            }
        }

        private void liUserCaldata_Click(object sender, EventArgs e)
        {
            DRADETO.Core.ControllerCalibration.CalibrationDataInfo data = null;
            long useId = 0;
            if (DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserDataLoad(out data, out useId))
            {
                using (CalibrationDataViewForm frm = new CalibrationDataViewForm(_role, data))
                {
                    if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UsedCalibrationRowid = useId;
                        SetCalDataUsedStatus();
                    }
                }   
            }
        }

        private void btnExport_Tapped(object sender, EventArgs e)
        {
            if (DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Temp_Msg_AskBackup"), DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
            {
                BackupDir bDir = BackupDir.sdcard;
                if(System.IO.Directory.Exists("\\Hard Disk"))
                {
                    using (DRADETO.UI.Components.RadioListForm frm = new Components.RadioListForm(DRADETO.Resources.StringsManager.GetString("DRADETO_Apps_Snapshot_StoragePath"), saveDirs, false))
                    {
                        if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            bDir = (BackupDir)frm.SelectedIndex;
                        }
                        else
                            return;
                    }
                }
                string fileFormat = "{0}_{1}.{2}";
                string fileName =string.Format(fileFormat, DRADETO.Module.Controller.Controller.Entity.SN.Trim(new char[] {'\0','\r','\n' }), SelreFen.Application.Core.DateTimeEx.Now.DateTime.ToString("yyyy_MM_dd HH_mm_ss"), "tempCalibrationBack");
                string path = string.Format("{0}\\{1}", bDir == BackupDir.sdcard ? @"\Storage_Card\TempCalBackcup" : @"\Hard Disk\TempCalBackcup", fileName);
                if (DRADETO.Core.ControllerCalibration.TempCalibrationDataMgr.BackupCopy(path))
                {
                    DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Msg_SaveSuccess"), DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
                else
                {
                    DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Msg_SaveFailed"), DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
        }

        private void btnInput_Tapped(object sender, EventArgs e)
        {
            System.Collections.Generic.List<string> AllFiles = new System.Collections.Generic.List<string>();
            BackupDir bDir = BackupDir.sdcard;
            if(System.IO.Directory.Exists("\\Hard Disk"))
            {
                using (DRADETO.UI.Components.RadioListForm frm = new Components.RadioListForm(DRADETO.Resources.StringsManager.GetString("DRADETO_Apps_Snapshot_StoragePath"), saveDirs, false))
                {
                    if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        bDir = (BackupDir)frm.SelectedIndex;
                    }
                    else
                        return;
                }
            }
            if (bDir == BackupDir.sdcard)                
            {
                if (!System.IO.Directory.Exists(@"\Storage_Card\TempCalBackcup"))
                    System.IO.Directory.CreateDirectory(@"\Storage_Card\TempCalBackcup");
                string[] files = System.IO.Directory.GetFiles(@"\Storage_Card\TempCalBackcup", string.Format("*.{0}", "tempCalibrationBack"));
                AllFiles.AddRange(files);
            }
            else
            {
                if (!System.IO.Directory.Exists(@"\Hard Disk\TempCalBackcup"))
                    System.IO.Directory.CreateDirectory(@"\Hard Disk\TempCalBackcup");
                string[] files = System.IO.Directory.GetFiles(@"\Hard Disk\TempCalBackcup", string.Format("*.{0}", "tempCalibrationBack"));
                AllFiles.AddRange(files);
            }
            string[] fileNames = null;
            string[] controllerBackups = CheckControllerSNFiles(AllFiles, DRADETO.Module.Controller.Controller.Entity.SN.Trim(new char[] { '\0', '\r', '\n' }),out fileNames);
            if (controllerBackups != null && controllerBackups.Length > 0)
            {
                int i = 0;
                if (controllerBackups.Length > 1)
                {
                    using (DRADETO.UI.Components.RadioListForm frm = new Components.RadioListForm(DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"), fileNames))
                    {
                        if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            i = frm.SelectedIndex;
                        }
                        else
                            return;
                    }
                }
                using (CalibrationDataBackupViewForm frm = new CalibrationDataBackupViewForm(controllerBackups[i]))
                {
                    frm.Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Temp_History");
                    if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        GetSourceHeaders();
                        lbCurrentData.TotalItemCount = sourceHeaders.Count;
                        lbCurrentData.Update();
                        DRADETO.Core.ControllerCalibration.CalibrationDataInfo di = null;
                        long r;
                        if (DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserDataLoad(out di, out r))
                        {
                            userData = di;
                            liUserCaldata.Refresh();
                        }
                        else
                        {
                            userData = null;
                            liUserCaldata.Refresh();
                        }
                        DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                        DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserCalibrated = false;
                        SetCalDataUsedStatus();
                    }
                }
            }
            else
            {
                DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Calibration_Temp_Msg_DBNotFound"), DRADETO.Resources.StringsManager.GetString("DRADETO_Services_Calibration"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        private static string[] CheckControllerSNFiles(System.Collections.Generic.List<string> AllFiles, string sn,out string[] fileNames)
        {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            if (string.IsNullOrEmpty(sn))
            {
                foreach (string path in AllFiles)
                {
                    names.Add(System.IO.Path.GetFileNameWithoutExtension(path));
                }
                fileNames = names.ToArray();
                return AllFiles.ToArray();
            }
            System.Collections.Generic.List<string> listFileNames = new System.Collections.Generic.List<string>();
            foreach (string path in AllFiles)
            {
                if (string.IsNullOrEmpty(path))
                    continue;
                string name = System.IO.Path.GetFileName(path);
                if (name.StartsWith(sn, StringComparison.OrdinalIgnoreCase))
                {
                    names.Add(name);
                    listFileNames.Add(path);
                }
            }
            fileNames = names.ToArray();
            return listFileNames.ToArray();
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
            this.btnInput = new DRADETO.Windows.Forms.ucToolButton();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
            this.btnExport = new DRADETO.Windows.Forms.ucToolButton();
            this.liFactoryCalData = new DRADETO.Windows.Forms.ucListItem();
            this.liUserCaldata = new DRADETO.Windows.Forms.ucListItem();
            this.lblPeriodTitle = new DRADETO.Windows.Forms.ucLabel();
            this.toolBar.SuspendLayout();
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
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnInput);
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnExport);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // btnInput
            // 
            this.btnInput.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnInput.IsDownBorder = true;
            this.btnInput.Location = new System.Drawing.Point(8, 240);
            this.btnInput.Name = "btnInput";
            this.btnInput.Size = new System.Drawing.Size(80, 80);
            this.btnInput.TabIndex = 4;
            this.btnInput.TransParent = false;
            this.btnInput.Visible = false;
            this.btnInput.Tapped += new System.EventHandler(this.btnInput_Tapped);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(8, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnExport
            // 
            this.btnExport.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnExport.IsDownBorder = true;
            this.btnExport.Location = new System.Drawing.Point(8, 160);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(80, 80);
            this.btnExport.TabIndex = 3;
            this.btnExport.TransParent = false;
            this.btnExport.Visible = false;
            this.btnExport.Tapped += new System.EventHandler(this.btnExport_Tapped);
            // 
            // liFactoryCalData
            // 
            this.liFactoryCalData.HeadText = "Manufacturer calibration date";
            this.liFactoryCalData.LocalizableHeadTextKeyword = "DRADETO_Calibration_ManufactorCalData";
            this.liFactoryCalData.Location = new System.Drawing.Point(5, 60);
            this.liFactoryCalData.Name = "liFactoryCalData";
            this.liFactoryCalData.Size = new System.Drawing.Size(530, 55);
            this.liFactoryCalData.TabIndex = 1;
            this.liFactoryCalData.Text = "ucListItem1";
            this.liFactoryCalData.Tapped += new System.EventHandler(this.liFactoryCalData_Click);
            // 
            // liUserCaldata
            // 
            this.liUserCaldata.HeadText = "User calibration data";
            this.liUserCaldata.LocalizableHeadTextKeyword = "DRADETO_Calibration_UserCalData";
            this.liUserCaldata.Location = new System.Drawing.Point(5, 115);
            this.liUserCaldata.Name = "liUserCaldata";
            this.liUserCaldata.Size = new System.Drawing.Size(530, 110);
            this.liUserCaldata.TabIndex = 3;
            this.liUserCaldata.Text = "ucListItem1";
            this.liUserCaldata.Tapped += new System.EventHandler(this.liUserCaldata_Click);
            // 
            // lblPeriodTitle
            // 
            this.lblPeriodTitle.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblPeriodTitle.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblPeriodTitle.LocalizableTextKeyword = "DRADETO_Calibration_PeriodData";
            this.lblPeriodTitle.Location = new System.Drawing.Point(5, 225);
            this.lblPeriodTitle.Name = "lblPeriodTitle";
            this.lblPeriodTitle.Size = new System.Drawing.Size(530, 30);
            this.lblPeriodTitle.TabIndex = 5;
            this.lblPeriodTitle.Text = "Period calibration data";
            this.lblPeriodTitle.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // CalibrationDataSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblPeriodTitle);
            this.Controls.Add(this.liUserCaldata);
            this.Controls.Add(this.liFactoryCalData);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalibrationDataSelectForm";
            this.Text = "CalibrationDataSelectForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
