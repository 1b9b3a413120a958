/*
 * A WinForms control that shows a reference test channel's live reading: value text and unit, a
 * color for stable or over-range state, a fan button for controller status, output power and fan
 * speed, and a stabilization time. The constructor subscribes to the channel's three events and,
 * when the controller is not an internal reference, to the shared external reference entity's
 * online status. Dispose removes those subscriptions. Each handler runs its work through
 * UIHelper.UIThread on a control, passing a second delegate that detaches the same handler from
 * TestChannel.
 */
using System.Windows.Forms;
using System.Drawing;

using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Windows.Forms;

using SelreFen.OS;
using SelreFen.Conversion;
using SelreFen.Formulae;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
	internal class ucRefChannelControl : ucChannelControl
	{
		public ucRefChannelControl(RefTestChannel refCh)
			:base(refCh)
		{
			InitializeComponent();

			refCh.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(refCh_OnPVTextChanged);
			refCh.OnPVOverRanged += new TestChannel.OnPVOverRangeHandler(refCh_OnPVOverRanged);
			refCh.OnStableChanged += new TestChannel.OnStableChangeHandler(refCh_OnStabledChanged);

            if (!refCh.Controller.IsInternalReference)
            {
                // Detaching before attaching stops a second copy of this handler from being added
                // to the shared entity.
                ExternalReferenceChannel.Entity.OnlineStatusChanged -= new OnlineStatusChangedHandler(OnPRTOnlineChanged);
                ExternalReferenceChannel.Entity.OnlineStatusChanged += new OnlineStatusChangedHandler(OnPRTOnlineChanged);
            }

			lblOptions.Image = refCh.Image;
			this.lblUnit.Text = refCh.UnitText;

            // The sensor name label is filled only for an external reference and otherwise keeps
            // its empty designer text.
            if (!refCh.Controller.IsInternalReference)
            this.lblRefSensorName.Text = ExternalReferenceChannel.Entity.Name;
		}

		#region - Designer Member -
		protected ucLabel lblUnit;
		protected ucNumericLabel lblValue;
		internal ucLabel lblOptions;
		internal ucProgressFanButton btnControlStatus;
		internal ucLabel lblRefSensorName;
		internal ucLabel lblTime;
		internal ucLabel lblSetPoint;

		private void InitializeComponent()
		{
			this.lblUnit = new ucLabel();
			this.lblValue = new ucNumericLabel();
			this.lblOptions = new ucLabel();
			this.lblSetPoint = new ucLabel();
			this.btnControlStatus = new ucProgressFanButton();
			this.lblRefSensorName = new ucLabel();
			this.lblTime = new ucLabel();
			this.SuspendLayout();
			// 
			// lblUnit
			// 
			this.lblUnit.Alignment = Alignment.MiddleLeft;
			this.lblUnit.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Bold);
			this.lblUnit.Location = new Point(335, 94);
			this.lblUnit.Name = "lblUnit";
			this.lblUnit.Size = new Size(60, 40);
			this.lblUnit.TabIndex = 2;
			this.lblUnit.Text = "Unit";
			this.lblUnit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblValue
			// 
			this.lblValue.Alignment = Alignment.MiddleRight;
			this.lblValue.Font = new Font("Arial", 46F, FontStyle.Bold);
			this.lblValue.Location = new Point(110, 95);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new Size(220, 60);
			this.lblValue.TabIndex = 7;
			this.lblValue.Text = "------";
			this.lblValue.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblOptions
			// 
			this.lblOptions.Alignment = Alignment.MiddleLeft;
			this.lblOptions.Location = new Point(2, 1);
			this.lblOptions.Name = "lblOptions";
			this.lblOptions.Size = new Size(50, 30);
			this.lblOptions.TabIndex = 11;
			this.lblOptions.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
			// 
			// lblSetPoint
			// 
			this.lblSetPoint.Alignment = Alignment.MiddleLeft;
			this.lblSetPoint.Location = new Point(53, 1);
			this.lblSetPoint.Name = "lblSetPoint";
			this.lblSetPoint.Size = new Size(150, 30);
			this.lblSetPoint.TabIndex = 10;
			this.lblSetPoint.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
			// 
			// btnControlStatus
			// 
			this.btnControlStatus.BackColor = Color.Black;
			this.btnControlStatus.FanSpeed = 0D;
			this.btnControlStatus.Location = new Point(450, 90);
			this.btnControlStatus.Name = "btnControlStatus";
			this.btnControlStatus.Progress = 0D;
			this.btnControlStatus.TabIndex = 12;
			this.btnControlStatus.Text = "ucProgressButton1";
			this.btnControlStatus.TransParent = true;
			// 
			// lblRefSensorName
			// 
			this.lblRefSensorName.Alignment = Alignment.MiddleRight;
			this.lblRefSensorName.IsEllipsis = true;
			this.lblRefSensorName.Location = new Point(355, 1);
			this.lblRefSensorName.Name = "lblRefSensorName";
			this.lblRefSensorName.Size = new Size(180, 30);
			this.lblRefSensorName.TabIndex = 13;
			this.lblRefSensorName.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
			// 
			// lblTime
			// 
			this.lblTime.Alignment = Alignment.MiddleLeft;
			this.lblTime.Location = new Point(335, 135);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new Size(90, 20);
			this.lblTime.TabIndex = 14;
			this.lblTime.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// ucRefChannelControl
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.lblUnit);
			this.Controls.Add(this.lblOptions);
			this.Controls.Add(this.lblSetPoint);
			this.Controls.Add(this.btnControlStatus);
			this.Controls.Add(this.lblRefSensorName);
			this.Controls.Add(this.lblTime);
			this.Name = "ucRefChannelControl";
			this.Size = new Size(538, 230);
			this.ResumeLayout(false);
		}
		#endregion

		#region - Interface Member -
        /// <summary>
        /// Declared with new, so this layout logic runs only when Size is set through a reference
        /// typed as ucRefChannelControl, not through Control.
        /// </summary>
        public new Size  Size
		{
			get
			{
				return base.Size;
			}

			set
			{
				// Positions are recomputed only when the size actually changes.
				if (base.Size != value)
				{
					base.Size = value;

					// Heights above 150, such as the designer's 230, keep value and unit at 95 and
					// the button at 90. Heights of 150 or less move them up to 60 and 56.
					if (base.Size.Height > 150)
					{
                        lblValue.Top = 95;
						lblUnit.Top = 95;
						btnControlStatus.Top = 90;
					}
					else
					{
						lblValue.Top = 60;
						lblUnit.Top = 60;
						btnControlStatus.Top = 56;
					}
                    
					// Bottom-aligns the time label with the value: with Top 95 and height 60 the
					// bottom is 155, so the 20-high label gets Top 135.
					lblTime.Top = lblValue.Bottom - lblTime.Height;
				}
			}
		}
		#endregion
		
		#region - Overrid Member -
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches through the base TestChannel property, the channel passed to the base
				// constructor.
				TestChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(refCh_OnPVTextChanged);
				TestChannel.OnPVOverRanged -= new TestChannel.OnPVOverRangeHandler(refCh_OnPVOverRanged);
				TestChannel.OnStableChanged -= new TestChannel.OnStableChangeHandler(refCh_OnStabledChanged);
                ExternalReferenceChannel.Entity.OnlineStatusChanged -= new OnlineStatusChangedHandler(OnPRTOnlineChanged);
			}
			base.Dispose(disposing);
		}
		#endregion
		
        #region - Event Handlers -
        /// <summary>
        /// Live-data tick for which progress and fan speed were last applied. Those two update only
        /// when the tick moves, while status, text and time update on every PV text change.
        /// </summary>
        private long tickCounter = 0;

		private void refCh_OnStabledChanged(TestChannel testCh, bool stabled)
		{
			UIHelper.UIThread(lblValue, () =>
			{
				Color clr = stabled ? ThemesManager.Theme.StabledTextClr
									 : ThemesManager.Theme.HighlightTextClr;

				this.lblValue.ForeColor = clr;
			},
			() =>
			{
				if (TestChannel != null)
					TestChannel.OnStableChanged -= new TestChannel.OnStableChangeHandler(refCh_OnStabledChanged);
			});
		}

		private void refCh_OnPVOverRanged(TestChannel testCh, bool isOverRange)
		{
			UIHelper.UIThread(lblValue, () =>
			{
				Color clr = isOverRange ? ThemesManager.Theme.AlarmTextClr
										 : ThemesManager.Theme.HighlightTextClr;

				this.lblValue.ForeColor = clr;
			},
			() =>
			{
				if (TestChannel != null)
					TestChannel.OnPVOverRanged -= new TestChannel.OnPVOverRangeHandler(refCh_OnPVOverRanged);
			});
		}

		private void refCh_OnPVTextChanged(TestChannel testCh, string pvText)
		{
			UIHelper.UIThread(lblValue, () =>
			{
				this.lblValue.Text = pvText;

				// Only reference channels update the status button and time. Other channels set
				// just the value text.
				RefTestChannel refTestCh = testCh as RefTestChannel;
				if (refTestCh != null)
				{
                    this.btnControlStatus.Status = refTestCh.Controller.StatusFurnace;

					if (refTestCh.Controller.Livedata.TickCounter != tickCounter)
					{
						this.btnControlStatus.Progress = refTestCh.Controller.OutputPowerPercent;
                        this.btnControlStatus.FanSpeed = refTestCh.Controller.FanSpeedPercent;
						tickCounter = refTestCh.Controller.Livedata.TickCounter;
					}
					
					this.lblTime.Text = refTestCh.Controller.StabledTimeText;
					// The time label turns to the stabled color once the controller reports the
					// target reached.
					this.lblTime.ForeColor = refTestCh.Controller.TargetArrived ? 
						                            ThemesManager.Theme.StabledTextClr :
						                            ThemesManager.Theme.InfoTextClr;
				}
			},
			() =>
			{
				if (TestChannel != null)
					TestChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(refCh_OnPVTextChanged);
			});
		}

        private void OnPRTOnlineChanged(ExternalReferenceChannel ch, bool isOnline)
        {
            UIHelper.UIThread(this, () =>
            {
                // Going offline warns the user and reverts the labels to the channel's own image
                // and unit, clearing the sensor name. Coming back online changes nothing here.
                if (!isOnline)
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Msg_Controller_ExtRefToIntRef"),
                                     StringsManager.GetString("DRADETO_ExSensor_Msg_Title"),
                                     System.Windows.Forms.MessageBoxButtons.OK,
                                     System.Windows.Forms.MessageBoxIcon.Warning);

                    if (TestChannel != null)
                    {
                        lblOptions.Image = TestChannel.Image;
                        this.lblUnit.Text = TestChannel.UnitText;
                        this.lblRefSensorName.Text = string.Empty;
                    }
                }
            });
        }
        #endregion
	}
}
