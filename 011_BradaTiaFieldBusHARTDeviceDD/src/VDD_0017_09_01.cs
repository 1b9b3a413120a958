/*
 * Extends the VDD_0017_09_02 device with a sensor type name table of its own. Construction,
 * command parser registration and all device behaviour come from the base constructor and class.
 */
using System.Collections.Generic;

using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART.Common;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0017_09_01 : VDD_0017_09_02
    {
        #region Attributes
        /// <summary>
        /// Holds the same codes and names as the base table d, except that code 13 is missing; code
        /// 8 is missing from both.
        /// </summary>
        protected Dictionary<byte, string> supportSensors;
        #endregion

        #region Constructors
        public VDD_0017_09_01(DRADETO.FieldBus.HART.Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            supportSensors = new Dictionary<byte, string>()
            {
                { 0,"MV"    },
                { 1,"T/C E" },
                { 2,"T/C J" },
                { 3,"T/C K" },
                { 4,"T/C N" },
                { 5,"T/C T" },
                { 6,"T/C S" },
                { 7,"T/C R" },
                { 9,"JPT100"},
                { 10,"PT100D"},
                { 11,"PT200"},
                { 12,"OHM"}

            };
           
        }
        #endregion
    }
}
