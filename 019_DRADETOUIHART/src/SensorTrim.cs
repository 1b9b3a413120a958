/*
 * Lists the sensor trim actions that a HART channel's device offers and launches the chosen one.
 * InitializePages fills list with HartItemInfo rows, taken from the given menu's children for a
 * temperature device and otherwise from whichever known trim parameters the DD defines, and wires
 * pageList to pull rows through PageList_GetPageData and paint them in PageList_OnDrawItem. A
 * click first polls the device again and checks that the same device answers; if not, it shows a
 * message, restarts polling and stops. Otherwise the row name selects a trim dialog, or a factory
 * reset that is confirmed and then sent as the parameter's write command.
 */
using System;

using DRADETO.Core;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HARTDD.Parser;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.HART.Components;
using DRADETO.UI.HART.Service;
using DRADETO.Windows.Forms;
using SelreFen.OS;
using SelreFen.OS.Async;

using SysMessageBox = System.Windows.Forms.MessageBox;
using SysMessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using SysMessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using SysDialogResult = System.Windows.Forms.DialogResult;
using System.Collections.Generic;

namespace DRADETO.UI.HART
{
    public partial class SensorTrim : ucForm
    {
        private ElectricalHartChannel hartChannel = null;

        /// <summary>
        /// Rows in display order; built once in InitializePages and read by the list box callbacks
        /// and the click handler.
        /// </summary>
        private List<HartItemInfo> list = new List<HartItemInfo>();
        /// <summary>
        /// Created here, but sized, wired and added to the form in InitializePages.
        /// </summary>
        private ucListBox pageList = new ucListBox();
        private Boolean isInCHAGroup = true;

        /// <summary>
        /// Records the channel and whether its parameters place it in the CHA group, then titles
        /// the form and builds the list.
        /// </summary>
        public SensorTrim(HartMenu menu, ElectricalHartChannel channel)
        {
            InitializeComponent();

			hartChannel = channel;
			isInCHAGroup = (channel.ChannelParams.IsCHAGroup == Module.Electric.Enums.ChannelGroup.CHA);

            titleBar.Title = StringsManager.GetString("DRADETO_HART_Sensor_Trim");

			// InitializePages adds pageList to the form, so layout is suspended around it and runs
			// once at ResumeLayout.
			SuspendLayout();
			InitializePages(menu);
            ResumeLayout();
        }

        private void InitializePages(HartMenu menu)
        {
            // For a temperature device each child menu becomes a row, with the menu's Name as the
            // key matched on click and its Label as the resource key suffix.
            if (hartChannel.HART.OnlineHartDDDevice.IsTemperatureHart)
            {
                foreach(HartMenu me in menu.ChildMenuList)
                {
                    HartItemInfo hi = new HartItemInfo(me.Name, me.Label, false);
                    list.Add(hi);
                }
            }
            else
            {
                // Each lookup yields null when the DD has no such parameter, and only found
                // parameters become rows, in the order reset, low, high, single.
                Param _mtSensorTrimRestore = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorTrimRestore");
                Param _mtLowTrim = hartChannel.HART.OnlineHartDDDevice.FindParam("LowTrimPoint");
                Param _mtHighTrim = hartChannel.HART.OnlineHartDDDevice.FindParam("HighTrimPoint");
                Param _mtSingleTrim = hartChannel.HART.OnlineHartDDDevice.FindParam("SingleTrimPoint");

                if (_mtSensorTrimRestore != null)
                {
                    // The second argument is a label suffix; PageList_OnDrawItem shows the text
                    // stored under DRADETO_HART_Factory_Reset.
                    HartItemInfo tReset = new HartItemInfo(_mtSensorTrimRestore.Name, "Factory_Reset", false);
                    list.Add(tReset);
                }

                // Low and high trim appear only as a pair: a DD with LowTrimPoint but no
                // HighTrimPoint shows neither.
                if (_mtLowTrim != null && _mtHighTrim != null)
                {
                    HartItemInfo tLow = new HartItemInfo(_mtLowTrim.Name, "Low_Trim", false);
                    HartItemInfo tHigh = new HartItemInfo(_mtHighTrim.Name, "High_Trim", false);
                    
                    list.AddRange(new HartItemInfo[] { tLow, tHigh });
                }

                if (_mtSingleTrim != null)
                {
                    HartItemInfo tSingle = new HartItemInfo(_mtSingleTrim.Name, "Single_Trim", false);
                    list.Add(tSingle);
                }
            }

            // The list starts at x 5, y 61 and is 530 wide, ending left of the toolbar the
            // designer places at x 540; rows are 50 high.
            pageList.AutoScroll = true;
            pageList.Location = new System.Drawing.Point(5, 61);
            pageList.Size = new System.Drawing.Size(530, 419);
            pageList.ItemHeight = 50;

            pageList.ItemStyle = ListItemStyle.BitmapSelected;
            // The count is taken once here; list is not changed afterwards in this form, so the
            // two stay in step.
            pageList.TotalItemCount = list.Count;
            pageList.GetData += new ucListBox.GetDataHandler(PageList_GetPageData);
            pageList.DrawItem += new ucListBox.DrawItemHandler(PageList_OnDrawItem);
            // Assigned rather than added, so this handler replaces any earlier click handler.
            pageList.OnItemClicked = new ucListBox.OnItemClickedHanlder(PageList_OnItemClicked);
            pageList.Parent = this;
        }

