using System.Collections.Generic;
using DRADETO.FieldBus.HARTDD.Parser.Common;

namespace DRADETO.FieldBus.HART.Device
{
    /// <summary>
    /// A connected device with the parameters of its device description.
    /// </summary>
    public class HartDDDevice : HartCommonDevice
    {
        private readonly List<Param> _ParamList = new List<Param>();

        public HartDDDevice(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
        }

        /// <summary>
        /// Parameters of the device description.
        /// </summary>
        public List<Param> ParamList
        {
            get { return _ParamList; }
        }

        /// <summary>
        /// True when the device has a second sensor input.
        /// </summary>
        public virtual bool IsSecondSensorEnable
        {
            get { return false; }
        }

        /// <summary>
        /// The parameter of that name, or null.
        /// </summary>
        public Param FindParam(string name)
        {
            foreach (Param p in _ParamList)
            {
                if (p.Name == name)
                    return p;
            }
            return null;
        }
    }
}
