/*
 * Gives the shared base for dial-type thermometers with up to two contacts. It holds the contact
 * count, each contact's setpoint and test band, and the scale interval. It passes the single range
 * to TInstrument for both of its range arguments. Subclasses such as the bimetallic, filled-system
 * and digital gauge instruments add little or nothing. Each one chooses its own stored record type
 * in ConverToDIInstrument and rebuilds from it through the protected record constructor. Edit here
 * copies the contact data, and a subclass Edit calls it before copying its own fields.
 */
using System;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// A thermometer that indicates on a scale and may have one or two contacts (temperature
    /// controllers, thermometers for transformer windings, digital gauges): the scale interval
    /// and, per contact, its setpoint and the band the block ramps through to test it.
    /// </summary>
    public abstract class TContactThermometerInstrument : TInstrument
    {
        /// <summary>
        /// Accuracy classes in ascending order.
        /// </summary>
        public static readonly double[] AccuracyArray = new double[] { 0.5, 1, 1.5, 2, 2.5, 4 };

        /// <summary>
        /// Both contacts' values are kept whatever the count, so second-contact data remains stored
        /// when the count is 1.
        /// </summary>
        public int ContactCount { get; set; }

        public double FirstContact { get; set; }

        /// <summary>
        /// FirstContactLower and FirstContactUpper are kept as given; nothing here orders them or
        /// checks them against FirstContact.
        /// </summary>
        public double FirstContactLower { get; set; }

        public double FirstContactUpper { get; set; }

        public double SecondContact { get; set; }

        public double SecondContactLower { get; set; }

        public double SecondContactUpper { get; set; }

        /// <summary>
        /// A separate property from SurfaceInstrument.ScaleInterval, so code handling both kinds
        /// must read each one by its own type.
        /// </summary>
        public double ScaleInterval { get; set; }

        protected TContactThermometerInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange range, string accuracy, TErrorDataInfo errorDataInfo, DateTime createTime, DateTime updateTime,
            int contactCount, double firstContact, double firstContactLower, double firstContactUpper,
            double secondContact, double secondContactLower, double secondContactUpper, double scaleInterval, double resolution)
            : base(category, name, sn, location, owner, note, creationFlag, range, range, null, accuracy,
                   errorDataInfo, createTime, updateTime, resolution)
        {
            ContactCount = contactCount;
            FirstContact = firstContact;
            FirstContactLower = firstContactLower;
            FirstContactUpper = firstContactUpper;
            SecondContact = secondContact;
            SecondContactLower = secondContactLower;
            SecondContactUpper = secondContactUpper;
            ScaleInterval = scaleInterval;
        }

        /// <summary>
        /// Restores the contact fields from the shared record base, so every subclass's stored
        /// record carries them.
        /// </summary>
        protected TContactThermometerInstrument(DIContactThermometerInstrument di)
            : base(di)
        {
            ContactCount = di.ContactCount;
            FirstContact = di.FirstContact;
            FirstContactLower = di.FirstContactLower;
            FirstContactUpper = di.FirstContactUpper;
            SecondContact = di.SecondContact;
            SecondContactLower = di.SecondContactLower;
            SecondContactUpper = di.SecondContactUpper;
            ScaleInterval = di.ScaleInterval;
        }

        /// <summary>
        /// The contact data is copied from any contact thermometer source. A bimetallic source
        /// therefore also updates a digital gauge's contacts, while the gauge's analog fields stay
        /// unchanged.
        /// </summary>
        public override void Edit(TInstrument srcInstrument)
        {
            base.Edit(srcInstrument);
            TContactThermometerInstrument src = srcInstrument as TContactThermometerInstrument;
            if (src != null)
            {
                ContactCount = src.ContactCount;
                FirstContact = src.FirstContact;
                FirstContactLower = src.FirstContactLower;
                FirstContactUpper = src.FirstContactUpper;
                SecondContact = src.SecondContact;
                SecondContactLower = src.SecondContactLower;
                SecondContactUpper = src.SecondContactUpper;
                ScaleInterval = src.ScaleInterval;
            }
        }
    }
}