        /// <summary>
        /// call.Param carries a parameter name rather than a Param. A value that is already good
        /// counts as Success without a read; otherwise the read command, if any, is sent, and
        /// Success needs no error and a good value afterwards. pageList is redrawn on the UI thread
        /// whatever the outcome.
        /// </summary>
        public void GetProcessValueTextNew(XAsyncCall call, out XAsyncCallResult callResult)
        {
            string name1 = (string)call.Param;
            callResult = XAsyncCallResult.Unknown;

            try
            {
                DRADETO.FieldBus.HARTDD.Parser.Common.Param process = hartChannel.HART.OnlineHartDDDevice.FindParam(name1);
                if (process.IsGood)
                {
                    callResult = XAsyncCallResult.Success;
                }
                else
                {
                    if (process.ReadCommand != null)
                    {
                        HartError err = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                            process.ReadCommand, null);

                        if (err.IsNoError && process.IsGood)
                        { 
                            callResult = XAsyncCallResult.Success;
                        }
                    }                    
                }
            }
            catch (HartException)
            {
                callResult = XAsyncCallResult.Unknown;
            }
            finally
            {
                UIHelper.UIThread(this, delegate
                {
                    pageList.Update();
                });
            }
        }

		private void PageList_OnItemClicked ( LBItem lbItem )
		{
			// Polls again at the stored polling address and compares identifiers, so no trim runs
			// when no device, or a different device, answers there.
			HartUniversalDevice device = hartChannel.HART.StartPolling ( hartChannel.HART.OnlineHartDDDevice.PollingAddress );
			if ( device == null || !device.IdentifierInfo.IsEqual ( hartChannel.HART.OnlineHartDDDevice.IdentifierInfo ) )
			{
				Sound.Error ();
				IMessageBox.Show ( StringsManager.GetString ( "SDC_Device_Reconnect_Message" ), StringsManager.GetString ( "SDC_Device_Reconnect_Title" ), SysMessageBoxButtons.OK, SysMessageBoxIcon.Information );
				// Channel polling and HART reading are restarted and the click goes no further.
				hartChannel.StartToPollDevice ();
				hartChannel.RestartToReadHart ();
				return;
			}
			// The clicked row's HartItemInfo is read from BindingContext, as in
			// PageList_OnDrawItem.
			HartItemInfo item = lbItem.BindingContext as HartItemInfo;
			// Temperature devices use menu names compared without case: an unsuffixed or 01 name
			// means sensor 1, and names ending in 02 need IsSecondSensorEnable, otherwise
			// MessageSensor02NotOnline warns instead.
			if ( hartChannel.HART.OnlineHartDDDevice.IsTemperatureHart )
			{
				if ( item.Name.Equals ( "SensorTrimSinglePoint", StringComparison.OrdinalIgnoreCase ) || item.Name.Equals ( "SensorTrimSinglePoint01", StringComparison.OrdinalIgnoreCase ) )
				{
					GotoSensorTrim ( TrimType.SinglePoint_Sensor01 );
				}
				else if ( item.Name.Equals ( "SensorTrimSinglePoint02", StringComparison.OrdinalIgnoreCase ) )
				{
					if ( hartChannel.HART.OnlineHartDDDevice.IsSecondSensorEnable )
					{
						GotoSensorTrim ( TrimType.SinglePoint_Sensor02 );
					}
					else
					{
						MessageSensor02NotOnline ();
					}
				}
				else if ( item.Name.Equals ( "SensorUpperTrimPoint", StringComparison.OrdinalIgnoreCase ) || item.Name.Equals ( "SensorUpperTrimPoint01", StringComparison.OrdinalIgnoreCase ) )
				{
					GotoSensorTrim ( TrimType.High_Trim );
				}
				else if ( item.Name.Equals ( "SensorLowerTrimPoint", StringComparison.OrdinalIgnoreCase ) || item.Name.Equals ( "SensorLowerTrimPoint01", StringComparison.OrdinalIgnoreCase ) )
				{
					GotoSensorTrim ( TrimType.Low_Trim );
				}
				else if ( item.Name.Equals ( "SensorUpperTrimPoint02", StringComparison.OrdinalIgnoreCase ) )
				{
					if ( hartChannel.HART.OnlineHartDDDevice.IsSecondSensorEnable )
					{
						GotoSensorTrim ( TrimType.High_Sensor02Trim );
					}
					else
					{
						MessageSensor02NotOnline ();
					}
				}
				else if ( item.Name.Equals ( "SensorLowerTrimPoint02", StringComparison.OrdinalIgnoreCase ) )
				{
					if ( hartChannel.HART.OnlineHartDDDevice.IsSecondSensorEnable )
					{
						GotoSensorTrim ( TrimType.Low_Sensor02Trim );
					}
					else
					{
						MessageSensor02NotOnline ();
					}
				}
				else
				{
					// Each restore name goes to its own reset handler; a name that matches nothing
					// here does nothing.
					if ( item.Name.Equals ( "SensorTrimRestore", StringComparison.OrdinalIgnoreCase ) )
					{
						lstTrimReset_Click ( this, new EventArgs () );
					}
					else if ( item.Name.Equals ( "SensorTrimRestore01", StringComparison.OrdinalIgnoreCase ) )
					{
						lstTrimReset01_Click ( this, new EventArgs () );
					}
					else if ( item.Name.Equals ( "SensorTrimRestore02", StringComparison.OrdinalIgnoreCase ) )
					{
						lstTrimReset02_Click ( this, new EventArgs () );
					}
				}
			}
			else
			{
				if ( item.Name.Equals ( "SensorTrimRestore", StringComparison.OrdinalIgnoreCase ) )
				{
					lstTrimReset_Click ( this, new EventArgs () );
				}
				else if ( item.Name.Equals ( "LowTrimPoint", StringComparison.OrdinalIgnoreCase ) )
				{
					lstLowTrim_Click ( this, new EventArgs () );
				}
				else if ( item.Name.Equals ( "HighTrimPoint", StringComparison.OrdinalIgnoreCase ) )
				{
					lstHighTrim_Click ( this, new EventArgs () );
				}
				else if ( item.Name.Equals ( "SingleTrimPoint", StringComparison.OrdinalIgnoreCase ) )
				{
					// The item's label is passed as sender, which lstSingleTrim_Click does not
					// read.
					lstSingleTrim_Click ( item.Label, new EventArgs () );
				}
			}
		}

