/*
 * Describes one electrical input channel's configuration: its channel group, its wire count and
 * the item it measures, and maps these to a hardware channel code. Parse is the factory that picks
 * the parameter subtype for an item and stamps the item on it, because the item field is private
 * and never read from a profile. Save and Load persist the object through the profile library into
 * one of two files chosen by group. Equality looks only at group and wire, while the operators
 * also demand the same runtime type; Empty and IsNullOrEmpty rely on this to detect an
 * unconfigured instance.
 */
using System;
using SelreFen.IO.Profile;
using DRADETO.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Conversion;
using SelreFen.OS;
using DRADETO.Module.Electric.Enums;
using TemperatureSensor = SelreFen.Formulae.Temperature.TemperatureSensor;
namespace DRADETO.Module.Electric.Parameters
{
    /// <summary>
    /// Class ElectricChannelParams base class of TemperatureParams
    /// </summary>
    [iProfileContract]
    public class ElectricChannelParams
    {

        /// <summary>
        /// Gets or sets the wire count.
        /// </summary>
        [iProfileKey]
        public Wires Wire
        {
            get
            {
                return wire;
            }
            set
            {
                wire = value;
            }
        }

        /// <summary>
        /// Set only by Parse, Clone and Copy; it has no profile key, so Load leaves it as it was.
        /// </summary>
        private ElectricalChannelItem Item = ElectricalChannelItem.None;

        private Wires wire = Wires.Two;

        /// <summary>
        /// Profile paths under the configured profiles folder; Save and Load pick one of the two.
        /// </summary>
        public static readonly string CHAProfileName = string.Format(@"{0}\Electricity_A.config", FilePath.Profiles_Config);

        public static readonly string CHBProfileName = string.Format(@"{0}\Electricity_B.config", FilePath.Profiles_Config);
        
        public virtual ElectricalChannelCode ChannelCode
        {
            get
            {
                // Only the R400 and R4k items have codes here. Example: Item R4k, Wire Three and
                // group CHA give Ch_R4kIn_A_3, and any group other than CHA takes the B code.
                // Other items, or a wire value outside Two to Four, end at None.
                switch (Item)
                {
                    case ElectricalChannelItem.R400:
                        switch (Wire)
                        {
                            case Wires.Two:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.Ch_R400In_A_2 : ElectricalChannelCode.Ch_R400In_B_2;
                            case Wires.Three:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.Ch_R400In_A_3 : ElectricalChannelCode.Ch_R400In_B_3;
                            case Wires.Four:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.Ch_R400In_A_4 : ElectricalChannelCode.Ch_R400In_B_4;
                        }
                        break;
                    case ElectricalChannelItem.R4k:
                        switch (Wire)
                        {
                            case Wires.Two:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.Ch_R4kIn_A_2 : ElectricalChannelCode.Ch_R4kIn_B_2;
                            case Wires.Three:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.Ch_R4kIn_A_3 : ElectricalChannelCode.Ch_R4kIn_B_3;
                            case Wires.Four:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.Ch_R4kIn_A_4 : ElectricalChannelCode.Ch_R4kIn_B_4;
                        }
                        break;
                }
                return ElectricalChannelCode.None;
            }
        }

        public virtual ElectricalChannelCode SecondChannelCode
        {
            get
            {
                return ElectricalChannelCode.None;
            }
        }

        private ChannelGroup _isCHAGroup = ChannelGroup.CHA;

        public ChannelGroup IsCHAGroup
        {
            get { return _isCHAGroup; }
            // Settable only inside the assembly, so outside code fixes the group through a
            // constructor, Parse or Copy.
            internal set { _isCHAGroup = value; }
        }

        /// <summary>
        /// Leaves group CHA and wire Two from the field initializers; Empty is built with this.
        /// </summary>
        protected ElectricChannelParams() 
        { 
        }

        public ElectricChannelParams(ChannelGroup isChaGroup)
        {
            IsCHAGroup = isChaGroup;
        }

        public ElectricChannelParams(ChannelGroup isChaGroup, Wires wire)
            : this(isChaGroup)
        {
            Wire = wire;
        }

        public virtual bool Save()
        {
            // Skipped at design time. The CHA file is used when the group is CHA or
            // ElectricitySettings.ElectricChannelsAttached is set; only a non-CHA group with
            // detached channels uses the CHB file. Every path that returns gives true.
            if (!Utility.IsDesignTime)
                iProfile.Save(IsCHAGroup == ChannelGroup.CHA | ElectricitySettings.ElectricChannelsAttached ? CHAProfileName : CHBProfileName, (object)this);
            return true;
        }

        public virtual bool Load()
        {
            // Chooses the file by the same rule as Save, so an object reads back what an object of
            // the same group wrote.
            if (!Utility.IsDesignTime)
                iProfile.Load(IsCHAGroup == ChannelGroup.CHA | ElectricitySettings.ElectricChannelsAttached ? CHAProfileName : CHBProfileName, (object)this);
            return true;
        }

