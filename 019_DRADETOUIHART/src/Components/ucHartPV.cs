/*
 * Shows one HART process variable of a device as a titled value and unit, refreshed through the
 * shared AsyncHartWorker. Setting HartProcessName looks the name up in the online DD parameter
 * list, sets the title and queues asynchronous calls that each carry the label they fill.
 * GetProcessValueText runs for each call, sends the parameter's read command and posts the
 * resulting text to that label on the UI thread. A Hart object, from the channel constructor,
 * HartChannel or Hart, must be present before HartProcessName is set, or the setter does nothing.
 * SwitchSize moves the controls between a narrow and a wide layout.
 */
using System;

using SelreFen.Conversion;

using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.OS;
using SelreFen.OS.Async;

namespace DRADETO.UI.HART.Components
{
    public partial class ucHartPV : ucUserControl
    {
        /// <summary>
        /// Channel that supplies _hart; when it is null or its code is HART, the HartProcessName
        /// setter queues reads on the worker.
        /// </summary>
        private ElectricalHartChannel hartChannel = null;
        private Hart _hart = null;
        /// <summary>
        /// Below zero, the text the parameter gives is kept; zero or more makes GetProcessValueText
        /// pass the parsed value and this count to TextConverter.Format.
        /// </summary>
        private int _Decimal = -1;
        private int _DataBits = 6;
        private string hartProcessName = null;

        /// <summary>
        /// Leaves hartChannel and _hart null, so HartChannel or Hart must be assigned before
        /// HartProcessName has any effect.
        /// </summary>
        public ucHartPV()
        {
            InitializeComponent();
            SuspendLayout();
            BackColor = ThemesManager.Theme.BackColor;

            this.lblTargetValue.Image = DRADETO.Resources.ImagesManager.MainScreen_SetPoint;
            btnControl.Image = ImagesManager.Start;
            ResumeLayout(false);
        }

        internal ElectricalHartChannel HartChannel
        {
            get { return hartChannel; }
            // Also replaces _hart with the channel's HART object, so the value must not be null.
            set
            {
                hartChannel = value;
                _hart = hartChannel.HART;
            }
        }

        public ucHartPV(ElectricalHartChannel channel)
        {
            InitializeComponent();
            SuspendLayout();
            BackColor = ThemesManager.Theme.BackColor;

            this.hartChannel = channel;
            _hart = hartChannel.HART;

            this.lblTargetValue.Image = DRADETO.Resources.ImagesManager.MainScreen_SetPoint;
            btnControl.Image = ImagesManager.Start;
            ResumeLayout(false);
        }

        public Hart Hart
        {
            get { return _hart; }
            set { _hart = value; }
        }

        public int Decimal
        {
            get
            {
                return _Decimal;
            }
            set
            {
                _Decimal = value;
            }
        }

        public int DataBits
        {
            get
            {
                return _DataBits;
            }
            set
            {
                _DataBits = value;
            }
        }

        Boolean ShouldSerializeHartProcess()
        {
            return hartProcessName != null; 
        }