        /// <summary>
        /// Temperature devices get SensorTrimProceed and others SensorTrimService; either is shown
        /// modally and disposed when it closes.
        /// </summary>
        private void GotoSensorTrim(TrimType type)
        {
            if (hartChannel.HART.OnlineHartDDDevice.IsTemperatureHart)
            {
                using (SensorTrimProceed proceed = new SensorTrimProceed(type, hartChannel))
                {
                    proceed.ShowDialog();
                }
            }
            else
            {
                using (SensorTrimService proceed = new SensorTrimService(type, hartChannel))
                {
                    proceed.ShowDialog();
                }
            }
        }

        private void MessageSensor02NotOnline()
        {
            // Uses the form's localized title as the caption.
            IMessageBox.Show(StringsManager.GetString("DRADETO_HART_Msg_Sensor02NotOnline"),
                titleBar.Title, SysMessageBoxButtons.OK, SysMessageBoxIcon.Warning);
        }

        /// <summary>
        /// Clamps the last page to the rows left: with 4 rows, index 2 and count 5, getCnt is 4 - 2
        /// = 2 and rows 2 and 3 are returned, cast to object for the list box.
        /// </summary>
        private List<object> PageList_GetPageData(int index, int count)
        {
            int maxCnt = list.Count;
            int getCnt = index + count > maxCnt ? maxCnt - index : count;

            List<HartItemInfo> pageDataList = list.GetRange(index, getCnt);

            return pageDataList.ConvertAll<object>(x => x);
        }

