/*
 * Holds one ComplexType per checked quantity of a board, thirty slots in all, with no logic beyond
 * plain get and set. A field initializer fills each slot with a ComplexType from the parameterless
 * constructor, so a new object already has a value in every slot before any setter runs. Setters
 * store what they are given without checks, and getters return the last stored value, so a reader
 * sees whatever the most recent writer put there. Unlike StatesOfControllerBoardLT, this class
 * declares no base class.
 */
using DRADETO.Diagnosis;
using DRADETO.UI.SmartDiagnosisCenter.NewTypes;

namespace DRADETO.UI.SmartDiagnosisCenter
{
    /// <summary>
    /// Slots come in groups: supply levels first, then single readings with no suffix, then
    /// per-channel pairs that differ only by the CH1 or CH2 suffix.
    /// </summary>
    public class StatesOfElectricBoard
    {
        /// <summary>
        /// The total 24V slot sits apart from the two per-channel 24V slots that follow. The three
        /// are independent fields, and none is computed from the others.
        /// </summary>
        private ComplexType stateOfTotal24V = new ComplexType();

        public ComplexType StateOfTotal24V
        {
            get { return stateOfTotal24V; }
            set { stateOfTotal24V = value; }
        }
        /// <summary>
        /// The CH1 and CH2 slots are separate fields, so writing one channel never changes the
        /// other.
        /// </summary>
        private ComplexType stateOf24VOfCH1 = new ComplexType();

        public ComplexType StateOf24VOfCH1
        {
            get { return stateOf24VOfCH1; }
            set { stateOf24VOfCH1 = value; }
        }
        private ComplexType stateOf24VOfCH2 = new ComplexType();

        public ComplexType StateOf24VOfCH2
        {
            get { return stateOf24VOfCH2; }
            set { stateOf24VOfCH2 = value; }
        }
        /// <summary>
        /// The next five slots, from 5V to 5_8V, are each their own field. The Neg slots are not
        /// derived from their positive counterparts and must be set on their own.
        /// </summary>
        private ComplexType stateOf5V = new ComplexType();

        public ComplexType StateOf5V
        {
            get { return stateOf5V; }
            set { stateOf5V = value; }
        }
        private ComplexType stateOfNeg5V = new ComplexType();

        public ComplexType StateOfNeg5V
        {
            get { return stateOfNeg5V; }
            set { stateOfNeg5V = value; }
        }
        private ComplexType stateOf2_5V = new ComplexType();

        public ComplexType StateOf2_5V
        {
            get { return stateOf2_5V; }
            set { stateOf2_5V = value; }
        }
        private ComplexType stateOfNeg2_5V = new ComplexType();

        public ComplexType StateOfNeg2_5V
        {
            get { return stateOfNeg2_5V; }
            set { stateOfNeg2_5V = value; }
        }
        private ComplexType stateOf5_8V = new ComplexType();

        public ComplexType StateOf5_8V
        {
            get { return stateOf5_8V; }
            set { stateOf5_8V = value; }
        }

        /// <summary>
        /// StateOfHart and StateOfRef are single slots with no channel suffix, unlike most of the
        /// later groups.
        /// </summary>
        private ComplexType stateOfHart = new ComplexType();
        public ComplexType StateOfHart
        {
            get { return stateOfHart; }
            set { stateOfHart = value; }
        }

        private ComplexType stateOfRef = new ComplexType();
        public ComplexType StateOfRef
        {
            get { return stateOfRef; }
            set { stateOfRef = value; }
        }

        /// <summary>
        /// The two TC slots are kept side by side, but nothing here links one reading to the other.
        /// </summary>
        private ComplexType stateOfMVOfTC = new ComplexType();
        public ComplexType StateOfMVOfTC
        {
            get { return stateOfMVOfTC; }
            set { stateOfMVOfTC = value; }
        }
        private ComplexType stateOfColdOfTC = new ComplexType();
        public ComplexType StateOfColdOfTC
        {
            get { return stateOfColdOfTC; }
            set { stateOfColdOfTC = value; }
        }
        /// <summary>
        /// MA1 and MA2 use a bare numeric suffix instead of the CH1/CH2 form used elsewhere. They
        /// are still two independent slots.
        /// </summary>
        private ComplexType stateOfMA1 = new ComplexType();
        public ComplexType StateOfMA1
        {
            get { return stateOfMA1; }
            set { stateOfMA1 = value; }
        }
        private ComplexType stateOfMA2 = new ComplexType();
        public ComplexType StateOfMA2
        {
            get { return stateOfMA2; }
            set { stateOfMA2 = value; }
        }

