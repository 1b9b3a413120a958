/*
 * Lets the user pick manual or automatic calibration for one temperature calibration item (PV or
 * temperature field), then runs a chain of modal dialogs for the chosen path. The constructor
 * stores the item, role and save flag, and shows or hides the two list items and the As Found/As
 * Left buttons. The tap handlers branch on calItem. For the temperature field with the User role
 * they first check that manufactory calibration data exists, and can push factory defaults before
 * continuing. The automatic field path can resume from a cached result file, and it restores the
 * CHA/CHB channel parameters it captured before its dialogs. The static drawing helpers paint each
 * list item off-screen.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DRADETO.Core;
using ControllerCalibration = DRADETO.Core.ControllerCalibration;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
namespace DRADETO.UI.Setup.Service.ControllerCal
{
	public partial class TempCalMeansSelectForm : ucForm
	{
        /// <summary>
        /// Chosen in the constructor and read by both tap handlers; only PV and TempField lead
        /// anywhere, and any other value makes both taps do nothing.
        /// </summary>
        ControllerCalibration.DataType calItem;

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        /// <summary>
        /// Overwritten by the constructor. It selects the User or factory cache file and is passed
        /// to every child form.
        /// </summary>
        CalibrationRole _role = CalibrationRole.User; 

		/// <summary>
		/// Stays true for non-User roles. For User it holds CheckFacCalHistory's result, read once
		/// at construction, so the tap handlers see the state from when the form was built.
		/// </summary>
		bool tempCalEnable = true;
		/// <summary>
		/// When true, the As Found/As Left buttons stay hidden for PV, and the flag is forwarded to
		/// the PV correction forms.
		/// </summary>
		bool isSave = false;

        

		/// <summary>
		/// InitializeComponent must run first because every later step sets properties on the
		/// designer-created controls.
		/// </summary>
		public TempCalMeansSelectForm(ControllerCalibration.DataType calItemType,CalibrationRole role,bool _isSave)
		{
			InitializeComponent();
			this.SuspendLayout();
            this.calItem = calItemType;
			this.isSave = _isSave;
			this._role=role;
			if (_role == CalibrationRole.User) {
				this.tempCalEnable = this.CheckFacCalHistory();
			}
            // Both items share one Font instance; DrawListTail treats it as owned by the item and
            // never disposes it.
            this.liManualCal.TextFont = this.liAutoCal.TextFont = new Font("Lucida Sans Unicode", 14, FontStyle.Regular);
            this.liManualCal.TailText = StringsManager.GetString("DRADETO_Calibration_Temp_ManualCal_Description");
            this.liAutoCal.TailText = StringsManager.GetString("DRADETO_Calibration_Temp_AutoCal_Description");
            this.liManualCal.OnDrawItem = OnliMeansItemDraw;
            this.liAutoCal.OnDrawItem = OnliMeansItemDraw;
            // Runs after the tail texts and draw delegate are set, so only visibility and position
            // are changed here.
            this.InitializeCalMeans(calItem,Electricity.Enabled,_role);			
            // As Found/As Left are offered only for PV when not in save mode; the designer leaves
            // both hidden otherwise.
            if (this.calItem == DRADETO.Core.ControllerCalibration.DataType.PV &&!this.isSave)
            {
                this.btnAsFound.Visible = true;
                this.btnAsLeft.Visible = true;
            }
            this.ResumeLayout(false);
		}
        #region 方法

        /// <summary>
        /// 根据calItem来判断是显示自动还是手动的界面
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="elecEnable"></param>
        /// <param name="role"></param>
		private void InitializeCalMeans(ControllerCalibration.DataType dataType,bool elecEnable,CalibrationRole role)
		{
			// Hiding happens before the switch, so for non-User roles on TempField or PV the auto
			// item is made visible again below regardless of elecEnable.
			if (!elecEnable)
				this.liAutoCal.Visible = false;
			// 60 is the designer's Top of the manual item, so the auto item moves into the first
			// slot when the manual one is hidden.
			int tValue = 60;
			switch (dataType)
			{
				case ControllerCalibration.DataType.TempField:
				{
					if (role != CalibrationRole.User)
					{
						this.liAutoCal.Visible = true;
						this.liManualCal.Visible = false;
						this.liAutoCal.Top = tValue;
					}
				}
					break;
				case ControllerCalibration.DataType.PV:
				{
					if (role != CalibrationRole.User)
					{
						this.liAutoCal.Visible = true;
						this.liManualCal.Visible = false;
						this.liAutoCal.Top = tValue;
					}

					break;
				}
			}
		}

        /// <summary>
        /// 检查是否有湿域校准数据，并提示用户是否继续
        /// </summary>
		private bool CheckDryWellCaledData()
		{
			// The file name follows the role: User uses the user cache, every other role uses the
			// factory one.
			string _path = this._role == CalibrationRole.User ? TemperatureFieldDataSave.UserFileName : TemperatureFieldDataSave.FacFileName;
			if (Directory.Exists(TemperatureFieldDataSave.dirName) && File.Exists(_path))
			{
				// Returns true only when the user chooses to resume. Declining can delete the
				// cache on a second confirmation, and in either declined case the caller continues
				// with a fresh calibration.
				if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_AskToContinueCacheResult"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.OK)
				{
					this.RunCacheCalibration();
					return true;
				}
				if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_ConfimDeleteCacheResult"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.OK)
				{
					File.Delete(_path);
				}
			}
			return false;
		}

        /// <summary>
        /// 从历史数据读取数据，并设置合适的通道以继续线条计算
        /// </summary>
		private void RunCacheCalibration()
		{
			// If the cache cannot be loaded, the leftover file is deleted so the next run does not
			// offer to resume it again.
			TemperatureFieldDataSave tempFieldSave = TemperatureFieldDataSave.Load(this._role);
			string path = this._role == CalibrationRole.User ? TemperatureFieldDataSave.UserFileName : TemperatureFieldDataSave.FacFileName;
			if (tempFieldSave == null)
			{
				if (File.Exists(path))
					File.Delete(path);
				return;
			}
			Electricity.Entity.SaveLoadChannels(true, true, true);
            RTDChannel rtdChannel = ElectricalChannel.CHA_RTD as RTDChannel;
			// Missing sensors become empty strings, so the inconsistency form always receives
			// non-null names and serial numbers.
			string sensorName = rtdChannel.Sensor != null ? rtdChannel.Sensor.Name : string.Empty;
			string sn = rtdChannel.Sensor != null ? rtdChannel.Sensor.Sn : string.Empty;
			string extRefSensorName = ExternalReferenceChannel.Entity.TemperatureParams != null ? ExternalReferenceChannel.Entity.TemperatureParams.SensorName : string.Empty;
			string extRefSn = ExternalReferenceChannel.Entity.TemperatureParams != null && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null ? ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn : string.Empty;
			// Puts the sensor names and serials stored in the cache beside the currently attached
			// ones. Anything but OK abandons the resume, and that early return skips
			// ReloadChannels at the end.
			using (TempFieldCalSensorInconsistentForm sensorInconsistentForm = new TempFieldCalSensorInconsistentForm(tempFieldSave.TexSensorName, tempFieldSave.TexSN, tempFieldSave.TgrdSensorName, tempFieldSave.TgrdSN, extRefSensorName, extRefSn, sensorName, sn))
			{
				sensorInconsistentForm.Title = this.Title;
                if (sensorInconsistentForm.ShowDialog()!=DialogResult.OK) return;
			}

			// Loads the RTD channel with its own parameters before handing CHA to the field
			// calibration form as the external channel.
			Electricity.Entity.LoadChannels(ElectricalChannel.CHA_RTD, ElectricalChannel.CHA_RTD.ChannelParams);
            ElectricalChannel extChannel = Electricity.Entity.CHA;

            // This overload takes the loaded cache object so the calibration form can continue
            // from it instead of starting over.
            using (HorizontalTemperatureFieldCalForm autoSelfCalForm = new HorizontalTemperatureFieldCalForm(ExternalReferenceChannel.Entity, extChannel,
				this._role, 62.5F, true,tempFieldSave))
			{
				autoSelfCalForm.Title = StringsManager.GetString("DRADETO_Calibration_TempField_Phase1");
				DialogResult re = autoSelfCalForm.ShowDialog();
			}
			Electricity.Entity.ReloadChannels();
		}
        #endregion


        #region 按钮事件

        /// <summary>
        /// PV goes straight to the shared PV flow. TempField runs the setpoint check and then the
        /// field check dialog; any other item does nothing.
        /// </summary>
        private void liManualCal_Tapped(object sender, EventArgs e)
		{
            if (this.calItem == DRADETO.Core.ControllerCalibration.DataType.PV)
            {
                GotoPVCalibration(CalMeansType.Manual);
                return;
            }
            if (this.calItem == DRADETO.Core.ControllerCalibration.DataType.TempField)
            {
                {
                    // Only the User role depends on factory data. If it is missing and the user
                    // agrees, the default factory field and self-calibration data are written
                    // under the Manufactory role before continuing.
                    if (this._role == CalibrationRole.User)
                    {
                        if (tempCalEnable == false)
                        {
                            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_NoCalDataUseDefault"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                                return;
                            Controller.Commands.SetAxialTempCorrectionAbsolute(DefaultFactoryCalData.Instance.tempFieldData, CalibrationRole.Manufactory);
                            Controller.Commands.SetSelfCalibrationAbsolute(DefaultFactoryCalData.Instance.selfCalData, CalibrationRole.Manufactory);
                        }
                    }
                    using (TempCalSetpointsCheckForm form = new TempCalSetpointsCheckForm(_role, calItem))
                    {
                        var title = StringsManager.GetString("DRADETO_Calibration_TempField");
                        form.Title = title;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            var setpts = form.Setpoints;
                            using (TemperatureFieldCalCheckForm calCheck = new TemperatureFieldCalCheckForm(_role, true, setpts, true))
                            {
                                calCheck.Title = title;
                                calCheck.ShowDialog();
                            }
                        }
                    }

                }
            }
			
			
		}

		/// <summary>
		/// The automatic field flow: confirm start, offer to resume a cache, read the optimum
		/// height, then run the setpoint form, the setup form and the calibration itself.
		/// </summary>
		private void liAutoCal_Tapped(object sender, EventArgs e)
		{
            if (this.calItem == DRADETO.Core.ControllerCalibration.DataType.PV)
            {
                GotoPVCalibration(CalMeansType.Auto);
                return;
            }
            if (this.calItem == DRADETO.Core.ControllerCalibration.DataType.TempField)
            {
                if (this._role == CalibrationRole.User)
                {
                    if (tempCalEnable == false)
                    {
                        if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_NoCalDataUseDefault"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            return;
                        Controller.Commands.SetAxialTempCorrectionAbsolute(DefaultFactoryCalData.Instance.tempFieldData, CalibrationRole.Manufactory);
                        Controller.Commands.SetSelfCalibrationAbsolute(DefaultFactoryCalData.Instance.selfCalData, CalibrationRole.Manufactory);
                    }
                }
                // CHA/CHB and their parameters are captured before any dialog so the LoadChannels
                // call at the end can put them back after the calibration forms have changed them.
                ElectricalChannel extChannel = Electricity.Entity.CHA;
                ElectricalChannel moveChannel = Electricity.Entity.CHB;
                ElectricChannelParams extChannelParams = extChannel.ChannelParams;
                ElectricChannelParams moveChannelParams = moveChannel.ChannelParams;
                if (IMessageBox.Show(string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempFieldAuto_Msg_AskToStart"), StringsManager.GetString("DRADETO_Calibration_TempFieldAuto_Msg_CoverAsk")), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    return;
                // A resumed cache run replaces the new calibration, so the handler stops here and
                // skips the channel restore below.
                if (this.CheckDryWellCaledData())
                    return;
                TemperatureFieldCalibrationData tempFieldData = null;
                // The stored optimum height is used only if the read succeeds, the data is
                // non-null and Opt_height is not NaN; otherwise the controller's
                // TempFieldOptHeight is used.
                bool getSuccess = Controller.Commands.GetAxialTempCorrection(out tempFieldData, this._role);
                float axialTempCorInitValue = 62.5f;
                if (getSuccess && tempFieldData != null && !float.IsNaN(tempFieldData.Opt_height))
                {
                    axialTempCorInitValue = tempFieldData.Opt_height;
                }
                else
                {
                    axialTempCorInitValue = Controller.Entity.TempFieldOptHeight;
                }

                using (TempCalSetpointsCheckForm form = new TempCalSetpointsCheckForm(_role, DRADETO.Core.ControllerCalibration.DataType.AutomaticTempField))
                {
                    DRADETO.Core.Module.IChannel extRef = null;
                    DRADETO.Core.Module.IChannel movingChannel = null;
                    float m_optParam = float.NaN;
                    // Placeholder defaults; all of these are overwritten when the setup dialog
                    // returns OK, and GotoAutoCal only runs after that.
                    float heightOfTmAt0 = 0;
                    float heightOfTmAt60 = 60f;
                    float[] setpoints = new float[0];
                    form.Title = StringsManager.GetString("DRADETO_Calibration_TempFieldSetup");
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        setpoints = form.Setpoints;
                        // The second argument is always true here, because this code runs only
                        // inside the TempField branch.
                        using (TemperatureFieldCalSetupForm calSetup = new TemperatureFieldCalSetupForm(_role, this.calItem == DRADETO.Core.ControllerCalibration.DataType.TempField, axialTempCorInitValue, false))
                        {
                            calSetup.Title = StringsManager.GetString("DRADETO_Calibration_TempFieldSetup");
                            if (calSetup.ShowDialog() == DialogResult.OK)
                            {
                                extRef = calSetup.ExtChannel;
                                movingChannel = calSetup.MoveChannel;
                                m_optParam = calSetup.M_Opt;
                                heightOfTmAt0 = calSetup.HeightOfTmAt0;
                                heightOfTmAt60 = calSetup.HeightOfTmAt60;
                            }
                            else
                                return;
                        }
                        GotoAutoCal(true, extRef, movingChannel, m_optParam, heightOfTmAt0, heightOfTmAt60, setpoints);
                    }
                }
                // Runs when the setpoint form finishes with any result, or after a completed setup
                // and calibration.
                Electricity.Entity.LoadChannels(extChannel, extChannelParams, moveChannel, moveChannelParams);
            }
           
		}
		/// <summary>
		/// The isSave parameter hides the field of the same name; the only caller passes true.
		/// </summary>
		private void GotoAutoCal(bool isSave, DRADETO.Core.Module.IChannel extChannel, DRADETO.Core.Module.IChannel moveChannel, float M_Opt, float heightOfTmAt0, float heightOfTmAt60, float[] setpoints)
		{
			string Title = string.Format("{0}", StringsManager.GetString("DRADETO_Calibration_TempField_Phase1"));
			#region Message
			// heightOfTmAt0 is formatted into the phase-one message. Cancelling here ends the run
			// before the calibration form opens.
			using (SettingMessageForm msgForm = new SettingMessageForm(Title, string.Format(StringsManager.GetString("DRADETO_Calibration_TempField_AutoMessagePhaseOne"), heightOfTmAt0), ImagesManager.TemperatureFieldCalibration_PhaseOneMessage))
			{
				if (msgForm.ShowDialog() != DialogResult.OK)
				{
					return;
				}
			}
			#endregion
			using (HorizontalTemperatureFieldCalForm autoSelfCalForm = new HorizontalTemperatureFieldCalForm(extChannel,
				moveChannel, _role, M_Opt, heightOfTmAt0, heightOfTmAt60, isSave, setpoints))
			{
				autoSelfCalForm.Title = Title;
				DialogResult re = autoSelfCalForm.ShowDialog();
			}
		}

		/// <summary>
		/// Unlike the TempField path, PV always requires factory history, for every role, and stops
		/// with a warning when it is missing.
		/// </summary>
		private void GotoPVCalibration(CalMeansType meanType)
		{			
			if (!this.CheckFacCalHistory())
			{
				IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_ManufacTempCalNotImplemented"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			using (TempCalSetpointsCheckForm form = new TempCalSetpointsCheckForm(_role,ControllerCalibration.DataType.PV))
			{
				var title = this.Title;
				form.Title = title;
				if (form.ShowDialog() == DialogResult.OK)
				{
					var setpts = form.Setpoints;
					// Both enum members satisfy this test, so the self-calibration message is
					// shown before either PV form.
					if (meanType == CalMeansType.Auto || meanType == CalMeansType.Manual)
					{
						using (SettingMessageForm msgForm = new SettingMessageForm(title, StringsManager.GetString("DRADETO_Calibration_AutoSelfCalMsg"), ImagesManager.IntRefSelfCalMessage))
						{
							if (msgForm.ShowDialog() != DialogResult.OK)
							{
								return;
							}
						}
					}
					// Manual opens the semi-automatic form. Auto opens the correction form with
					// its auto flag set to true.
					if (meanType == CalMeansType.Manual)
					{
						using (ControllerPVSemiAutoCorrectForm semiAutoCalCheck = new ControllerPVSemiAutoCorrectForm(_role,setpts,isSave))
						{
							semiAutoCalCheck.Title = title;
							semiAutoCalCheck.ShowDialog();
						}
					}
					else
					{
						using (ControllerPVCorrectForm autoCalCheck = new ControllerPVCorrectForm(_role, setpts, meanType == CalMeansType.Auto,isSave))
						{
							autoCalCheck.Title = title;
							autoCalCheck.ShowDialog();
						}

					}
				}
			}
		}

		/// <summary>
		/// &amp;&amp; short-circuits, so if the self-calibration read fails the axial correction
		/// read is never attempted. The result is true only when both reads succeed and both
		/// records exist with CalPointCount above zero.
		/// </summary>
		private bool CheckFacCalHistory()
		{
			bool facCalHis = true;
			ControllerCalibrationData cal = null;
			facCalHis = facCalHis && Controller.Commands.GetSelfCalibrationFinally(out cal, CalibrationRole.Manufactory);
			ControllerCalibrationData txCal = null;
			facCalHis = facCalHis && Controller.Entity.GetAxialTempCorrection(out txCal, CalibrationRole.Manufactory);
			if (facCalHis)
			{
				if (cal == null || txCal == null || cal.CalPointCount <= 0 || txCal.CalPointCount <= 0)
				{
					facCalHis = false;
				}
			}
			return facCalHis;
		}
		#endregion

		#region 绘图代理

		/// <summary>
		/// Draws the whole item into an off-screen bitmap and copies it to the control in one
		/// DrawImage call. An active item is cleared with the theme's active colour instead of its
		/// BackColor.
		/// </summary>
		private static void OnliMeansItemDraw(ucListItem listItem, System.Drawing.Graphics gli)
		{
			Bitmap b = new Bitmap(listItem.Width, listItem.Height);
			Graphics gImage = Graphics.FromImage(b);
			gImage.Clear(listItem.Active ? ThemesManager.Theme.ListItemActivedBackClr : listItem.BackColor);
			//边框
			if (listItem.Border)
			{
				// Both lines are inset by (BorderWidth+1)/2; for a width of 3 that is 2 pixels,
				// which keeps the full pen inside the bitmap.
				Pen p = new Pen(listItem.BorderColor, listItem.BorderWidth);
				if (listItem.TopBorder)
					gImage.DrawLine(p, 0, (listItem.BorderWidth + 1) / 2, listItem.Width, (listItem.BorderWidth + 1) / 2);
				//最后一条线正好画在图片的最外边缘，由于绘图的时候会有缺口所以向里偏移一个边框宽度的一半
				gImage.DrawLine(p, 0, listItem.Height - (listItem.BorderWidth + 1) / 2, listItem.Width, listItem.Height - (listItem.BorderWidth + 1) / 2);
				p.Dispose();
			}

			//标题区域
			OnDrawListHead(listItem, gImage);

			//尾部区域
			DrawListTail(listItem, gImage);
			//最后的绘制到控件上
			gli.DrawImage(b, 0, 0);
			//释放资源
			gImage.Dispose();
			b.Dispose();
		}

		/// <summary>
		/// The heading fills the upper half of the item. For a height of 120 the rectangle is 60
		/// tall at top 4, and an optional second row starts at top 64.
		/// </summary>
		private static void OnDrawListHead(ucListItem listItem, Graphics g)
		{
			int left = 4;
			int top = 4;
			// The head text leaves room for the tail image (the row arrow unless set).
			int width = listItem.Width - listItem.TailImage.Width - 10;
			string headText = listItem.HeadText;
			Rectangle headRect = new Rectangle(left, top, width, listItem.Height / 2);
			if (!string.IsNullOrEmpty(headText))
			{
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Near;
				SolidBrush headBrush = new SolidBrush(listItem.ForeColor);
				g.DrawString(headText, listItem.Font, headBrush, headRect, format);
				headBrush.Dispose();
			}
			if (!string.IsNullOrEmpty(listItem.HeadSecondRowText))
			{
				top += listItem.Height / 2;
				SolidBrush secondRowBrush = new SolidBrush(listItem.ForeColor);
				g.DrawString(listItem.HeadSecondRowText, listItem.Font, secondRowBrush, left, top);
				secondRowBrush.Dispose();
			}
		}

		/// <summary>
		/// The tail image is right-aligned and vertically centred, and the tail text goes in the
		/// lower half to its left.
		/// </summary>
		private static void DrawListTail(ucListItem listItem, Graphics gImage)
		{
			bool hasTailText = !string.IsNullOrEmpty(listItem.TailText);
			Rectangle client = listItem.ClientRectangle;
			int textLeft = client.Left + 4;
			int textRight;
			if (listItem.TailImage != null)
			{
				Image tailImage = listItem.TailImage;
				// Example: width 530 and a 32-pixel image give an image x of 497; after the
				// 7-pixel gap the text ends at 490, so the text box is 486 wide starting at x 4.
				textRight = client.Width - 1 - tailImage.Width;
				Rectangle imageRect = new Rectangle(textRight, (client.Height - tailImage.Height) / 2, tailImage.Width, tailImage.Height);
				GraphicsHelper.DrawImageWithDefaultColorKey(gImage, tailImage, imageRect, new Rectangle(0, 0, tailImage.Width, tailImage.Height));
				textRight -= 7;
			}
			else
			{
				textRight = client.Width - 10;
			}
			if (!hasTailText)
				return;

			Rectangle textRect = new Rectangle(textLeft, client.Height / 2, textRight - textLeft, client.Height / 2);
			Font font = listItem.TextFont;
			bool ownsFont = false;
			// The text counts as too long once it exceeds 95% of the box width.
			Size textSize = SelreFen.OS.Native.MeasureString(gImage, listItem.TailText, textRect, false, font);
			//文字过长时缩小字体
			while (textSize.Width > textRect.Width * 0.95f)
			{
				// Shrinking steps down 1 point at a time and stops below 15 points, so at most it
				// reaches 14. With the 14-point font set in the constructor the loop exits at
				// once.
				if (font.Size < 15f)
					break;
				// Only fonts created here are disposed; the item's own TextFont is never disposed,
				// and ownsFont records that a replacement now exists.
				Font oldFont = font;
				font = new Font(oldFont.Name, oldFont.Size - 1f, FontStyle.Regular);
				if (ownsFont)
					oldFont.Dispose();
				else
					ownsFont = true;
				textSize = SelreFen.OS.Native.MeasureString(gImage, listItem.TailText, textRect, false, font);
			}

			string text = listItem.TailText;
			//仍然过长时在空格处换行
			if (textSize.Width > textRect.Width * 0.95f)
			{
				// The break point is estimated from characters per pixel. Example: 100 characters
				// measuring 600 pixels in a 486-pixel box give 100/600*486*0.95, about 77. The
				// loop then walks back to the nearest space.
				int splitIndex = Math.Min(text.Length - 1, (int)Math.Round((decimal)text.Length / (decimal)textSize.Width * (decimal)textRect.Width * 0.95m));
				for (int i = splitIndex; i > 0; i--)
				{
					if (text[i] == ' ')
					{
						splitIndex = i;
						break;
					}
				}
				// The character at splitIndex is replaced by the line break, so a space found by
				// the loop is dropped. If no space was found, a visible character is dropped
				// instead.
				text = text.Substring(0, splitIndex) + "\n" + text.Substring(splitIndex + 1, text.Length - splitIndex - 1);
			}

			SelreFen.OS.Native.DrawText(gImage, text, font, listItem.TailTextColor, textRect, 0x48000);
			if (ownsFont)
				font.Dispose();
		}

		#endregion

        /// <summary>
        /// The As Found view receives the role; the As Left view below is opened without one.
        /// </summary>
        private void btnAsFound_Tapped(object sender, EventArgs e)
        {
            using (AsFoundDataViewForm asFoundData = new AsFoundDataViewForm(_role))
            {
                asFoundData.ShowDialog();
            }
        }

        private void btnAsLeft_Tapped(object sender, EventArgs e)
        {
            using (AsLeftDataViewExportForm asLeftData = new AsLeftDataViewExportForm())
            {
                asLeftData.ShowDialog();
            }
        }
		/// <summary>
		/// Only Auto and Manual exist, and GotoPVCalibration branches on these two.
		/// </summary>
		private enum CalMeansType
		{
			Auto,
			Manual
		}

	}
}
