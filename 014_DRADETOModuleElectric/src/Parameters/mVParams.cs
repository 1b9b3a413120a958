/*
 * Millivolt channel parameters that pick one of four channel codes from the electricity category
 * and the channel group, and build new copies that keep the same wiring.
 */
using DRADETO.Module.Electric.Enums;

namespace DRADETO.Module.Electric.Parameters {
	[SelreFen.IO.Profile.iProfileContract]
	public class mVParams : ElectricChannelParams {
		/// <summary>
		/// Overrides ElectricChannelParams.ChannelCode
		/// </summary>
		public override ElectricalChannelCode ChannelCode {
			get {
				// Example: a Normal category with group CHA gives MilliVoltageCHA, and any other
				// category with CHB gives MilliVoltageForStrainGageCHB. The category is read on
				// every get, not stored here.
				return (Electricity.Entity.Category == ElectricCategory.Normal) ? 
					(this.IsCHAGroup == ChannelGroup.CHA ?ElectricalChannelCode.MilliVoltageCHA : //mV - 0x02
					ElectricalChannelCode.MilliVoltageCHB): //mV - 0x03
					(this.IsCHAGroup == ChannelGroup.CHA ?ElectricalChannelCode.MilliVoltageForStrainGageCHA :
					ElectricalChannelCode.MilliVoltageForStrainGageCHB); 
			}
		}
	
		public mVParams(ChannelGroup ischaGroup, Wires wire) : base(ischaGroup, wire) {}

		/// <summary>
		/// Overrides ElectricChannelParams.Clone
		/// </summary>
		public override ElectricChannelParams Clone() {
			return new mVParams(this.IsCHAGroup, this.Wire);
		}

		/// <summary>
		/// Overrides ElectricChannelParams.Copy
		/// </summary>
		public override ElectricChannelParams Copy(ChannelGroup isCHAGroup) {
			// Unlike Clone, the group comes from the caller, so a CHA channel can be copied into
			// CHB and keep its wiring.
			return new mVParams(isCHAGroup, this.Wire);
		}
	}
}
