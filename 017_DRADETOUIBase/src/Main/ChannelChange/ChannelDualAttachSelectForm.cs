/*
 * Lets the user choose which measurement type both electrical channels are attached as: RTD, TC,
 * mA, voltage, switch or HART. When the form is built, field initializers read parameter objects
 * from the static channel instances. The constructor shows those parameters in check-list rows and
 * ticks the row that matches channel A's current item. Tapping a row sends that type's channel
 * pair and stored parameters to OnChannelSetupFinished. That method loads them into the shared
 * Electricity entity, adjusts the 24V supply, and closes the dialog with OK or plays an error
 * sound. The RTD, TC, voltage and switch setup buttons first open a sub-dialog, keep its result,
 * refresh the row and then apply it the same way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DRADETO.UI.Base.Main.ChannelChange
{
	public class ChannelDualAttachSelectForm : DRADETO.Windows.Forms.ucForm
	{
		/// <summary>
		/// Channel A RTD parameters, first read from CHA_RTD. The RTD setup dialog replaces them,
		/// and LoadChannels receives them whenever RTD is applied.
		/// </summary>
		private DRADETO.Module.Electric.Parameters.RTDParams ch1RTDConfig = (DRADETO.Module.Electric.ElectricalChannel.CHA_RTD as DRADETO.Module.Electric.RTDChannel).RTDParams;

		private DRADETO.Module.Electric.Parameters.RTDParams ch2RTDConfig = (DRADETO.Module.Electric.ElectricalChannel.CHB_RTD as DRADETO.Module.Electric.RTDChannel).RTDParams;

		private DRADETO.Module.Electric.Parameters.TCParams ch1TCConfig = (DRADETO.Module.Electric.ElectricalChannel.CHA_TC as DRADETO.Module.Electric.TCChannel).TCParams;

		private DRADETO.Module.Electric.Parameters.TCParams ch2TCConfig = (DRADETO.Module.Electric.ElectricalChannel.CHB_TC as DRADETO.Module.Electric.TCChannel).TCParams;

		/// <summary>
		/// Only channel A has stored mA parameters. Channel B's mA parameters are built fresh on
		/// every tap in lstmA_Click.
		/// </summary>
		private DRADETO.Module.Electric.Parameters.mAParams mAConfig = DRADETO.Module.Electric.ElectricalChannel.CHA_mA.ChannelParams as DRADETO.Module.Electric.Parameters.mAParams;

		private DRADETO.Module.Electric.Parameters.SwitchParams switchConfig = (DRADETO.Module.Electric.ElectricalChannel.CHA_Switch as DRADETO.Module.Electric.SwitchChannel).SwitchParams;

		/// <summary>
		/// Only channel A has stored HART parameters. lstHart_Click builds channel B's HART
		/// parameters each time.
		/// </summary>
		private DRADETO.Module.Electric.Parameters.HartParams hartConfig = ((DRADETO.Module.Electric.ElectricalChannel)DRADETO.Module.Electric.ElectricalChannel.CHA_HART).ChannelParams as DRADETO.Module.Electric.Parameters.HartParams;

		private DRADETO.Module.Electric.Parameters.VoltageParams voltConfig = (DRADETO.Module.Electric.ElectricalChannel.CHA_V as DRADETO.Module.Electric.VoltageChannel).VoltageParams;

		private IContainer components = null;

		private DRADETO.UI.Components.ucToolBar  toolBar;

		private DRADETO.UI.Components.ucTitleBar  titleBar;

		private DRADETO.Windows.Forms.ucButton btnVoltSetup;

		private DRADETO.Windows.Forms.ucButton btnRTDSetup;

		private DRADETO.Windows.Forms.ucButton btnTCSetup;

		private DRADETO.Windows.Forms.ucButton btnHartSetup;

		private DRADETO.Windows.Forms.ucButton btnSwitchSetup;

		private DRADETO.Windows.Forms.ucButton btnmASetup;

		internal DRADETO.Windows.Forms.ucCheckListItem lstHart;

		internal DRADETO.Windows.Forms.ucCheckListItem lstSwitch;

		internal DRADETO.Windows.Forms.ucCheckListItem lstmA;

		internal DRADETO.Windows.Forms.ucCheckListItem lstTC;

		internal DRADETO.Windows.Forms.ucCheckListItem lstRTD;

		internal DRADETO.Windows.Forms.ucCheckListItem lstVolt;

		public ChannelDualAttachSelectForm()
		{
			// This must come first: every control field is null until InitializeComponent creates
			// it, so the image and text assignments below would throw.
			this.InitializeComponent();
			// Batches the image and text changes below. ResumeLayout(false) at the end releases
			// them without forcing an immediate layout pass.
			base.SuspendLayout();
			this.titleBar.Image = DRADETO.Resources.ImagesManager.Ch_CH12_H;
			this.lstRTD.HeadImage = DRADETO.Resources.ImagesManager.Ch_RTDIn;
			this.lstTC.HeadImage = DRADETO.Resources.ImagesManager.Ch_TCIn;
			this.lstmA.HeadImage = DRADETO.Resources.ImagesManager.Ch_mAIn;
			this.lstSwitch.HeadImage = DRADETO.Resources.ImagesManager.Ch_Switch;
			this.lstHart.HeadImage = DRADETO.Resources.ImagesManager.Ch_Hart;
			this.lstVolt.HeadImage = DRADETO.Resources.ImagesManager.Ch_VIn;
			this.btnRTDSetup.Image = DRADETO.Resources.ImagesManager.MainScreen_Tools;
			this.btnTCSetup.Image = DRADETO.Resources.ImagesManager.MainScreen_Tools;
			this.btnmASetup.Image = DRADETO.Resources.ImagesManager.MainScreen_Tools;
			this.btnSwitchSetup.Image = DRADETO.Resources.ImagesManager.MainScreen_Tools;
			this.btnHartSetup.Image = DRADETO.Resources.ImagesManager.MainScreen_Tools;
			this.btnVoltSetup.Image = DRADETO.Resources.ImagesManager.MainScreen_Tools;
			// Clears each row's tail image so the tail area shows only the text that the Set*Info
			// methods write.
			this.lstRTD.SetTailImageNull();
			this.lstTC.SetTailImageNull();
			this.lstmA.SetTailImageNull();
			this.lstSwitch.SetTailImageNull();
			this.lstHart.SetTailImageNull();
			this.lstVolt.SetTailImageNull();
			// Fills the rows from the fields. SetRTDInfo and SetTCInfo can disable their row when
			// the parameters they need are null.
			this.SetRTDInfo(this.ch1RTDConfig, this.ch2RTDConfig);
			this.SetTCInfo(this.ch1TCConfig, this.ch2TCConfig);
			this.SetVoltParams(this.voltConfig);
			this.SetSwitchParams(this.switchConfig);
			// The ticked row comes from channel A's item alone. An item with no matching case hits
			// the default branch and leaves every row unticked.
			DRADETO.Module.Electric.ElectricalChannelItem item = DRADETO.Module.Electric.Electricity.Entity.CHA.Item;
			switch (item)
			{
				case DRADETO.Module.Electric.ElectricalChannelItem.V:
				{
					this.lstVolt.ItemChecked = true;
					break;
				}
				case DRADETO.Module.Electric.ElectricalChannelItem.mA:
				{
					this.lstmA.ItemChecked = true;
					break;
				}
				case DRADETO.Module.Electric.ElectricalChannelItem.Switch:
				{
					this.lstSwitch.ItemChecked = true;
					break;
				}
				case DRADETO.Module.Electric.ElectricalChannelItem.Hart:
				{
					this.lstHart.ItemChecked = true;
					break;
				}
				case DRADETO.Module.Electric.ElectricalChannelItem.RTD:
				{
					this.lstRTD.ItemChecked = true;
					break;
				}
				case DRADETO.Module.Electric.ElectricalChannelItem.TC:
				{
					this.lstTC.ItemChecked = true;
					break;
				}
				default:
				{
					break;
				}
			}
			base.ResumeLayout(false);
		}

		/// <summary>
		/// LoadChannels reports success as a bool. If channel A is being loaded as HART and the 24V
		/// supply is off, the supply is switched on. If neither loaded channel is HART, the supply
		/// goes back to the system setting. For example, with Enabled24V false and HART currently
		/// active, choosing RTD loads RTD, sees no HART channel and turns the supply off. On
		/// success, setting DialogResult closes this modal form. On failure, the form stays open
		/// and the error sound plays.
		/// </summary>
		private void OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel ch1, DRADETO.Module.Electric.Parameters.ElectricChannelParams ch1Params, DRADETO.Module.Electric.ElectricalChannel ch2, DRADETO.Module.Electric.Parameters.ElectricChannelParams ch2Params)
		{
			bool item = DRADETO.Module.Electric.Electricity.Entity.LoadChannels(ch1, ch1Params, ch2, ch2Params);
			if (ch1.Item == DRADETO.Module.Electric.ElectricalChannelItem.Hart && item && !DRADETO.Module.Electric.Electricity.Entity.Supply24VEnabled)
			{
				DRADETO.Module.Electric.Electricity.Entity.SetSupply24VState(true);
			}
			if (item && DRADETO.Module.Electric.Electricity.Entity.CHA.Item != DRADETO.Module.Electric.ElectricalChannelItem.Hart && DRADETO.Module.Electric.Electricity.Entity.CHB.Item != DRADETO.Module.Electric.ElectricalChannelItem.Hart && DRADETO.Module.Electric.Electricity.Entity.Supply24VEnabled != DRADETO.Core.Settings.SystemSettings.Enabled24V)
			{
				DRADETO.Module.Electric.Electricity.Entity.SetSupply24VState(DRADETO.Core.Settings.SystemSettings.Enabled24V);
			}
			if (item)
			{
				base.DialogResult = DialogResult.OK;
				return;
			}
			DRADETO.Core.Sound.Error();
		}

		/// <summary>
		/// The using block disposes the sub-dialog. Only an OK result replaces both RTD fields and
		/// refreshes the row. The pair is then applied at once, so a successful setup also closes
		/// this form.
		/// </summary>
		private void btnRTDSetup_Click(object sender, EventArgs e)
		{
			using (RTDAttachSetupForm rTDAttachSetupForm = new RTDAttachSetupForm(this.ch1RTDConfig, this.ch2RTDConfig)
			{
				Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Sensor_RTD")
			})
			{
				if (rTDAttachSetupForm.ShowDialog() == DialogResult.OK)
				{
					this.ch1RTDConfig = rTDAttachSetupForm.RTDConfiguration1;
					this.ch2RTDConfig = rTDAttachSetupForm.RTDConfiguration2;
					this.SetRTDInfo(this.ch1RTDConfig, this.ch2RTDConfig);
					this.OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel.CHA_RTD, this.ch1RTDConfig, DRADETO.Module.Electric.ElectricalChannel.CHB_RTD, this.ch2RTDConfig);
				}
			}
		}

		/// <summary>
		/// Same flow as the RTD button, but with the two thermocouple parameter objects.
		/// </summary>
		private void btnTCSetup_Click(object sender, EventArgs e)
		{
			using (TCAttachSetupForm tCAttachSetupForm = new TCAttachSetupForm(this.ch1TCConfig, this.ch2TCConfig)
			{
				Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Sensor_TC")
			})
			{
				if (tCAttachSetupForm.ShowDialog() == DialogResult.OK)
				{
					this.ch1TCConfig = tCAttachSetupForm.TCConfiguration1;
					this.ch2TCConfig = tCAttachSetupForm.TCConfiguration2;
					this.SetTCInfo(this.ch1TCConfig, this.ch2TCConfig);
					this.OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel.CHA_TC, this.ch1TCConfig, DRADETO.Module.Electric.ElectricalChannel.CHB_TC, this.ch2TCConfig);
				}
			}
		}

		private void btnmASetup_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Only channel A's voltage configuration is edited. Channel B gets new Dual-group
		/// VoltageParams with the same Type as channel A.
		/// </summary>
		private void btnVoltSetup_Click(object sender, EventArgs e)
		{
			using (VoltSetupForm voltSetupForm = new VoltSetupForm(this.voltConfig)
			{
				Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Setup_VoltRangeSelect")
			})
			{
				if (voltSetupForm.ShowDialog() == DialogResult.OK)
				{
					this.voltConfig = voltSetupForm.CurrentVoltConfig;
					this.SetVoltParams(this.voltConfig);
					this.OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel.CHA_V, this.voltConfig, DRADETO.Module.Electric.ElectricalChannel.CHB_V, new DRADETO.Module.Electric.Parameters.VoltageParams(DRADETO.Module.Electric.Enums.ChannelGroup.Dual, this.voltConfig.Type));
				}
			}
		}

		/// <summary>
		/// The sub-dialog edits channel A's switch parameters. Channel B gets new Dual-group,
		/// 2-wire SwitchParams with the same switch type.
		/// </summary>
		private void btnSwitchSetup_Click(object sender, EventArgs e)
		{
			using (SwitchSetupForm switchSetupForm = new SwitchSetupForm(this.switchConfig)
			{
				Title = DRADETO.Resources.StringsManager.GetString("DRADETO_SwitchTypes_RefTemperature")
			})
			{
				if (switchSetupForm.ShowDialog() == DialogResult.OK)
				{
					this.switchConfig = switchSetupForm.SWParam;
					this.SetSwitchParams(this.switchConfig);
					this.OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel.CHA_Switch, this.switchConfig, DRADETO.Module.Electric.ElectricalChannel.CHB_Switch, new DRADETO.Module.Electric.Parameters.SwitchParams(DRADETO.Module.Electric.Enums.ChannelGroup.Dual, DRADETO.Module.Electric.Wires._2, this.switchConfig.SwitchType));
				}
			}
		}

		private void btnHartSetup_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Channel 1 fills HeadText and TailAdditionalText, and channel 2 fills HeadSecondRowText
		/// and TailText. When both are null, the row is reset and disabled, and the second-row and
		/// additional texts are left untouched. When both are present, the row is enabled. When
		/// only one is present, Enabled keeps its previous value. Example: ch1 present and ch2 null
		/// gives head = ch1.ToString(), additional text = ch1's wire count, second row "RTD" and an
		/// empty tail.
		/// </summary>
		private void SetRTDInfo(DRADETO.Module.Electric.Parameters.RTDParams rcCH1, DRADETO.Module.Electric.Parameters.RTDParams rcCH2)
		{
			if (rcCH1 == null && rcCH2 == null)
			{
				this.lstRTD.HeadText = "RTD";
				this.lstRTD.TailText = string.Empty;
				this.lstRTD.Enabled = false;
				return;
			}
			if (rcCH1 != null && rcCH2 != null)
			{
				this.lstRTD.Enabled = true;
			}
			if (rcCH1 != null)
			{
				this.lstRTD.HeadText = rcCH1.ToString();
				this.lstRTD.TailAdditionalText = string.Format("{0}", rcCH1.Wire);
			}
			else
			{
				this.lstRTD.HeadText = "RTD";
				this.lstRTD.TailAdditionalText = string.Empty;
			}
			if (rcCH2 != null)
			{
				this.lstRTD.HeadSecondRowText = rcCH2.ToString();
				this.lstRTD.TailText = string.Format("{0}", rcCH2.Wire);
				return;
			}
			this.lstRTD.HeadSecondRowText = "RTD";
			this.lstRTD.TailText = string.Empty;
		}

		/// <summary>
		/// Unlike SetRTDInfo, this needs both channels; if either is null, the row is reset and
		/// disabled. For each channel, a Fixed CJC shows the localized fixed label, a comma, then
		/// FixedCelsius converted into the system temperature unit with that unit's name appended.
		/// Any other CJC type shows the localized auto label.
		/// </summary>
		private void SetTCInfo(DRADETO.Module.Electric.Parameters.TCParams tccCH1, DRADETO.Module.Electric.Parameters.TCParams tccCH2)
		{
			if (tccCH1 != null && tccCH2 != null)
			{
				this.lstTC.HeadText = tccCH1.Sensor.Name;
				if (tccCH1.CJCType == DRADETO.Module.Electric.CJCType.Fixed)
				{
					this.lstTC.TailAdditionalText = string.Format("{0},{1}{2}", DRADETO.Resources.StringsManager.GetString("DRADETO_Sensor_TCFixed"), SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(tccCH1.FixedCelsius, DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit), DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit.Name);
				}
				else
				{
					this.lstTC.TailAdditionalText = DRADETO.Resources.StringsManager.GetString("DRADETO_Sensor_TCAuto");
				}
				if (tccCH2.CJCType == DRADETO.Module.Electric.CJCType.Fixed)
				{
					this.lstTC.TailText = string.Format("{0},{1}{2}", DRADETO.Resources.StringsManager.GetString("DRADETO_Sensor_TCFixed"), SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(tccCH2.FixedCelsius, DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit), DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit.Name);
				}
				else
				{
					this.lstTC.TailText = DRADETO.Resources.StringsManager.GetString("DRADETO_Sensor_TCAuto");
				}
				this.lstTC.Enabled = true;
				return;
			}
			this.lstTC.HeadText = "TC";
			this.lstTC.TailText = string.Empty;
			this.lstTC.TailAdditionalText = string.Empty;
			this.lstTC.Enabled = false;
		}

		/// <summary>
		/// A null configuration leaves the voltage row's text as it was.
		/// </summary>
		private void SetVoltParams(DRADETO.Module.Electric.Parameters.VoltageParams voltageC)
		{
			if (voltageC != null)
			{
				this.lstVolt.TailText = voltageC.Name;
			}
		}

		/// <summary>
		/// The tail shows the localized "inside" string, and the additional tail text shows the
		/// switch type name.
		/// </summary>
		private void SetSwitchParams(DRADETO.Module.Electric.Parameters.SwitchParams switchParams)
		{
			if (switchParams != null)
			{
				this.lstSwitch.TailAdditionalText = switchParams.SwitchTypeName;
				this.lstSwitch.TailText = DRADETO.Resources.StringsManager.GetString("DRADETO_Sensor_Inside");
			}
		}

		/// <summary>
		/// A row tap applies the stored parameters as they are, without opening a setup dialog.
		/// </summary>
		private void lstRTD_Click(object sender, EventArgs e)
		{
			this.OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel.CHA_RTD, this.ch1RTDConfig, DRADETO.Module.Electric.ElectricalChannel.CHB_RTD, this.ch2RTDConfig);
		}

		private void lstTC_Click(object sender, EventArgs e)
		{
			this.OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel.CHA_TC, this.ch1TCConfig, DRADETO.Module.Electric.ElectricalChannel.CHB_TC, this.ch2TCConfig);
		}

		/// <summary>
		/// Channel B's mA parameters are always a new Dual-group, 2-wire set, whatever mAConfig
		/// holds.
		/// </summary>
		private void lstmA_Click(object sender, EventArgs e)
		{
			this.OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel.CHA_mA, this.mAConfig, DRADETO.Module.Electric.ElectricalChannel.CHB_mA, new DRADETO.Module.Electric.Parameters.mAParams(DRADETO.Module.Electric.Enums.ChannelGroup.Dual, DRADETO.Module.Electric.Wires._2));
		}

		/// <summary>
		/// Rebuilds channel B's voltage parameters from channel A's Type, as the voltage setup
		/// button does.
		/// </summary>
		private void lstVolt_Click(object sender, EventArgs e)
		{
			this.OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel.CHA_V, this.voltConfig, DRADETO.Module.Electric.ElectricalChannel.CHB_V, new DRADETO.Module.Electric.Parameters.VoltageParams(DRADETO.Module.Electric.Enums.ChannelGroup.Dual, this.voltConfig.Type));
		}

		/// <summary>
		/// Channel B gets a 2-wire Dual-group copy of channel A's switch type.
		/// </summary>
		private void lstSwitch_Click(object sender, EventArgs e)
		{
			this.OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel.CHA_Switch, this.switchConfig, DRADETO.Module.Electric.ElectricalChannel.CHB_Switch, new DRADETO.Module.Electric.Parameters.SwitchParams(DRADETO.Module.Electric.Enums.ChannelGroup.Dual, DRADETO.Module.Electric.Wires._2, this.switchConfig.SwitchType));
		}

		private void lstHart_Click(object sender, EventArgs e)
		{
			// The HART check in OnChannelSetupFinished looks at the item of the CHA_HART channel
			// passed here, so this path can switch the 24V supply on.
			this.OnChannelSetupFinished(DRADETO.Module.Electric.ElectricalChannel.CHA_HART, this.hartConfig, DRADETO.Module.Electric.ElectricalChannel.CHB_HART, new DRADETO.Module.Electric.Parameters.HartParams(DRADETO.Module.Electric.Enums.ChannelGroup.Dual, DRADETO.Module.Electric.Wires._2));
		}

		/// <summary>
		/// The designer container is disposed only on explicit disposal, not during finalization,
		/// before the base form releases its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Rows sit at x=5, stacked every 60 pixels from y=60 in this order: RTD, TC, mA, V,
		/// Switch, Hart. Each row is 530 wide with MarginRight 100, which leaves room for its setup
		/// button at x=434, one pixel lower. Both rows and buttons react through their Tapped
		/// events. The toolbar docked on the right supplies OK and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.btnVoltSetup = new DRADETO.Windows.Forms.ucButton();
			this.btnRTDSetup = new DRADETO.Windows.Forms.ucButton();
			this.btnTCSetup = new DRADETO.Windows.Forms.ucButton();
			this.btnHartSetup = new DRADETO.Windows.Forms.ucButton();
			this.btnSwitchSetup = new DRADETO.Windows.Forms.ucButton();
			this.btnmASetup = new DRADETO.Windows.Forms.ucButton();
			this.lstHart = new DRADETO.Windows.Forms.ucCheckListItem();
			this.lstSwitch = new DRADETO.Windows.Forms.ucCheckListItem();
			this.lstmA = new DRADETO.Windows.Forms.ucCheckListItem();
			this.lstTC = new DRADETO.Windows.Forms.ucCheckListItem();
			this.lstRTD = new DRADETO.Windows.Forms.ucCheckListItem();
			this.lstVolt = new DRADETO.Windows.Forms.ucCheckListItem();
			base.SuspendLayout();
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.OK_Cancel;
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 1;
			this.titleBar.Title = "";
			this.btnVoltSetup.Location = new System.Drawing.Point(434, 241);
			this.btnVoltSetup.Name = "btnVoltSetup";
			this.btnVoltSetup.Size = new System.Drawing.Size(100, 57);
			this.btnVoltSetup.TabIndex = 30;
			this.btnVoltSetup.TransParent = true;
			this.btnVoltSetup.Tapped += new System.EventHandler(this.btnVoltSetup_Click);
			this.btnRTDSetup.Location = new System.Drawing.Point(434, 61);
			this.btnRTDSetup.Name = "btnRTDSetup";
			this.btnRTDSetup.Size = new System.Drawing.Size(100, 57);
			this.btnRTDSetup.TabIndex = 31;
			this.btnRTDSetup.TransParent = true;
			this.btnRTDSetup.Tapped += new System.EventHandler(this.btnRTDSetup_Click);
			this.btnTCSetup.Location = new System.Drawing.Point(434, 121);
			this.btnTCSetup.Name = "btnTCSetup";
			this.btnTCSetup.Size = new System.Drawing.Size(100, 57);
			this.btnTCSetup.TabIndex = 32;
			this.btnTCSetup.TransParent = true;
			this.btnTCSetup.Tapped += new System.EventHandler(this.btnTCSetup_Click);
			this.btnHartSetup.Location = new System.Drawing.Point(434, 361);
			this.btnHartSetup.Name = "btnHartSetup";
			this.btnHartSetup.Size = new System.Drawing.Size(100, 57);
			this.btnHartSetup.TabIndex = 27;
			this.btnHartSetup.TransParent = true;
			this.btnHartSetup.Tapped += new System.EventHandler(this.btnHartSetup_Click);
			this.btnSwitchSetup.Location = new System.Drawing.Point(434, 301);
			this.btnSwitchSetup.Name = "btnSwitchSetup";
			this.btnSwitchSetup.Size = new System.Drawing.Size(100, 57);
			this.btnSwitchSetup.TabIndex = 28;
			this.btnSwitchSetup.TransParent = true;
			this.btnSwitchSetup.Tapped += new System.EventHandler(this.btnSwitchSetup_Click);
			this.btnmASetup.Location = new System.Drawing.Point(434, 181);
			this.btnmASetup.Name = "btnmASetup";
			this.btnmASetup.Size = new System.Drawing.Size(100, 57);
			this.btnmASetup.TabIndex = 29;
			this.btnmASetup.TransParent = true;
			this.btnmASetup.Tapped += new System.EventHandler(this.btnmASetup_Click);
			this.lstHart.HeadImageVisible = true;
			this.lstHart.HeadText = "Hart";
			this.lstHart.ItemChecked = false;
			this.lstHart.LocalizableHeadTextKeyword = "";
			this.lstHart.Location = new System.Drawing.Point(5, 360);
			this.lstHart.MarginRight = 100;
			this.lstHart.Name = "lstHart";
			this.lstHart.Size = new System.Drawing.Size(530, 60);
			this.lstHart.TabIndex = 37;
			this.lstHart.Text = "ucCheckListItem1";
			this.lstHart.Tapped += new System.EventHandler(this.lstHart_Click);
			this.lstSwitch.HeadImageVisible = true;
			this.lstSwitch.HeadText = "Switch";
			this.lstSwitch.ItemChecked = false;
			this.lstSwitch.LocalizableHeadTextKeyword = "";
			this.lstSwitch.Location = new System.Drawing.Point(5, 300);
			this.lstSwitch.MarginRight = 100;
			this.lstSwitch.Name = "lstSwitch";
			this.lstSwitch.Size = new System.Drawing.Size(530, 60);
			this.lstSwitch.TabIndex = 36;
			this.lstSwitch.Text = "ucCheckListItem1";
			this.lstSwitch.Tapped += new System.EventHandler(this.lstSwitch_Click);
			this.lstmA.HeadImageVisible = true;
			this.lstmA.HeadText = "mA";
			this.lstmA.ItemChecked = false;
			this.lstmA.LocalizableHeadTextKeyword = "";
			this.lstmA.Location = new System.Drawing.Point(5, 180);
			this.lstmA.MarginRight = 100;
			this.lstmA.Name = "lstmA";
			this.lstmA.Size = new System.Drawing.Size(530, 60);
			this.lstmA.TabIndex = 35;
			this.lstmA.Text = "ucCheckListItem1";
			this.lstmA.Tapped += new System.EventHandler(this.lstmA_Click);
			this.lstTC.HeadImageVisible = true;
			this.lstTC.HeadText = "TC";
			this.lstTC.ItemChecked = false;
			this.lstTC.LocalizableHeadTextKeyword = "";
			this.lstTC.Location = new System.Drawing.Point(5, 120);
			this.lstTC.MarginRight = 100;
			this.lstTC.Name = "lstTC";
			this.lstTC.Size = new System.Drawing.Size(530, 60);
			this.lstTC.TabIndex = 34;
			this.lstTC.Text = "ucCheckListItem1";
			this.lstTC.Tapped += new System.EventHandler(this.lstTC_Click);
			this.lstRTD.HeadImageVisible = true;
			this.lstRTD.HeadText = "RTD";
			this.lstRTD.ItemChecked = false;
			this.lstRTD.LocalizableHeadTextKeyword = "";
			this.lstRTD.Location = new System.Drawing.Point(5, 60);
			this.lstRTD.MarginRight = 100;
			this.lstRTD.Name = "lstRTD";
			this.lstRTD.Size = new System.Drawing.Size(530, 60);
			this.lstRTD.TabIndex = 33;
			this.lstRTD.Text = "ucCheckListItem1";
			this.lstRTD.Tapped += new System.EventHandler(this.lstRTD_Click);
			this.lstVolt.HeadImageVisible = true;
			this.lstVolt.HeadText = "V";
			this.lstVolt.ItemChecked = false;
			this.lstVolt.LocalizableHeadTextKeyword = "";
			this.lstVolt.Location = new System.Drawing.Point(5, 240);
			this.lstVolt.MarginRight = 100;
			this.lstVolt.Name = "lstVolt";
			this.lstVolt.Size = new System.Drawing.Size(530, 60);
			this.lstVolt.TabIndex = 38;
			this.lstVolt.Text = "ucCheckListItem1";
			this.lstVolt.Tapped += new System.EventHandler(this.lstVolt_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(640, 480);
			base.Controls.Add(this.titleBar);
			base.Controls.Add(this.toolBar);
			base.Controls.Add(this.btnVoltSetup);
			base.Controls.Add(this.btnRTDSetup);
			base.Controls.Add(this.btnTCSetup);
			base.Controls.Add(this.btnHartSetup);
			base.Controls.Add(this.btnSwitchSetup);
			base.Controls.Add(this.btnmASetup);
			base.Controls.Add(this.lstHart);
			base.Controls.Add(this.lstSwitch);
			base.Controls.Add(this.lstmA);
			base.Controls.Add(this.lstTC);
			base.Controls.Add(this.lstRTD);
			base.Controls.Add(this.lstVolt);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.Name = "ChannelDualAttachSelectForm";
			this.Text = "ChannelDualAttachSelectForm";
			base.ResumeLayout(false);
		}
	}
}