        /// <summary>
        /// Gets a clone version.
        /// </summary>
        /// <returns>Cloned profile object</returns>
        public virtual ElectricChannelParams Clone()
        {
            // Builds a plain ElectricChannelParams with the same group, wire and item; the private
            // item is copied by hand because no constructor takes it.
            ElectricChannelParams clone = new ElectricChannelParams(IsCHAGroup,Wire);
            clone.Item = Item;
            return clone;
        }

        public virtual ElectricChannelParams Copy(ChannelGroup isCHAGroup)
        {
            // Same as Clone except that the group is replaced, e.g. turning an A-side
            // configuration into a B-side one with the same wire and item.
            ElectricChannelParams copy = new ElectricChannelParams(isCHAGroup, Wire);
            copy.Item = Item;
            return copy;
        }

        /// <summary>
        /// Built with the protected constructor: group CHA, wire Two, item None.
        /// </summary>
        public static ElectricChannelParams Empty = new ElectricChannelParams();

        public static bool IsNullOrEmpty(ElectricChannelParams config)
        {
            // Uses the overloaded ==, so any group A two-wire instance of this exact type with no
            // item also counts as empty.
            if (config == null || (config == Empty && config.Item == Empty.Item))
                return true;
            return false;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Empty when no item is set; otherwise the wire enum's numeric value followed by W.
            return Item == ElectricalChannelItem.None ? string.Empty : string.Format("{0}W", (int)Wire);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ElectricChannelParams target = obj as ElectricChannelParams;
            if (target != null)
                if (IsCHAGroup == target.IsCHAGroup && Wire == target.Wire) return true;
            return false;
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="config1">The config1.</param>
        /// <param name="config2">The config2.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(ElectricChannelParams config1, ElectricChannelParams config2)
        {
            // The casts to object avoid recursing into this operator; two nulls are equal, one
            // null is not.
            if ((object)config1 == null || (object)config2 == null)
                return (object)config1 == (object)config2;
            // Different runtime types are unequal even when group and wire match, so an RTDParams
            // never equals a plain ElectricChannelParams.
            if (config1.GetType() == config2.GetType())
                return config1.Equals(config2);
            return false;
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="config1">The config1.</param>
        /// <param name="config2">The config2.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(ElectricChannelParams config1, ElectricChannelParams config2)
        {
            if ((object)config1 == null || (object)config2 == null)
                return (object)config1 != (object)config2;
            if (config1.GetType() == config2.GetType())
                return !config1.Equals(config2);
            return true;
        }

        /// <summary>
        /// Creates the ElectricChannelParams object for a channel item with two wires.
        /// </summary>
        /// <param name="item">The channel item.</param>
        /// <param name="isCHAGroup">The channel group.</param>
        /// <returns>Created ElectricChannelParams object.</returns>
        public static ElectricChannelParams Parse(ElectricalChannelItem item, ChannelGroup isCHAGroup)
        {
            // Defaults to two wires.
            return Parse(item, isCHAGroup, Wires.Two);
        }

        /// <summary>
        /// Creates the ElectricChannelParams object for a channel item.
        /// </summary>
        /// <param name="item">The channel item.</param>
        /// <param name="isCHAGroup">The channel group.</param>
        /// <param name="wire">The wire count.</param>
        /// <returns>Created ElectricChannelParams object.</returns>
        public static ElectricChannelParams Parse(ElectricalChannelItem item, ChannelGroup isCHAGroup, Wires wire)
        {
            // Starts from a plain instance, so items with no case here, including R400 and R4k,
            // keep the base type and still get a channel code.
            ElectricChannelParams result = new ElectricChannelParams(isCHAGroup, wire);
            switch (item)
            {
                case ElectricalChannelItem.HART:
                    result = new HartParams(isCHAGroup, wire);
                    break;
                case ElectricalChannelItem.mA:
                    result = new mAParams(isCHAGroup, wire);
                    break;
                case ElectricalChannelItem.mV:
                    result = new mVParams(isCHAGroup, wire);
                    break;
                case ElectricalChannelItem.RTD:
                    result = new RTDParams(isCHAGroup, wire);
                    break;
                case ElectricalChannelItem.Switch:
                    result = new SwitchParams(isCHAGroup, wire);
                    break;
                case ElectricalChannelItem.TC:
                    // The TC and V subtypes are built from the group alone, so the wire argument
                    // is not applied to them.
                    result = new TCParams(isCHAGroup);
                    break;
                case ElectricalChannelItem.V: 
                    result = new VoltageParams (isCHAGroup );
                    break;
                default: break;
            }
            // The item is stamped after construction because it is private to the base class.
            // Example: Parse(RTD, CHB) yields an RTDParams with group CHB, wire Two and Item RTD.
            result.Item = item;
            return result;
        }
    }
}
