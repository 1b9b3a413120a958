/*
 * Shows a HART device's primary value next to a temperature channel's reading, and sends the
 * device's zero command when the zero button is tapped. The constructor takes the display unit
 * pvUnit from the HART channel and fills both panels' range and unit labels. OnLoad queues PV and,
 * when needed, PVUnit reads on AsyncHartWorker, but only for a PressureInternalInput channel.
 * Their callback GetProcessValueText writes each result into the label given as user data. OnLoad
 * also subscribes to the channel's value, unit and stability events, which OnClosing removes
 * before clearing the worker's queue. pvUnit is shared state: a PVUnit read replaces it, and later
 * channel values are converted into the new unit.
 */
using System ;
using System.ComponentModel ;
using System.Drawing ;
using System.Text ;
using System.Windows.Forms ;
using DRADETO.UI.Components ;
using DRADETO.Resources ;
using DRADETO.Windows.Forms ;
using SelreFen.Application.Core ;
using DRADETO.Module.Electric ;
using DRADETO.FieldBus.HART ;
using DRADETO.FieldBus.HARTDD.Parser ;
using DRADETO.FieldBus.HARTDD.Parser.Common ;
using SelreFen.OS ;
using SelreFen.OS.Async ;
using DRADETO.Module.Controller ;
using DRADETO.Core ;
using SelreFen.Conversion ;
using DRADETO.Core.Module ;

namespace DRADETO.UI.HART
{
	public partial class TemperatureZeroService : ucForm
	{
		#region Instance Variables
		private IContainer components = null ;
		private Electricity _Electricity = Electricity.Entity ;

		private TemperatureChannel	_Channel = null ;
		/// <summary>
		/// The unit both panels display in; it starts as the HART channel's PV unit and is replaced
		/// whenever a PVUnit read succeeds.
		/// </summary>
		private SelreFen.Application.Core.Unit				pvUnit = null ;
		private ElectricalHartChannel			hartChannel = null ;
		#endregion
    
		#region Constructors and Destructors
		public TemperatureZeroService(TemperatureChannel channel,ElectricalHartChannel hchannel)
		{	
			this.InitializeComponent() ;

			_Channel  = channel ;
			pvUnit = hchannel.PVUnit;
			// Only a TemperatureUnit is pushed onto the channel; for any other unit the channel
			// keeps its own unit and the else branch below converts its range.
			if(this.pvUnit is TemperatureUnit)
			{
				_Channel.TemperatureUnit = (TemperatureUnit)pvUnit;
			}
			hartChannel = hchannel;
			
			this.SuspendLayout();

			this.ucPVPanel.BackColor = this.BackColor ;
			this.ucPressurePanel.BackColor = this.BackColor ;
			this.lbRange1.Image = hchannel.Image ;
			this.lbRange1.Text = string.Format("{0}-{1}","HART",StringsManager.GetString("DRADETO_HART_PV"));
			
			this.lbRange2.Image = _Channel.Image ;
			this.lbUnit1.Text = pvUnit.Name;
			
			// If the channel already reports in pvUnit, its own range text is used. Otherwise LRV
			// and URV are converted from the channel unit into pvUnit and trimmed to the channel's
			// decimals. For example, a channel in °C with range 0 ~ 100 and a pvUnit of °F would
			// show "(32 ~ 212) °F".
			if(this._Channel.TemperatureUnit == pvUnit)
			{
				this.lbRange2.Text = _Channel.RangeText ;
				this.lbUnit2.Text = this._Channel.TemperatureUnit.Name;
			}
			else
			{
				this.lbRange2.Text	= string.Format("({0} ~ {1}) {2}",
				BaseChannel.TrimF(SelreFen.Application.Core.Unit.Convert(this._Channel.LRV, this._Channel.Unit, this.pvUnit),this._Channel.Decimals),
				BaseChannel.TrimF(SelreFen.Application.Core.Unit.Convert(this._Channel.URV, this._Channel.Unit, this.pvUnit),this._Channel.Decimals),
				this.pvUnit.Name
				);
				this.lbUnit2.Text =  this.pvUnit.Name;
			}
			
			this.ResumeLayout() ;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}

		#endregion
    
		#region Events
		protected override void OnLoad(EventArgs e)
		{
			if(_Channel is Controller)
			{
				Controller cController =  (Controller) _Channel;
				if(cController != null)
				{
					// A failed SetMeasure only sounds an error; the form still loads, queues its
					// reads and subscribes.
					if(!cController.SetMeasure())
					{
						Sound.Error() ;
					}
				}
			}

			#region PV
			Param	param	=	this.hartChannel.HART.OnlineHartDDDevice.FindParam("PV");
			// The label passed as user data is the one GetProcessValueText writes into.
			XAsyncCall	pvCall	=	new XAsyncCall(param, new XAsyncCallBack(this.GetProcessValueText), -1, this.lbValue1);
			// Nothing is queued for any other channel code, so lbValue1 and lbUnit1 then keep
			// their designer or constructor text.
			if(this.hartChannel.ChannelCode == ElectricalChannelCode.PressureInternalInput)
				AsyncHartWorker.Entity.AddA(pvCall);
			#endregion
			
			#region PVUnit
			// The unit is read from the device only when the HART channel supplied a unit with an
			// empty name.
			if(string.IsNullOrEmpty(pvUnit.Name))
			{
				Param	Unitparam	=	this.hartChannel.HART.OnlineHartDDDevice.FindParam("PVUnit");
				XAsyncCall	pvUnitCall	=	new XAsyncCall(Unitparam, new XAsyncCallBack(this.GetProcessValueText), 1, this.lbUnit1);	
				if(this.hartChannel.ChannelCode == ElectricalChannelCode.PressureInternalInput)
					AsyncHartWorker.Entity.AddA(pvUnitCall);
			}
			#endregion
			
			#region Channel
		
			this._Channel.OnPVUnitChanged += new OnPVUnitChangedEventHandler(_Channel_OnPVUnitChanged);
			this._Channel.OnPVValueChanged += new OnPVValueChangedEventHandler(_Channel_OnPVValueChanged);
			this._Channel.OnPVStabledChanged += new OnPVStabledChangedEventHandler(_Channel_OnPVStabledChanged);
			#endregion
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			#region Channel
			// Each handler and poll added in OnLoad is removed here so neither the channel nor the
			// HART worker calls into a closed form.
			this._Channel.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(_Channel_OnPVUnitChanged);
			this._Channel.OnPVValueChanged -= new OnPVValueChangedEventHandler(_Channel_OnPVValueChanged);
			this._Channel.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(_Channel_OnPVStabledChanged);
			AsyncHartWorker.Entity.ClearListA();
			#endregion
		}
			