        public string HartProcessName
        {
            get { return hartProcessName; }
            set
            {
                // A null name, or no Hart object yet, leaves the stored name, the title and the
                // queued reads unchanged.
                if (value != null && _hart != null)
                {
                    hartProcessName = value;
                    // For example, the name "PV" gives the title "HART-" followed by the localized
                    // text for key DRADETO_HART_PV.
                    btnRange.Text = string.Format(
                        "HART-{0}", StringsManager.GetString("DRADETO_HART_" + hartProcessName));

					// The background worker is used without a channel or for a channel whose code is
					// HART. For other codes, the value and unit labels are not updated here.
					if (hartChannel == null || hartChannel.ChannelCode == ElectricalChannelCode.HART)
					{
                        AsyncHartWorker.Entity.ClearListA();
					}

                    // The result is used without a null check, so the name must match a parameter
                    // in the online DD.
                    DRADETO.FieldBus.HARTDD.Parser.Common.Param process =
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param.Find(
                        _hart.OnlineHartDDDevice.ParamList, hartProcessName);

                    // The label passed as user data is where GetProcessValueText writes the text;
                    // lblUnit gets its own call below.
                    XAsyncCall callValue = new XAsyncCall(process, 
                        new XAsyncCallBack(this.GetProcessValueText), -1, lblValue);

					if (hartChannel == null || hartChannel.ChannelCode == ElectricalChannelCode.HART)
					{
						AsyncHartWorker.Entity.AddA(callValue);
					}

                    // Without a constant unit, the unit is read like the value from a companion
                    // parameter named after the process, for example PV gives PVUnit.
                    if (String.IsNullOrEmpty(process.ConstantUnit))
                    {
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param processUnit =
                            DRADETO.FieldBus.HARTDD.Parser.Common.Param.Find(
                            _hart.OnlineHartDDDevice.ParamList, hartProcessName + "Unit");

                        XAsyncCall callUnit = new XAsyncCall(processUnit,
                            new XAsyncCallBack(this.GetProcessValueText), 1, lblUnit);

						if (hartChannel == null || hartChannel.ChannelCode == ElectricalChannelCode.HART)
						{
							AsyncHartWorker.Entity.AddA(callUnit);
						}
                    }
                    else
                    {
                        lblUnit.Text = process.ConstantUnit.Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Starts from "----" and Unknown, and reports Success only when the parameter has a read
        /// command, the device answers without error and the parameter is then good. The finally
        /// block writes the text to the label on the UI thread in every case, so a failed or
        /// skipped read shows "----".
        /// </summary>
        public void GetProcessValueText(XAsyncCall call, out XAsyncCallResult callResult)
        {
			string valueText = "----";
			ucLabel label = call.UserData as ucLabel;
			callResult = XAsyncCallResult.Unknown;

			try
			{
				Param process = ( Param )call.Param;
				if ( process.ReadCommand != null )
				{
					HartError err = this._hart.OnlineHartDDDevice.SendCommand ( process.ReadCommand, null );

					if ( err.IsNoError && process.IsGood )
					{
						valueText = ( ( object )process ).ToString ().Trim ();
						callResult = XAsyncCallResult.Success;

						// The reformatting works on the parsed number, so it needs the text to
						// parse as a double under the current culture.
						if ( this._Decimal >= 0 )
						{
							// 20160429 - ( ( object )process ).ToString() 을 통해서는 표시할 자리수를 지정할 수 없기때문에 강제 변환
							valueText= SelreFen.Conversion.TextConverter.Format( double.Parse( valueText ), Decimal );
						}
					}
				}
			}
			catch ( HartException )
			{
				callResult = XAsyncCallResult.Unknown;
			}
			finally
			{
				UIHelper.UIThread ( this, delegate
				{
					{
						label.Text = valueText;
					}
				} );
			}
        }

        /// <summary>
        /// The wide layout is 540 by 155 and moves btnControl 270 pixels right, from 212 to 482,
        /// and lblValue and lblUnit 135 pixels right, from 5 and 210 to 140 and 345; the narrow
        /// branch restores the designer positions.
        /// </summary>
        public void SwitchSize(bool isPressureTrim)
        {
            this.SuspendLayout();

            if (isPressureTrim)
            {
                Size = new System.Drawing.Size(540, 155);
                btnControl.Location = new System.Drawing.Point(482, 40);

                lblValue.Location = new System.Drawing.Point(140, 95);
                lblUnit.Location = new System.Drawing.Point(345, 95);
            }
            else
            {
                Size = new System.Drawing.Size(270, 155);
                btnControl.Location = new System.Drawing.Point(212, 40);

                lblValue.Location = new System.Drawing.Point(5, 95);
                lblUnit.Location = new System.Drawing.Point(210, 95);
            }

            this.ResumeLayout();
            Refresh();
        }
    }
}
