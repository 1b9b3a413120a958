/*
 * Shows live readings for two electrical channels, CHA and CHB, and a reference value, all taken
 * from the shared Electricity and Controller singletons. When the control gets a parent it
 * subscribes to their events. Each handler moves its work onto the UI thread through UIHelper and
 * updates the labels. A view object, chosen by a flag-combined view mode, draws into an off-screen
 * bitmap in OnPaint and is re-laid out on every ResumeLayout; each mode change sends the parent a
 * window message carrying the view's sub-window count. Tapping a unit label turns a ScaleProfile
 * transfer function on or off for that channel, and Dispose removes every subscription.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Windows.Forms;
using DRADETO.Module.Electric;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using SelreFen.OS;
using SelreFen.Conversion;
using SelreFen.Application.Core;

namespace DRADETO.UI.Base.Application.StepTest
{
	/// <summary>
	/// Derives from ucUserControl, whose Border, BorderColor and BorderWidth decide the single line
	/// that OnPaint draws.
	/// </summary>
	public class ucElectricityDisplay : ucUserControl
	{
	    #region Fields

		#region windows controls
		/// <summary>
		/// Channel A main reading: the raw PVText while unscaled, the rounded transfer-function
		/// value while scaled, and red while overrange.
		/// </summary>
		internal ucNumericLabel lblCH1PV;
	    /// <summary>
	    /// Channel A header; the params handler compares it with CHA.Name, and RefreshHartAInfo
	    /// writes the Hart device type into it.
	    /// </summary>
	    internal ucLabel lblCH1Options;
		/// <summary>
		/// Tapping this label switches channel A scaling on or off; it shows the scale unit while
		/// scaled and CHA.UnitName otherwise.
		/// </summary>
		internal ucLabel lblCH1Unit;
		internal ucNumericLabel lblCH2PV;
		internal ucLabel lblCH2Options;
		internal ucLabel lblCH2Unit;
		/// <summary>
		/// Shows the channel SV text normally; while scaled it is forced visible and shows the raw
		/// PV with its unit instead.
		/// </summary>
		internal ucLabel lblCH1SV;
		internal ucLabel lblCH2SV;
		/// <summary>
		/// Filled from TCChannel.CJCInfoText when the channel reports CJCVisible.
		/// </summary>
		internal ucLabel lblCH1CJC;
		internal ucLabel lblCH2CJC;
		internal ucLabel lblCH1;
		internal ucLabel lblCH2;
        /// <summary>
        /// Holds the stabled image or null; set only by CH1_OnPVStabledChanged.
        /// </summary>
        internal ucLabel lblCH1Stabled;
        internal ucLabel lblCH2Stabled;
        /// <summary>
        /// Reference header image, picked once in the constructor from
        /// controller.IsInternalReference.
        /// </summary>
        internal ucLabel lblRef;
        /// <summary>
        /// Reference reading, written by controller_OnPVValueChanged and recoloured by
        /// controller_OnTargetArrivalChanged.
        /// </summary>
        internal ucNumericLabel lblRefPV;
        internal ucLabel lblRefUnit;
		#endregion

	    private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Singleton source of channel readings; this control adds handlers to its events and must
		/// remove them in Dispose.
		/// </summary>
		Electricity electricity = Electricity.Entity;
		Controller controller = DRADETO.Module.Controller.Controller.Entity;

        /// <summary>
        /// Backing delegate for OnCH1ScaleChangedEvent; SetCHAScale invokes it with the new scaled
        /// flag after every change.
        /// </summary>
        private CH1ScaleChangedHandler mCH1ScaleChanged = null;
        private CH2ScaleChangedHandler mCH2ScaleChanged = null;
		/// <summary>
		/// Stays false until the ViewMode setter first runs, so the first assignment rebuilds the
		/// view even when the value equals the current mode.
		/// </summary>
		private bool isViewModeInitialize = false;

        /// <summary>
        /// Flags combining SingleA, SingleB and SingleRef; starts as None until electricity
        /// initialisation reports in.
        /// </summary>
        private ElectricityDisplayViewMode viewMode = ElectricityDisplayViewMode.None;
        /// <summary>
        /// Lock object for the double-checked lazy creation in the View getter.
        /// </summary>
        private object syncObject = new object();
		private ElectricityDisplayView view = null;
	
		/// <summary>
		/// Selects whether OnPaint draws its border line along the top edge or the bottom edge.
		/// </summary>
		private bool isSimpleMode = false;

		/// <summary>
		/// Read on every measurement event to choose between scaled and raw formatting for channel
		/// A.
		/// </summary>
		private bool isCHAScaled = false;
		private bool isCHBScaled = false;

		/// <summary>
		/// Channel A profile; every path here assigns it before calling SetCHAScale(true, ...), and
		/// the measurement handler dereferences it while isCHAScaled is true.
		/// </summary>
		private ScaleProfile chaScaleConfig = null;
		private ScaleProfile chbScaleConfig = null;
		#endregion

		#region Constructors
        /// <summary>
        /// The view is built for the initial mode None before any parent exists; the mode is
        /// replaced once initialisation results arrive.
        /// </summary>
        public ucElectricityDisplay()
        {
            this.InitializeComponent();

			// Assigning View directly leaves isViewModeInitialize false, so the first ViewMode
			// assignment still rebuilds the view and notifies the parent.
			this.View = ElectricityDisplayViewManager.GetView(this.ViewMode, this);
 
            this.SuspendLayout();
            this.lblCH1.Image = ImagesManager.Ch_CH1_Item;
            this.lblCH2.Image = ImagesManager.Ch_CH2_Item;
            // When IsInternalReference is true the Ch_Ext_Item image is used; no other code in
            // this class sets lblRef.Image.
            this.lblRef.Image = controller.IsInternalReference ? ImagesManager.Ch_Ext_Item : ImagesManager.Ch_Int_Item;

            // Goes through the ResumeLayout override, so View.RelayOut runs even though no layout
            // pass is requested.
            this.ResumeLayout(false);
        }
		#endregion

		#region Designer
		/// <summary>
		/// Handlers are removed first, because the singletons' event delegates hold this instance
		/// and would otherwise keep calling into disposed labels.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			this.RegisterEvents(false);
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: channel A in a column from x 5, channel B from x 185 and the reference
		/// from x 365, within a 540 by 150 control. Only the two unit labels wire Tapped handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblCH1PV = new ucNumericLabel();
			this.lblCH1Options = new ucLabel();
			this.lblCH1Unit = new ucLabel();
			this.lblCH2PV = new ucNumericLabel();
			this.lblCH2Options = new ucLabel();
			this.lblCH2Unit = new ucLabel();
			this.lblCH1SV = new ucLabel();
			this.lblCH2SV = new ucLabel();
			this.lblCH1CJC = new ucLabel();
			this.lblCH2CJC = new ucLabel();
			this.lblCH1 = new ucLabel();
			this.lblCH2 = new ucLabel();
			this.lblCH1Stabled = new ucLabel();
			this.lblCH2Stabled = new ucLabel();
			this.lblRef = new ucLabel();
			this.lblRefPV = new ucNumericLabel();
			this.lblRefUnit = new ucLabel();
			this.SuspendLayout();
			// 
			// lblCH1PV
			// 
			this.lblCH1PV.Alignment = Alignment.MiddleRight;
			this.lblCH1PV.AutoAdjustmentFont = true;
			this.lblCH1PV.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH1PV.IsForwardingClickToParent = true;
			this.lblCH1PV.Location = new Point(15, 70);
			this.lblCH1PV.Name = "lblCH1PV";
			this.lblCH1PV.Size = new Size(120, 38);
			this.lblCH1PV.TabIndex = 1;
			this.lblCH1PV.Text = "0.0000";
			this.lblCH1PV.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblCH1Options
			// 
			this.lblCH1Options.Alignment = Alignment.MiddleLeft;
			this.lblCH1Options.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH1Options.IsForwardingClickToParent = true;
			this.lblCH1Options.Location = new Point(50, 1);
			this.lblCH1Options.Name = "lblCH1Options";
			this.lblCH1Options.Size = new Size(120, 30);
			this.lblCH1Options.TabIndex = 2;
			this.lblCH1Options.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
			// 
			// lblCH1Unit
			// 
			this.lblCH1Unit.Alignment = Alignment.TopLeft;
			this.lblCH1Unit.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH1Unit.Location = new Point(135, 70);
			this.lblCH1Unit.Name = "lblCH1Unit";
			this.lblCH1Unit.Size = new Size(40, 30);
			this.lblCH1Unit.TabIndex = 2;
			this.lblCH1Unit.Text = "°C";
			this.lblCH1Unit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			this.lblCH1Unit.Tapped += new EventHandler(this.lblCH1Unit_Tapped);
			// 
			// lblCH2PV
			// 
			this.lblCH2PV.Alignment = Alignment.MiddleRight;
			this.lblCH2PV.AutoAdjustmentFont = true;
			this.lblCH2PV.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH2PV.IsForwardingClickToParent = true;
			this.lblCH2PV.Location = new Point(195, 70);
			this.lblCH2PV.Name = "lblCH2PV";
			this.lblCH2PV.Size = new Size(120, 38);
			this.lblCH2PV.TabIndex = 1;
			this.lblCH2PV.Text = "0.0000";
			this.lblCH2PV.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblCH2Options
			// 
			this.lblCH2Options.Alignment = Alignment.MiddleLeft;
			this.lblCH2Options.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH2Options.IsForwardingClickToParent = true;
			this.lblCH2Options.Location = new Point(230, 1);
			this.lblCH2Options.Name = "lblCH2Options";
			this.lblCH2Options.Size = new Size(120, 30);
			this.lblCH2Options.TabIndex = 2;
			this.lblCH2Options.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
			// 
			// lblCH2Unit
			// 
			this.lblCH2Unit.Alignment = Alignment.TopLeft;
			this.lblCH2Unit.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH2Unit.Location = new Point(315, 70);
			this.lblCH2Unit.Name = "lblCH2Unit";
			this.lblCH2Unit.Size = new Size(40, 30);
			this.lblCH2Unit.TabIndex = 2;
			this.lblCH2Unit.Text = "°C";
			this.lblCH2Unit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			this.lblCH2Unit.Tapped += new EventHandler(this.lblCH2Unit_Tapped);
			// 
			// lblCH1SV
			// 
			this.lblCH1SV.Alignment = Alignment.MiddleLeft;
			this.lblCH1SV.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH1SV.IsForwardingClickToParent = true;
			this.lblCH1SV.Location = new Point(5, 115);
			this.lblCH1SV.Name = "lblCH1SV";
			this.lblCH1SV.Size = new Size(120, 30);
			this.lblCH1SV.TabIndex = 2;
			this.lblCH1SV.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblCH2SV
			// 
			this.lblCH2SV.Alignment = Alignment.MiddleLeft;
			this.lblCH2SV.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH2SV.IsForwardingClickToParent = true;
			this.lblCH2SV.Location = new Point(185, 115);
			this.lblCH2SV.Name = "lblCH2SV";
			this.lblCH2SV.Size = new Size(120, 30);
			this.lblCH2SV.TabIndex = 2;
			this.lblCH2SV.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblCH1CJC
			// 
			this.lblCH1CJC.Alignment = Alignment.MiddleLeft;
			this.lblCH1CJC.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH1CJC.IsForwardingClickToParent = true;
			this.lblCH1CJC.Location = new Point(5, 35);
			this.lblCH1CJC.Name = "lblCH1CJC";
			this.lblCH1CJC.Size = new Size(140, 30);
			this.lblCH1CJC.TabIndex = 2;
			this.lblCH1CJC.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblCH2CJC
			// 
			this.lblCH2CJC.Alignment = Alignment.MiddleLeft;
			this.lblCH2CJC.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH2CJC.IsForwardingClickToParent = true;
			this.lblCH2CJC.Location = new Point(185, 35);
			this.lblCH2CJC.Name = "lblCH2CJC";
			this.lblCH2CJC.Size = new Size(140, 30);
			this.lblCH2CJC.TabIndex = 2;
			this.lblCH2CJC.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblCH1
			// 
			this.lblCH1.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH1.Location = new Point(5, 1);
			this.lblCH1.Name = "lblCH1";
			this.lblCH1.Size = new Size(40, 30);
			this.lblCH1.TabIndex = 6;
			this.lblCH1.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblCH2
			// 
			this.lblCH2.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH2.Location = new Point(185, 1);
			this.lblCH2.Name = "lblCH2";
			this.lblCH2.Size = new Size(40, 30);
			this.lblCH2.TabIndex = 6;
			this.lblCH2.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblCH1Stabled
			// 
			this.lblCH1Stabled.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH1Stabled.Location = new Point(150, 100);
			this.lblCH1Stabled.Name = "lblCH1Stabled";
			this.lblCH1Stabled.Size = new Size(24, 20);
			this.lblCH1Stabled.TabIndex = 12;
			this.lblCH1Stabled.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblCH2Stabled
			// 
			this.lblCH2Stabled.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblCH2Stabled.Location = new Point(330, 100);
			this.lblCH2Stabled.Name = "lblCH2Stabled";
			this.lblCH2Stabled.Size = new Size(24, 20);
			this.lblCH2Stabled.TabIndex = 12;
			this.lblCH2Stabled.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblRef
			// 
			this.lblRef.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblRef.Location = new Point(365, 1);
			this.lblRef.Name = "lblRef";
			this.lblRef.Size = new Size(40, 30);
			this.lblRef.TabIndex = 13;
			this.lblRef.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblRefPV
			// 
			this.lblRefPV.Alignment = Alignment.MiddleRight;
			this.lblRefPV.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblRefPV.IsForwardingClickToParent = true;
			this.lblRefPV.Location = new Point(375, 70);
			this.lblRefPV.Name = "lblRefPV";
			this.lblRefPV.Size = new Size(120, 38);
			this.lblRefPV.TabIndex = 14;
			this.lblRefPV.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// lblRefUnit
			// 
			this.lblRefUnit.Alignment = Alignment.TopLeft;
			this.lblRefUnit.Font = new Font("Arial", 10F, FontStyle.Regular);
			this.lblRefUnit.Location = new Point(495, 70);
			this.lblRefUnit.Name = "lblRefUnit";
			this.lblRefUnit.Size = new Size(40, 30);
			this.lblRefUnit.TabIndex = 15;
			this.lblRefUnit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			// 
			// ucElectricityDisplay
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.lblRefUnit);
			this.Controls.Add(this.lblRefPV);
			this.Controls.Add(this.lblRef);
			this.Controls.Add(this.lblCH2);
			this.Controls.Add(this.lblCH1);
			this.Controls.Add(this.lblCH2Unit);
			this.Controls.Add(this.lblCH2Options);
			this.Controls.Add(this.lblCH1Unit);
			this.Controls.Add(this.lblCH2PV);
			this.Controls.Add(this.lblCH2CJC);
			this.Controls.Add(this.lblCH2SV);
			this.Controls.Add(this.lblCH1CJC);
			this.Controls.Add(this.lblCH1SV);
			this.Controls.Add(this.lblCH1Options);
			this.Controls.Add(this.lblCH1PV);
			this.Controls.Add(this.lblCH2Stabled);
			this.Controls.Add(this.lblCH1Stabled);
			this.Name = "ucElectricityDisplay";
			this.Size = new Size(540, 150);
			this.ResumeLayout(false);
		}
		#endregion

		#region Image

		#endregion

		#region Overrides
		#region Events
		protected override void OnPaint(PaintEventArgs e)
		{
			// The frame is composed in a bitmap the size of the control and copied to the screen
			// in one DrawImage call; both the bitmap and its Graphics are created and disposed on
			// every paint.
			Bitmap doubleBuffer = new Bitmap(this.Width, this.Height);
			Graphics g = Graphics.FromImage(doubleBuffer);
			// background
			g.Clear(this.BackColor);

			if (this.Border)
			{
				Pen borderPen = new Pen(this.BorderColor, this.BorderWidth);

				// Simple mode puts the line on the top row; otherwise it goes on row Height - 1,
				// which is the last row inside the bitmap.
				if (IsSimpleMode)
				{
					g.DrawLine(borderPen, 0, 0, this.Width, 0);
				}
				else
				{
					g.DrawLine(borderPen, 0, this.Height - 1, this.Width, this.Height - 1);
				}
				borderPen.Dispose();
			}

            /* View Draw */
			if (this.View != null)
				this.View.OnDraw(g);

			e.Graphics.DrawImage(doubleBuffer, 0, 0);

			g.Dispose();
			doubleBuffer.Dispose();
		}

		/// <summary>
		/// Gaining a parent subscribes to events and sends USR_WND_NOTIFY with this handle as
		/// wParam and SubWndCount as lParam. Losing the parent does not unsubscribe; Dispose does.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			if (this.Parent != null)
			{
				this.RegisterEvents(true);
				Native.SendMessage(this.Parent.Handle, WM.USR_WND_NOTIFY, this.Handle, new IntPtr(this.SubWndCount));
			}
			base.OnParentChanged(e);
		}

		/// <summary>
		/// Does nothing at design time. In each subscription the -= before += keeps exactly one
		/// handler when OnParentChanged runs several times; for example, two re-parentings still
		/// leave a single delegate per event.
		/// </summary>
		private void RegisterEvents(bool bRegister)
		{
			if (!Utility.IsDesignTime)
			{
				if (bRegister)
				{
					this.electricity.OnChannelParamsChanged -= this.electricity_OnChannelParamsChanged;
					this.electricity.OnChannelParamsChanged += this.electricity_OnChannelParamsChanged;
                    this.electricity.OnMeasuringValueChanged -= this.electricity_OnMeasuringValueChanged;
                    this.electricity.OnMeasuringValueChanged += this.electricity_OnMeasuringValueChanged;
                    this.electricity.OnMeasureValueOverranged -= this.electricity_OnMeasureValueOverranged;
                    this.electricity.OnMeasureValueOverranged += this.electricity_OnMeasureValueOverranged;

					this.RegisterChannelEvents(true);

					// If initialisation already completed before this subscription, its result is
					// replayed so the view mode still gets set.
					if (Electricity.IsElectricityInitializedFinish) this.OnElectricityInitialized(Electricity.IsElectricityInitializedOk);
				}
				else
				{
					this.electricity.OnChannelParamsChanged -= this.electricity_OnChannelParamsChanged;
                    this.electricity.OnMeasuringValueChanged -= this.electricity_OnMeasuringValueChanged;
                    this.electricity.OnMeasureValueOverranged -= this.electricity_OnMeasureValueOverranged;

					this.RegisterChannelEvents(false);
				}
			}
		}

		/// <summary>
		/// The unit label is refreshed when the flag says the channel changed, or when the header
		/// text differs from the channel's current Name. SV and CJC visibility are re-read on every
		/// event.
		/// </summary>
		private void electricity_OnChannelParamsChanged(Electricity sender, bool isChAChanged, bool isChBChanged)
		{
			UIHelper.UIThreadSafe(this, delegate()
            {
				if (isChAChanged || this.lblCH1Options.Text != this.electricity.CHA.Name)
				{
					this.CH1_OnPVUnitChanged(this.electricity.CHA, this.electricity.CHA.Unit);
				}  
				if (isChBChanged || this.lblCH2Options.Text != this.electricity.CHB.Name)
				{
					this.CH2_OnPVUnitChanged(this.electricity.CHB, this.electricity.CHB.Unit);
				}

				this.lblCH1SV.Visible = this.electricity.CHA.SVVisible;
                this.lblCH2SV.Visible = this.electricity.CHB.SVVisible;
				this.lblCH1CJC.Visible = this.electricity.CHA.CJCVisible;
                this.lblCH2CJC.Visible = this.electricity.CHB.CJCVisible;
				
            });
		}

		/// <summary>
		/// The event arguments are not read; every value comes from electricity.CHA and CHB. While
		/// scaled, the PV label shows GetXferFunctionValue(PV) rounded with Math.Round. For
		/// example, 12.3456 with ScaleDecimals 2 becomes 12.35, and the SV label shows the raw
		/// PVText plus its UnitName.
		/// </summary>
		private void electricity_OnMeasuringValueChanged(Electricity sender, Double chAValue, Double chBValue, Double cjcATemperature, Double cjcBTemperature)
		{
			UIHelper.UIThreadSafe(this, delegate()
			{
				Double chASV = 0.0f;
				Double chBSV = 0.0f;
				if (isCHAScaled)
				{
					lblCH1SV.Visible = true;
					lblCH1SV.Text = String.Format("{0}{1}",electricity.CHA.PVText, electricity.CHA.UnitName);
					chASV = Math.Round(chaScaleConfig.GetXferFunctionValue(electricity.CHA.PV), chaScaleConfig.ScaleDecimals);
					this.lblCH1PV.Text = TextConverter.Format(chASV, chaScaleConfig.ScaleDecimals);
				}
				else
				{
					// While the channel is switch testing, its labels keep their last text.
					if (!electricity.CHA.IsSwitchTesting)
					{ 

						chASV = electricity.CHA.PV;
						lblCH1PV.Text = electricity.CHA.PVText;
						// The unit label is re-read on every unscaled sample, not only when a unit
						// event arrives.
						this.CH1_OnPVUnitChanged(electricity.CHA, electricity.CHA.Unit);


						// SV
						if (electricity.CHA.SVVisible)
							this.lblCH1SV.Text = String.Format("{0}{1}", electricity.CHA.SVText, (electricity.CHA.SVUnit != null) ? electricity.CHA.SVUnit.Name : String.Empty);

						// CJC
						if (electricity.CHA.CJCVisible)
						{
							// The as cast gives null for any channel type other than TCChannel, so
							// this branch depends on CJCVisible being true only for TCChannel
							// instances.
							TCChannel ch1 = electricity.CHA as TCChannel;
							this.lblCH1CJC.Text = ch1.CJCInfoText;
						}
					}
				}


				// Channel B follows the same scaled and unscaled rules as channel A, using
				// chbScaleConfig.
				if (isCHBScaled)
				{
					lblCH2SV.Visible = true;
					lblCH2SV.Text = String.Format("{0}{1}", electricity.CHB.PVText, electricity.CHB.UnitName);
					chBSV = Math.Round(chbScaleConfig.GetXferFunctionValue(electricity.CHB.PV), chbScaleConfig.ScaleDecimals);
					this.lblCH2PV.Text = TextConverter.Format(chBSV, chbScaleConfig.ScaleDecimals);
				}
				else
				{
					if (!electricity.CHB.IsSwitchTesting)
					{ 

						chBSV = electricity.CHB.PV;
						lblCH2PV.Text = electricity.CHB.PVText;
						this.CH2_OnPVUnitChanged(electricity.CHB, electricity.CHB.Unit);

						// SV
						if (electricity.CHB.SVVisible)
							this.lblCH2SV.Text = String.Format("{0}{1}", electricity.CHB.SVText, (electricity.CHB.SVUnit != null) ? electricity.CHB.SVUnit.Name : String.Empty);

						// CJC
						if (electricity.CHB.CJCVisible)
						{
							TCChannel ch2 = electricity.CHB as TCChannel;
							this.lblCH2CJC.Text = ch2.CJCInfoText;
						}
					}
				}
			});
		}

		/// <summary>
		/// Both colours are set on each event: red for an overranged channel, the theme highlight
		/// colour otherwise.
		/// </summary>
		private void electricity_OnMeasureValueOverranged(Electricity sender, Boolean IsCHAOverrange, Boolean isCHBOverrange)
		{
            UIHelper.UIThreadSafe(this, delegate()
			{
				this.lblCH1PV.ForeColor = IsCHAOverrange ? Color.Red : ThemesManager.Theme.HighlightTextClr;

				this.lblCH2PV.ForeColor = isCHBOverrange ? Color.Red : ThemesManager.Theme.HighlightTextClr;
			});
		}

		/// <summary>
		/// Unit and stabled handlers attach to the CHA and CHB objects present at the time of the
		/// call. The controller handlers update the reference column.
		/// </summary>
		private void RegisterChannelEvents(Boolean value)
		{
			if (value)
			{
				this.electricity.CHA.OnPVUnitChanged -= this.CH1_OnPVUnitChanged;
				this.electricity.CHA.OnPVUnitChanged += this.CH1_OnPVUnitChanged;
				this.electricity.CHA.OnPVStabledChanged -= this.CH1_OnPVStabledChanged;
				this.electricity.CHA.OnPVStabledChanged += this.CH1_OnPVStabledChanged;

				this.electricity.CHB.OnPVUnitChanged -= this.CH2_OnPVUnitChanged;
				this.electricity.CHB.OnPVUnitChanged += this.CH2_OnPVUnitChanged;
				this.electricity.CHB.OnPVStabledChanged -= this.CH2_OnPVStabledChanged;
				this.electricity.CHB.OnPVStabledChanged += this.CH2_OnPVStabledChanged;

				this.controller.OnPVValueChanged -= this.controller_OnPVValueChanged;
				this.controller.OnPVValueChanged += this.controller_OnPVValueChanged;
				this.controller.OnPVUnitChanged -= this.controller_OnPVUnitChanged;
				this.controller.OnPVUnitChanged += this.controller_OnPVUnitChanged;
				// Called directly so the reference unit label is filled at once instead of waiting
				// for the first unit change.
				this.controller_OnPVUnitChanged(this.controller, this.controller.Unit);
				this.controller.OnTargetArrivalChanged -= this.controller_OnTargetArrivalChanged;
				this.controller.OnTargetArrivalChanged += this.controller_OnTargetArrivalChanged;
			}
			else
			{
				this.electricity.CHA.OnPVUnitChanged -= this.CH1_OnPVUnitChanged;
				this.electricity.CHA.OnPVStabledChanged -= this.CH1_OnPVStabledChanged;

				this.electricity.CHB.OnPVUnitChanged -= this.CH2_OnPVUnitChanged;
				this.electricity.CHB.OnPVStabledChanged -= this.CH2_OnPVStabledChanged;

				this.controller.OnPVValueChanged -= this.controller_OnPVValueChanged;
				this.controller.OnPVUnitChanged -= this.controller_OnPVUnitChanged;
				this.controller.OnTargetArrivalChanged -= this.controller_OnTargetArrivalChanged;

			}
		}

		/// <summary>
		/// The stable icon and prompt sound appear only when the channel Item's integer value is
		/// not -1, the channel is not switch testing and PVStabledEnabled is set; otherwise the
		/// icon is cleared. Each true event sounds the prompt again.
		/// </summary>
		private void CH1_OnPVStabledChanged(IChannel ch, Boolean bStabled)
		{
			UIHelper.UIThreadSafe(this, delegate()
			{
				if ((int)this.electricity.CHA.Item != -1
					&& !this.electricity.CHA.IsSwitchTesting
					&& this.electricity.CHA.PVStabledEnabled)
				{                  
					if (bStabled)
					{
						Core.Sound.Prompt();
					}

                    this.lblCH1Stabled.Image = bStabled ? ImagesManager.MainScreen_Stabled : null;
				}
				else
					this.lblCH1Stabled.Image = null;
			});
		}

		/// <summary>
		/// Ignores both arguments and reads CHA.UnitName itself, which is why other methods call it
		/// with any channel and unit.
		/// </summary>
		private void CH1_OnPVUnitChanged(IChannel ch, Unit unit)
		{
			UIHelper.UIThreadSafe(this, delegate()
			{
				this.lblCH1Unit.Text = this.electricity.CHA.UnitName;
			});
		}

		private void CH2_OnPVStabledChanged(IChannel ch, Boolean bStabled)
		{
			UIHelper.UIThreadSafe(this, delegate()
			{
				if ((int)this.electricity.CHB.Item != -1
				&& !this.electricity.CHB.IsSwitchTesting
				&& this.electricity.CHB.PVStabledEnabled)
				{
					if (bStabled)
					{
						Core.Sound.Prompt();
					}
					
					this.lblCH2Stabled.Image = bStabled ? ImagesManager.MainScreen_Stabled : null;
				}
				else
					this.lblCH2Stabled.Image = null;
			});
		}

		private void CH2_OnPVUnitChanged(IChannel ch, Unit unit)
		{
			UIHelper.UIThreadSafe(this, delegate()
			{
				this.lblCH2Unit.Text = this.electricity.CHB.UnitName;
			});
		}

		/// <summary>
		/// The value array is ignored. The text source is chosen by controller.IsInternalReference
		/// on each event: ExternalReferenceChannel's PVText when true, IntRefTemperatureText when
		/// false.
		/// </summary>
		private void controller_OnPVValueChanged(IChannel ch, params Double[] value)
		{
			UIHelper.UIThreadSafe(this, delegate()
			{
				this.lblRefPV.Text = controller.IsInternalReference ? ExternalReferenceChannel.Entity.PVText : controller.IntRefTemperatureText;
			});
		}

		private void controller_OnTargetArrivalChanged(BaseChannel ch, Boolean isArrival)
		{
			UIHelper.UIThreadSafe(this, delegate()
			{
				// StabledTextClr marks arrival at the target; otherwise the highlight colour is
				// restored.
				this.lblRefPV.ForeColor = isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
			});
		}

		private void controller_OnPVUnitChanged(IChannel ch, Unit unit)
		{
			UIHelper.UIThreadSafe(this, delegate()
			{
				this.lblRefUnit.Text = this.controller.UnitName;
			});
		}

		/// <summary>
		/// Builds view-mode flags from the settings. For example, with CHA visible, CHB hidden and
		/// the reference online, the mode is SingleA | SingleRef. A failed initialisation keeps at
		/// most SingleRef.
		/// </summary>
		private void OnElectricityInitialized(Boolean bInitialized)
		{
			UIHelper.UIThread(this, delegate()
            {
                if (bInitialized)
                {
                    SuspendLayout();
                    ElectricityDisplayViewMode viewModelChannelId = ElectricityDisplayViewMode.None;
                    if (ElectricitySettings.CHAVisible)
                    {
                        viewModelChannelId |= ElectricityDisplayViewMode.SingleA;
                    }
                    if (ElectricitySettings.CHBVisible)
                    {
                        viewModelChannelId |= ElectricityDisplayViewMode.SingleB;
                    }
                    if (DRADETO.Module.Controller.ExternalReferenceChannel.Entity.IsOnline)
                    {
                        viewModelChannelId |= ElectricityDisplayViewMode.SingleRef;
                    }
                    // The setter rebuilds the view and notifies the parent; the ResumeLayout(true)
                    // that follows then runs RelayOut on the new view.
                    this.ViewMode = viewModelChannelId;
                    ResumeLayout(true);
                }
                else
                {
                    SuspendLayout();
                    ElectricityDisplayViewMode viewModelChannelId = ElectricityDisplayViewMode.None;
                    if (DRADETO.Module.Controller.ExternalReferenceChannel.Entity.IsOnline)
                    {
                        viewModelChannelId |= ElectricityDisplayViewMode.SingleRef;
                    }
                    this.ViewMode = viewModelChannelId;
                    ResumeLayout(true);
                }
				
			});
		}

		/// <summary>
		/// A scaled channel keeps its scale unit because the unit refresh is skipped for it. A Hart
		/// channel A widens its header to 400 pixels.
		/// </summary>
		private void electricity_OnChannelChanged(Electricity sender, Boolean isChAChannged, Boolean isChBChannged)
		{ 
			UIHelper.UIThreadSafe(this, delegate()
			{
					// A
					this.lblCH1SV.Visible = this.electricity.CHA.SVVisible;
					this.lblCH1CJC.Visible = this.electricity.CHA.CJCVisible;
					if (!isCHAScaled)
						this.CH1_OnPVUnitChanged(this.electricity.CHA, this.electricity.CHA.Unit);

					// B
					this.lblCH2SV.Visible = this.electricity.CHB.SVVisible;
					this.lblCH2CJC.Visible = this.electricity.CHB.CJCVisible;
					if (!isCHBScaled)
						this.CH2_OnPVUnitChanged(this.electricity.CHB, this.electricity.CHB.Unit);

					if (this.electricity.CHA is ElectricalHartChannel)
					{
						this.lblCH1Options.Size = new Size(400, 30);
					}
					else
					{
						this.lblCH1Options.Size = new Size(150, 30);
					}

					if (this.electricity.CHB is ElectricalHartChannel)
					{
						this.lblCH2Options.Size = new Size(150, 30);
					}
					else
					{
						this.lblCH2Options.Size = new Size(150, 30);
					}
			});
		}

		/// <summary>
		/// Each profile is keyed by the channel Id and its name with trailing spaces trimmed and
		/// inner spaces replaced by underscores, so "Ch A " becomes "Ch_A". The profile passed to
		/// electricity.SetScale is null, and nothing is saved here.
		/// </summary>
		public void InitCHACHBScale(Boolean isCHAScale, Boolean isCHBScale)
		{
			if (isCHAScale)
			{
				this.chaScaleConfig = new ScaleProfile(this.electricity.CHA.Id, this.electricity.CHA.Name.TrimEnd(' ').Replace(" ", "_"));
				this.SetCHAScale(true, null);
			}

			if (isCHBScale)
			{
				this.chbScaleConfig = new ScaleProfile(this.electricity.CHB.Id, this.electricity.CHB.Name.TrimEnd(' ').Replace(" ", "_"));
				this.SetCHBScale(true, null);
			}
		}

		/// <summary>
		/// Control.MousePosition is in screen coordinates, not relative to this control.
		/// </summary>
		public Point MousePoint()
		{
			return Control.MousePosition;
		}

		// mCH1ScaleChangedHandler
		public event CH1ScaleChangedHandler OnCH1ScaleChangedEvent
		{
			// Synchronized locks on this instance, so concurrent add and remove calls cannot lose
			// a delegate during the read-modify-write.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mCH1ScaleChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mCH1ScaleChanged -= value;
			}
		}

		// mCH2ScaleChangedHandler
		public event CH2ScaleChangedHandler OnCH2ScaleChangedEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mCH2ScaleChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mCH2ScaleChanged -= value;
			}
		}

		/// <summary>
		/// Toggles scaling for channel A. When scaled, turning it off also unscales channel B if
		/// the channels are attached. When unscaled, a dialog edits a new profile; OK applies it to
		/// both channels if attached, otherwise to A alone. Cancel leaves scaling off.
		/// </summary>
		void lblCH1Unit_Tapped(object sender, EventArgs e)
		{
			if (this.isCHAScaled)
			{ 
				this.SetCHAScale(false, null);

				if (ElectricitySettings.ElectricChannelsAttached)
					this.SetCHBScale(false, null);
			}
			else
			{
				using (DRADETO.UI.Base.Main.ElectricSettings.SetScaleForm frm = new DRADETO.UI.Base.Main.ElectricSettings.SetScaleForm(this.electricity.CHA))
				{
					// Built as a local variable, so chaScaleConfig is replaced only after the
					// dialog returns OK.
					ScaleProfile scaleConfig = new ScaleProfile(this.electricity.CHA.Id, this.electricity.CHA.Name.TrimEnd(' ').Replace(" ", "_"));
					frm.TScaleConfig = scaleConfig;
					frm.Title = StringsManager.GetString("DRADETO_ElectricSettings_Scale");
					if(frm.ShowDialog() == DialogResult.OK)
					{
						if (ElectricitySettings.ElectricChannelsAttached)
						{
							SetCHACHBScale(frm.TScaleConfig);
						}
						else { 
							this.chaScaleConfig = frm.TScaleConfig;
							this.SetCHAScale(true, this.chaScaleConfig);
							this.chaScaleConfig.SaveScale();
						}
					}
				}
			}
		}

		void lblCH2Unit_Tapped(object sender, EventArgs e)
		{
			if (this.isCHBScaled)
			{ 
				this.SetCHBScale(false, null);

				if (ElectricitySettings.ElectricChannelsAttached)
					this.SetCHAScale(false, null);
			}
			else
			{
				using (DRADETO.UI.Base.Main.ElectricSettings.SetScaleForm frm = new DRADETO.UI.Base.Main.ElectricSettings.SetScaleForm(this.electricity.CHB))
				{
					// chbScaleConfig is replaced before the dialog opens; after a cancel it is
					// left assigned, but isCHBScaled stays false.
					this.chbScaleConfig = new ScaleProfile(this.electricity.CHB.Id, this.electricity.CHB.Name.TrimEnd(' ').Replace(" ", "_"));
					frm.TScaleConfig = this.chbScaleConfig;
					frm.Title = StringsManager.GetString("DRADETO_ElectricSettings_Scale");
					if(frm.ShowDialog() == DialogResult.OK)
					{
						if (ElectricitySettings.ElectricChannelsAttached)
						{
							SetCHACHBScale(frm.TScaleConfig);
						}
						else
						{
							this.chbScaleConfig = frm.TScaleConfig;
							this.SetCHBScale(true, this.chbScaleConfig);
							this.chbScaleConfig.SaveScale();
						}
					}
				}
			}
		}

		#endregion

		#region ViewMode for subwind
		/// <summary>
		/// The view is rebuilt only when the mode changes or on the first assignment. The parent is
		/// notified only if one exists, so assignments made before parenting send nothing.
		/// </summary>
		internal ElectricityDisplayViewMode ViewMode
		{
			get { return this.viewMode; }
			set
            {
                if (this.viewMode != value || !this.isViewModeInitialize)
                {
					this.viewMode = value;
					this.View = ElectricityDisplayViewManager.GetView(this.viewMode, this);
					this.isViewModeInitialize = true;

					if (this.Parent != null)
					{
						Native.SendMessage(this.Parent.Handle, WM.USR_WND_NOTIFY, this.Handle, new IntPtr(this.SubWndCount));
					}
				}
			}
		}

		/// <summary>
		/// The getter creates the view lazily using a double-checked lock; the setter writes the
		/// field without taking the lock.
		/// </summary>
		private ElectricityDisplayView View
		{
			get
			{
				if (this.view == null)
				{
					lock (this.syncObject)
					{
						if (this.view == null)
							this.view = ElectricityDisplayViewManager.GetView(this.ViewMode, this);
					}
				}

				return this.view;
			}
			set { this.view = value; }
		}
		
		/// <summary>
		/// Only stores the flag; the setter does not trigger a repaint.
		/// </summary>
		public Boolean IsSimpleMode
		{
			get { return this.isSimpleMode; }
			set
			{
				if (this.isSimpleMode != value)
				{
					this.isSimpleMode = value;
				}
			}
		}

		public Int32 SubWndCount
		{
			// Zero when no view exists; this value is sent to the parent as the message lParam.
			get { return this.View != null ? this.View.SubWndCount : 0; }
		}
		#endregion
        #endregion
		#region Methods

        /// <summary>
        /// Resets the layout of the control with the specified layout information.
        /// </summary>
        /// <param name="bPerformLayout">A <see cref="bool"/> indicating if the layout of the control should be reset.</param>
		public override void ResumeLayout(Boolean bPerformLayout)
		{
			// Every ResumeLayout, including those in the constructor and initialisation, runs
			// RelayOut on the current view before the base layout.
			if( this.View!=null )
			{
				this.View.RelayOut();
			}
			
			base.ResumeLayout(bPerformLayout);
		}

		#region Scale
		/// <summary>
		/// The order is: set the flag, hand the scale to Electricity, update the labels, raise the
		/// event. Enabling does not touch the PV label, which shows the scaled value from the next
		/// measurement event. A null ScaleUnit leaves the unit label empty.
		/// </summary>
		private void SetCHAScale(Boolean value, ScaleProfile config)
		{
			this.isCHAScaled = value;
			this.electricity.SetScale(this.electricity.CHA, value, config);
			if (value)
			{
				this.lblCH1SV.Visible = true;
				this.lblCH1SV.Text = this.electricity.CHA.PVText;
				this.lblCH1Unit.Text = this.chaScaleConfig.ScaleUnit != null ? this.chaScaleConfig.ScaleUnit : String.Empty;
			}
			else
			{
				// Disabling restores the raw PV text, the channel unit and the normal SV
				// visibility.
				this.lblCH1SV.Visible = this.electricity.CHA.SVVisible;
				this.lblCH1PV.Text = this.electricity.CHA.PVText;
				this.lblCH1Unit.Text = this.electricity.CHA.UnitName;
			}

			if (this.mCH1ScaleChanged != null)
				this.mCH1ScaleChanged(this.isCHAScaled);

		}

		private void SetCHBScale(Boolean value, ScaleProfile config)
		{
			this.isCHBScaled = value;
			this.electricity.SetScale(this.electricity.CHB, value, config);
			if (value)
			{
				this.lblCH2SV.Visible = true;
				this.lblCH2SV.Text = this.electricity.CHB.PVText;
				// Unlike channel A, the ScaleUnit is assigned without a null check.
				this.lblCH2Unit.Text = this.chbScaleConfig.ScaleUnit;
			}
			else
			{
				this.lblCH2SV.Visible = this.electricity.CHB.SVVisible;
				this.lblCH2PV.Text = this.electricity.CHB.PVText;
				this.lblCH2Unit.Text = this.electricity.CHB.UnitName;
			}

			if (this.mCH2ScaleChanged != null)
				this.mCH2ScaleChanged(this.isCHBScaled);
		}

		/// <summary>
		/// Makes a separate profile for each channel, keyed by that channel's own Id and name, then
		/// copies every range, decimal, unit and transfer-function field from the dialog's profile.
		/// Both channels therefore scale alike but are persisted separately, through Save rather
		/// than SaveScale.
		/// </summary>
		private void SetCHACHBScale(ScaleProfile scaleConfig)
		{
			this.chaScaleConfig = new ScaleProfile(this.electricity.CHA.Id, this.electricity.CHA.Name.TrimEnd(' ').Replace(" ", "_"));
			this.chbScaleConfig = new ScaleProfile(this.electricity.CHB.Id, this.electricity.CHB.Name.TrimEnd(' ').Replace(" ", "_"));

			this.chaScaleConfig.ChannelLrv = this.chbScaleConfig.ChannelLrv = scaleConfig.ChannelLrv;
			this.chaScaleConfig.ChannelUrv = this.chbScaleConfig.ChannelUrv = scaleConfig.ChannelUrv;
			this.chaScaleConfig.ScaleDecimals = this.chbScaleConfig.ScaleDecimals = scaleConfig.ScaleDecimals;
			this.chaScaleConfig.ScaleLrv = this.chbScaleConfig.ScaleLrv = scaleConfig.ScaleLrv;
			this.chaScaleConfig.ScaleUnit = this.chbScaleConfig.ScaleUnit = scaleConfig.ScaleUnit;
			this.chaScaleConfig.ScaleUrv = this.chbScaleConfig.ScaleUrv = scaleConfig.ScaleUrv;
			this.chaScaleConfig.TransferFunc = this.chbScaleConfig.TransferFunc = scaleConfig.TransferFunc;

			this.SetCHAScale(true, chaScaleConfig);
			this.SetCHBScale(true, chbScaleConfig);

			this.chaScaleConfig.Save();
			this.chbScaleConfig.Save();

		}
		#endregion

        #region Menu
        /// <summary>
        /// When the polling form returns OK, the unit label is cleared and a full Hart read starts.
        /// When the form is unavailable or returns any other result, only the process info is
        /// re-read.
        /// </summary>
        private void OnCHAMenuSearchClick(object sender, EventArgs e)
		{
			ElectricalHartChannel channel = this.electricity.CHA as ElectricalHartChannel;
			if (DRADETO.UI.Base.Main.ucElectricity.ShowHartForms != null &&
				(DialogResult)DRADETO.UI.Base.Main.ucElectricity.ShowHartForms.Invoke("PollingForm") == DialogResult.OK)
			{
				lblCH1Unit.Text = string.Empty;
				channel.StartToReadHart();
			}
			else
			{
				channel.StartToReadHartProcessInfo();
			}
		}

		/// <summary>
		/// Returns silently when Hart is not connected. The item list opens only when process info
		/// is initialised and the device and its menu exist; the headers are refreshed afterwards.
		/// Any other outcome, including an exception, ends with the error sound.
		/// </summary>
		private void OnCHAMenuSettingsClick(object sender, EventArgs e)
		{
			ElectricalHartChannel channelA = this.electricity.CHA as ElectricalHartChannel;
			try
			{
				if (!channelA.IsHartConnected)
					return;

				if (channelA.IsHartProcessInfoInitialled &&
					channelA.HART.OnlineHartDDDevice != null && channelA.HART.OnlineHartDDDevice.Menu != null)
				{
					if (DRADETO.UI.Base.Main.ucElectricity.ShowHartForms != null)
					{
						DRADETO.UI.Base.Main.ucElectricity.ShowHartForms.Invoke("ItemList");
						RefreshHartAInfo(channelA);
						if (this.electricity.CHB is ElectricalHartChannel)
						{
							RefreshHartBInfo(this.electricity.CHB as ElectricalHartChannel);
						}
					}
					return;
				}
			}
			catch { }
			Core.Sound.Error();
		}

		private void RefreshHartAInfo(ElectricalHartChannel channelA)
		{
			if (channelA.HART.OnlineHartDDDevice != null)
			{
				// The header shows "A:Hart" plus the device type, and the process info is then
				// re-read.
				this.lblCH1Options.Text = String.Format("A:Hart {0}", channelA.HART.OnlineHartDDDevice.DeviceType);
				channelA.StartToReadHartProcessInfo();
			}
		}

		private void RefreshHartBInfo(ElectricalHartChannel channelB)
		{
			if (channelB.HART.OnlineHartDDDevice != null)
			{
				this.lblCH2Options.Text = String.Format("B:Hart {0}", channelB.HART.OnlineHartDDDevice.DeviceType);
				channelB.StartToReadHartProcessInfo();
			}
		}

		/// <summary>
		/// Follows the same checks as the settings handler, but re-reads channel A process info
		/// without rewriting its header.
		/// </summary>
		private void OnCHAMenuServiceClick(object sender, EventArgs e)
		{
			ElectricalHartChannel channelA = this.electricity.CHA as ElectricalHartChannel;
			try
			{
				if (!channelA.IsHartConnected)
					return;

				if (channelA.IsHartProcessInfoInitialled &&
					channelA.HART.OnlineHartDDDevice != null && channelA.HART.OnlineHartDDDevice.Menu != null)
				{
					if (DRADETO.UI.Base.Main.ucElectricity.ShowHartForms != null)
					{
						DRADETO.UI.Base.Main.ucElectricity.ShowHartForms.Invoke("ServiceForm");
						channelA.StartToReadHartProcessInfo();
						if (this.electricity.CHB is ElectricalHartChannel)
						{
							RefreshHartBInfo(this.electricity.CHB as ElectricalHartChannel);
						}
					}
					return;
				}
			}
			catch { }
			Core.Sound.Error();
		}

		/// <summary>
		/// The process form returns the chosen menu name as a string, which is passed to
		/// SetProccessItem; a null result re-reads the process info instead. Here channel B is
		/// refreshed even when ShowHartForms is null.
		/// </summary>
		private void OnCHAMenuProcessClick(object sender, EventArgs e)
		{
			ElectricalHartChannel channelA = this.electricity.CHA as ElectricalHartChannel;
			try
			{
				if (!channelA.IsHartConnected)
					return;

				if (channelA.IsHartProcessInfoInitialled &&
					channelA.HART.OnlineHartDDDevice != null && channelA.HART.OnlineHartDDDevice.Menu != null)
				{
					string menuName = string.Empty;
					if (DRADETO.UI.Base.Main.ucElectricity.ShowHartForms != null)
					{
						object obj = DRADETO.UI.Base.Main.ucElectricity.ShowHartForms.Invoke("ProcessForm");
						if (obj != null)
						{
							menuName = (string)obj;
							channelA.SetProccessItem(menuName);
						}
						else
						{
							channelA.StartToReadHartProcessInfo();
						}
					}
					if (this.electricity.CHB is ElectricalHartChannel)
					{
						RefreshHartBInfo(this.electricity.CHB as ElectricalHartChannel);
					}
					return;
				}
			}
			catch { }
			Core.Sound.Error();
		}
		#endregion

        #endregion
    }
}