		#region Channel
		void _Channel_OnPVUnitChanged(IChannel ch, SelreFen.Application.Core.Unit unit)
		{
			UIHelper.UIThread(this, delegate
			{
				#region
				// TemperatureUnit Channel range temp
				this.lbUnit2.Text = unit.Name;
			  	this.lbRange2.Text = ch.RangeText;
			  	#endregion
			});
		}

		void _Channel_OnPVValueChanged(IChannel ch, params double[] value)
		{
			UIHelper.UIThread(this, delegate
			{
				// value[0] is in the channel's unit and is converted into pvUnit, which a PVUnit
				// read may have changed since construction.
				this.lbValue2.Text = TextConverter
					.Format(SelreFen.Application.Core.Unit.Convert(value[0], 
					this._Channel.Unit, this.pvUnit), this._Channel.Decimals);
			});
		}

		void _Channel_OnPVStabledChanged(IChannel ch, bool bStabled)
		{
			UIHelper.UIThread(this, delegate
			{
				// Stable readings use the theme's stable colour; unstable ones use the highlight
				// colour.
				this.lbValue2.ForeColor = bStabled ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
			});
		}
		#endregion
		#region General Interface
		//读取当前值 
		//特点：异步获取，实例化一次，加到队列中去循环探寻.
		public void GetProcessValueText(XAsyncCall call,out XAsyncCallResult callResult)
		{
			ucLabel	label	=	call.UserData as ucLabel;
			// "----" remains when there is no read command, the send reports an error, the
			// parameter is not good, or a HartException is thrown. The finally block shows
			// whatever text was reached.
			string	valueText = "----";
			callResult = XAsyncCallResult.Bad ;
			
			try
			{
				Param	pvParam	=	(Param)call.Param;
				if(pvParam.ReadCommand != null)
				{
					HartError error	=	hartChannel.HART.OnlineHartDDDevice.SendCommand(pvParam.ReadCommand, null);
					#region Response Good
					if(error.IsNoError && pvParam.IsGood)
					{
						// A unit poll replaces pvUnit and shows its name on the unit label.
						if(pvParam.Name.Equals("PVUnit"))
						{
							ushort	sVUnit;
							// The device's enumerated unit code is mapped to a system unit through
							// HUnitMaps.
							sVUnit	=	(ushort)((EnumParam)pvParam).Value;
							this.pvUnit = HUnitMaps.GetSystemUnitId(sVUnit);
							valueText = this.pvUnit.Name;
							callResult = XAsyncCallResult.Good ;
						}
						else 
						{
							// The trimmed raw text is stored first. If double.Parse then throws,
							// that exception is not a HartException, so it leaves the method, but
							// the finally block still shows the raw text.
							valueText = pvParam.ToString().Trim() ;
							callResult = XAsyncCallResult.Good ;
							double	pvValue	=	double.Parse(pvParam.ToString());
							// Uses the HART channel's PvDecimal, not the temperature channel's
							// Decimals.
							valueText = TextConverter.Format(pvValue, hartChannel.PvDecimal);
						}
							
					}
					#endregion
				}
			}
			catch(HartException)
			{
				#region Response Exception
				callResult = XAsyncCallResult.Bad;
				#endregion
			}
			finally
			{
				UIHelper.UIThread(this, delegate
				{
					label.Text = valueText;
				});
			}
		}

		#endregion
		#region Drift
		private void btnZero_Click(object sender, EventArgs e)
		{
			Param	param	=	hartChannel.HART.OnlineHartDDDevice.FindParam("PressureZero");
			if(param == null)
			{
				IMessageBox.Show(StringsManager.GetString("DRADETO_HART_Param_Null"), StringsManager.GetString("DRADETO_HART"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return ;
			}

			// The write command carries its own request data. On success nothing further is shown.
			HartError error	=	hartChannel.HART.OnlineHartDDDevice.SendCommand(param.WriteCommand,param.WriteCommand.GetRequestData());

			#region Response Error
			if(!error.IsNoError)
			{
				ResponseCode responseCode = hartChannel.HART.OnlineHartDDDevice.GetResponseCode(error, param.WriteCommand);
				// The message is looked up by a key built from the response description. An empty
				// lookup falls back to the raw description. Warning-class codes get an information
				// icon and every other class gets a warning icon.
				string errorText = StringsManager.GetString("DRADETO_HART_Error_" + responseCode.Description);
				IMessageBox.Show( 
					string.IsNullOrEmpty(errorText) ? responseCode.Description : errorText,
					StringsManager.GetString("DRADETO_HART"),
					MessageBoxButtons.OK,
					(responseCode.CodeType == ResponseCodeClass.Warning) ?
					MessageBoxIcon.Information :
					MessageBoxIcon.Warning
					) ;
				return ;
			}
			#endregion
		}
		#endregion
		#endregion
	}
}