        /// <summary>
        /// There are six 400Ohm slots: for each of the 2wire, 3wire and 4wire variants, one slot
        /// per channel, ordered CH1 then CH2.
        /// </summary>
        private ComplexType stateOf400Ohm2wireOfCH1 = new ComplexType();
        public ComplexType StateOf400Ohm2wireOfCH1
        {
            get { return stateOf400Ohm2wireOfCH1; }
            set { stateOf400Ohm2wireOfCH1 = value; }
        }
        private ComplexType stateOf400Ohm2wireOfCH2 = new ComplexType();
        public ComplexType StateOf400Ohm2wireOfCH2
        {
            get { return stateOf400Ohm2wireOfCH2; }
            set { stateOf400Ohm2wireOfCH2 = value; }
        }
        private ComplexType stateOf400Ohm3wireOfCH1 = new ComplexType();
        public ComplexType StateOf400Ohm3wireOfCH1
        {
            get { return stateOf400Ohm3wireOfCH1; }
            set { stateOf400Ohm3wireOfCH1 = value; }
        }
        private ComplexType stateOf400Ohm3wireOfCH2 = new ComplexType();
        public ComplexType StateOf400Ohm3wireOfCH2
        {
            get { return stateOf400Ohm3wireOfCH2; }
            set { stateOf400Ohm3wireOfCH2 = value; }
        }
        private ComplexType stateOf400Ohm4wireOfCH1 = new ComplexType();
        public ComplexType StateOf400Ohm4wireOfCH1
        {
            get { return stateOf400Ohm4wireOfCH1; }
            set { stateOf400Ohm4wireOfCH1 = value; }
        }
        private ComplexType stateOf400Ohm4wireOfCH2 = new ComplexType();
        public ComplexType StateOf400Ohm4wireOfCH2
        {
            get { return stateOf400Ohm4wireOfCH2; }
            set { stateOf400Ohm4wireOfCH2 = value; }
        }
        /// <summary>
        /// The 4KOhm block repeats the 400Ohm layout exactly, with six slots, so range, wire count
        /// and channel together pick one field from twelve combinations.
        /// </summary>
        private ComplexType stateOf4KOhm2wireOfCH1 = new ComplexType();
        public ComplexType StateOf4KOhm2wireOfCH1
        {
            get { return stateOf4KOhm2wireOfCH1; }
            set { stateOf4KOhm2wireOfCH1 = value; }
        }
        private ComplexType stateOf4KOhm2wireOfCH2 = new ComplexType();
        public ComplexType StateOf4KOhm2wireOfCH2
        {
            get { return stateOf4KOhm2wireOfCH2; }
            set { stateOf4KOhm2wireOfCH2 = value; }
        }
        private ComplexType stateOf4KOhm3wireOfCH1 = new ComplexType();
        public ComplexType StateOf4KOhm3wireOfCH1
        {
            get { return stateOf4KOhm3wireOfCH1; }
            set { stateOf4KOhm3wireOfCH1 = value; }
        }
        private ComplexType stateOf4KOhm3wireOfCH2 = new ComplexType();
        public ComplexType StateOf4KOhm3wireOfCH2
        {
            get { return stateOf4KOhm3wireOfCH2; }
            set { stateOf4KOhm3wireOfCH2 = value; }
        }
        private ComplexType stateOf4KOhm4wireOfCH1 = new ComplexType();
        public ComplexType StateOf4KOhm4wireOfCH1
        {
            get { return stateOf4KOhm4wireOfCH1; }
            set { stateOf4KOhm4wireOfCH1 = value; }
        }
        private ComplexType stateOf4KOhm4wireOfCH2 = new ComplexType();
        public ComplexType StateOf4KOhm4wireOfCH2
        {
            get { return stateOf4KOhm4wireOfCH2; }
            set { stateOf4KOhm4wireOfCH2 = value; }
        }

        /// <summary>
        /// V12 and V30 close the class with a CH1/CH2 pair each, four slots together.
        /// </summary>
        private ComplexType stateOfV12OfCH1 = new ComplexType();
        public ComplexType StateOfV12OfCH1
        {
            get { return stateOfV12OfCH1; }
            set { stateOfV12OfCH1 = value; }
        }
        private ComplexType stateOfV12OfCH2 = new ComplexType();
        public ComplexType StateOfV12OfCH2
        {
            get { return stateOfV12OfCH2; }
            set { stateOfV12OfCH2 = value; }
        }

        private ComplexType stateOfV30OfCH1 = new ComplexType();
        public ComplexType StateOfV30OfCH1
        {
            get { return stateOfV30OfCH1; }
            set { stateOfV30OfCH1 = value; }
        }
        private ComplexType stateOfV30OfCH2 = new ComplexType();
        public ComplexType StateOfV30OfCH2
        {
            get { return stateOfV30OfCH2; }
            set { stateOfV30OfCH2 = value; }
        }




    }
}