        /// <summary>
        /// Draws the detail arrow at the row's right edge with a 2-pixel margin, centred
        /// vertically, then the localized label across the whole row, aligned middle-left.
        /// </summary>
        private void PageList_OnDrawItem(System.Drawing.Graphics g, LBItem lbItem)
        {
            HartItemInfo item = lbItem.BindingContext as HartItemInfo;
            System.Drawing.Rectangle rect = lbItem.Rect;
            System.Drawing.Font font = lbItem.TextFont;
            System.Drawing.Brush brush = lbItem.TextBrush;

            System.Drawing.Image detialIcon = DRADETO.Resources.ImagesManager.DetailArrow;

            int detialIconWidth = 0;
            int detialIconHeight = 0;

            if (detialIcon != null)
            {
                detialIconWidth = detialIcon.Width;
                detialIconHeight = detialIcon.Height;

                // For example, a row 530 wide at left 0 and top 100, 50 high, with a 20 by 20 icon
                // puts the icon at x 530 - 22 = 508 and y 100 + 15 = 115.
                GraphicsHelper.DrawImageWithDefaultColorKey(g, detialIcon,
                    new System.Drawing.Rectangle(
                         rect.Left + rect.Width - (2 + detialIcon.Width),
                         rect.Top + (rect.Height - detialIcon.Height) / 2,
                         detialIcon.Width, detialIcon.Height), Alignment.MiddleLeft);
            }
            
            // For example, the label "Low_Trim" is looked up under DRADETO_HART_Low_Trim.
            string msgKey = string.Format("DRADETO_HART_{0}", item.Label.Trim());
            string msg = StringsManager.GetString(msgKey);

            g.DrawString(msg, font, brush,
                new System.Drawing.Rectangle(rect.Left, rect.Top, rect.Width, rect.Height),
                ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
        }

		/// <summary>
		/// Each trim handler opens SensorTrimService modally with its own TrimType and disposes it
		/// when the dialog closes.
		/// </summary>
		private void lstLowTrim_Click(object sender, EventArgs e)
		{
            using (SensorTrimService trimService = new SensorTrimService(TrimType.Low_Trim, hartChannel))
            {
                trimService.ShowDialog();
            }
		}

		private void lstHighTrim_Click(object sender, EventArgs e)
		{
            using (SensorTrimService trimService = new SensorTrimService(TrimType.High_Trim, hartChannel))
            {
                trimService.ShowDialog();
            }
		}

        private void lstSingleTrim_Click(object sender, EventArgs e)
        {
            using (SensorTrimService trimService = new SensorTrimService(TrimType.Single_Trim, hartChannel))
            {
                trimService.ShowDialog();
            }
        }

		/// <summary>
		/// The reset is sent only when the DD defines the parameter with a write command and the
		/// user confirms with OK. Cancelling sends nothing. On failure, the text under
		/// DRADETO_HART_Error_ plus the response description is shown, or the raw description if
		/// that lookup is empty.
		/// </summary>
		private void lstTrimReset_Click(object sender, EventArgs e)
		{
			Param p = hartChannel.HART.OnlineHartDDDevice.FindParam ( "SensorTrimRestore" );

			if ( p != null && p.WriteCommand != null )
			{
				using (SensorTrimReset f = new SensorTrimReset () )
				{
					if ( f.ShowDialog () == SysDialogResult.OK )
					{
						// The request bytes come from the write command's own GetRequestData.
						HartError err = hartChannel.HART.OnlineHartDDDevice.SendCommand ( p.WriteCommand, p.WriteCommand.GetRequestData () );

						if ( !err.IsNoError )
						{
							// The response code is resolved from the error in the context of this
							// write command.
							ResponseCode rc = hartChannel.HART.OnlineHartDDDevice.GetResponseCode ( err, p.WriteCommand );
							string desc = StringsManager.GetString ( "DRADETO_HART_Error_" + rc.Description );
							IMessageBox.Show ( string.IsNullOrEmpty ( desc ) ? rc.Description : desc, StringsManager.GetString ( "DRADETO_HART" ), SysMessageBoxButtons.OK, rc.CodeType == ResponseCodeClass.Error ? SysMessageBoxIcon.Information : SysMessageBoxIcon.Warning );
						}
					}
				}
			}
		}

		/// <summary>
		/// Same flow as lstTrimReset_Click, for the SensorTrimRestore01 parameter; reached only
		/// from temperature device rows.
		/// </summary>
		private void lstTrimReset01_Click(object sender, EventArgs e)
		{
			Param p = hartChannel.HART.OnlineHartDDDevice.FindParam ( "SensorTrimRestore01" );

			if ( p != null && p.WriteCommand != null )
			{
				using (SensorTrimReset f = new SensorTrimReset () )
				{
					if ( f.ShowDialog () == SysDialogResult.OK )
					{
						HartError err = hartChannel.HART.OnlineHartDDDevice.SendCommand ( p.WriteCommand, p.WriteCommand.GetRequestData () );

						if ( !err.IsNoError )
						{
							ResponseCode rc = hartChannel.HART.OnlineHartDDDevice.GetResponseCode ( err, p.WriteCommand );
							string desc = StringsManager.GetString ( "DRADETO_HART_Error_" + rc.Description );
							IMessageBox.Show ( string.IsNullOrEmpty ( desc ) ? rc.Description : desc, StringsManager.GetString ( "DRADETO_HART" ), SysMessageBoxButtons.OK, rc.CodeType == ResponseCodeClass.Error ? SysMessageBoxIcon.Information : SysMessageBoxIcon.Warning );
						}
					}
				}
			}
		}

		/// <summary>
		/// Same flow as lstTrimReset_Click, for the SensorTrimRestore02 parameter; reached only
		/// from temperature device rows.
		/// </summary>
		private void lstTrimReset02_Click(object sender, EventArgs e)
		{
			Param p = hartChannel.HART.OnlineHartDDDevice.FindParam ( "SensorTrimRestore02" );

			if ( p != null && p.WriteCommand != null )
			{
				using (SensorTrimReset f = new SensorTrimReset () )
				{
					if ( f.ShowDialog () == SysDialogResult.OK )
					{
						HartError err = hartChannel.HART.OnlineHartDDDevice.SendCommand ( p.WriteCommand, p.WriteCommand.GetRequestData () );

						if ( !err.IsNoError )
						{
							ResponseCode rc = hartChannel.HART.OnlineHartDDDevice.GetResponseCode ( err, p.WriteCommand );
							string desc = StringsManager.GetString ( "DRADETO_HART_Error_" + rc.Description );
							IMessageBox.Show ( string.IsNullOrEmpty ( desc ) ? rc.Description : desc, StringsManager.GetString ( "DRADETO_HART" ), SysMessageBoxButtons.OK, rc.CodeType == ResponseCodeClass.Error ? SysMessageBoxIcon.Information : SysMessageBoxIcon.Warning );
						}
					}
				}
			}
		}
    }
}
