/*
 * Stores a process result point in a form protobuf can serialize. Each measured value is split
 * into a double and a separate decimals count, because that is how the domain type
 * TProcessResultPoint holds it as a value with decimals. The constructor copies the input and
 * output setpoints from a TProcessResultPoint. It also copies four reading lists (input and three
 * outputs), flattening each into a pair of parallel arrays: values and decimals.
 * ConverToTResultPoint goes the other way and builds a new TProcessResultPoint from this object.
 * ProcessDirection is inherited from DIResultPoint rather than declared here.
 */
using DRADETO.Documenting.Results;

namespace DRADETO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// The numbers in the ProtoMember attributes (1–5 and 10–17) are the wire tags. Changing or
    /// reusing one makes data serialized earlier read into the wrong member.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    public class DIProcessResultPoint : DIResultPoint
    {

        private int _ReadingCount;

        /// <summary>
        /// Reading Count
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public int ReadingCount { get { return _ReadingCount; } set { _ReadingCount = value; } }

        /// <summary>
        /// NaN rather than 0 marks an input setpoint that has not been assigned, since 0 can be a
        /// real setpoint.
        /// </summary>
        private double _InputValue = double.NaN;

        /// <summary>
        /// Input Setpoint
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(2, IsRequired = true)]
        public double InputValue { get { return _InputValue; } set { _InputValue = value; } }

        private int _InputDecimals;

        /// <summary>
        /// Input Decimals
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(3, IsRequired = true)]
        public int InputDecimals { get { return _InputDecimals; } set { _InputDecimals = value; } }

        /// <summary>
        /// Like InputValue, NaN means no output setpoint has been assigned yet.
        /// </summary>
        private double _OutputValue = double.NaN;

        /// <summary>
        /// Output Setpoint
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(4, IsRequired = true)]
        public double OutputValue { get { return _OutputValue; } set { _OutputValue = value; } }

        private int _OutputDecimals;

        /// <summary>
        /// Output decimals
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(5, IsRequired = true)]
        public int OutputDecimals { get { return _OutputDecimals; } set { _OutputDecimals = value; } }

        /////////////////////////////   PROCESS LECTURAS   ///////////////////////////
        public double[] _InputProcessValues = null;
        
        /// <summary>
        /// This stays null when the source has no input readings. Consumers must check for null and
        /// not expect an empty array.
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(10, IsRequired = true)]
        public double[] InputProcessValues { get { return _InputProcessValues; } set { _InputProcessValues = value; } }

        /// <summary>
        /// Entry i holds the decimals for InputProcessValues[i]. The constructor allocates both
        /// arrays with the same length.
        /// </summary>
        private int[] _InputProccessDecimals = null;

        /// <summary>
        /// Input process decimals
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(11, IsRequired = true)]
        public int[] InputProccessDecimals { get { return _InputProccessDecimals; } set { _InputProccessDecimals = value; } }


        public double[] _OutputProcessValues = null;

        [ProtoBuf.ProtoMemberAttribute(12, IsRequired = true)]
        public double[] OutputProcessValues { get { return _OutputProcessValues; } set { _OutputProcessValues = value; } }

        private int[] _OutputProccessDecimals = null;

        /// <summary>
        /// Output decimals
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(13, IsRequired = true)]
        public int[] OutputProccessDecimals { get { return _OutputProccessDecimals; } set { _OutputProccessDecimals = value; } }


        public double[] _SecondOutputProcessValues = null;

        [ProtoBuf.ProtoMemberAttribute(14, IsRequired = true)]
        public double[] SecondOutputProcessValues { get { return _SecondOutputProcessValues; } set { _SecondOutputProcessValues = value; } }

        private int[] _SecondOutputProccessDecimals = null;

        /// <summary>
        /// Output decimals
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(15, IsRequired = true)]
        public int[] SecondOutputProccessDecimals { get { return _SecondOutputProccessDecimals; } set { _SecondOutputProccessDecimals = value; } }


        public double[] _ThirdOutputProcessValues = null;

        [ProtoBuf.ProtoMemberAttribute(16, IsRequired = true)]
        public double[] ThirdOutputProcessValues { get { return _ThirdOutputProcessValues; } set { _ThirdOutputProcessValues = value; } }

        private int[] _ThirdOutputProccessDecimals = null;

        /// <summary>
        /// Output decimals
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(17, IsRequired = true)]
        public int[] ThirdOutputProccessDecimals { get { return _ThirdOutputProccessDecimals; } set { _ThirdOutputProccessDecimals = value; } }

        public DIProcessResultPoint() { }

        public DIProcessResultPoint(TProcessResultPoint resultPoint)
            : base(resultPoint)
        {
            // Each setpoint TValue is split into its number and its decimals. For example, an
            // input of Value 4.0 with Decimals 3 gives InputValue 4.0 and InputDecimals 3.
            this.ReadingCount = resultPoint.ReadingCount;
            this.InputValue = resultPoint.InputValue.Value;
            this.InputDecimals = resultPoint.InputValue.Decimals;
            this.OutputValue = resultPoint.OutputValue.Value;
            this.OutputDecimals = resultPoint.OutputValue.Decimals;
            this.ProcessDirection = resultPoint.ProcessDirection;

            // One index is shared by all four copy loops. Each for statement resets it to 0, so
            // one block does not affect the next.
            int count = 0;

            // A null or empty list leaves both arrays null. A list of three readings yields a
            // values array and a decimals array, each of length 3, filled in matching order.
            if (resultPoint.InputProcessValues != null && resultPoint.InputProcessValues.Count > 0)
            {
                this.InputProcessValues = new double[resultPoint.InputProcessValues.Count];
                this.InputProccessDecimals = new int[resultPoint.InputProcessValues.Count];
                for (count = 0; count < resultPoint.InputProcessValues.Count; count++)
                {
                    this.InputProcessValues[count] = resultPoint.InputProcessValues[count].Value;
                    this.InputProccessDecimals[count] = resultPoint.InputProcessValues[count].Decimals;
                }
            }

            // The output readings follow the same rule: skipped when null or empty, otherwise
            // copied pairwise into OutputProcessValues and OutputProccessDecimals.
            if (resultPoint.OutputProcessValues != null && resultPoint.OutputProcessValues.Count > 0)
            {
                this.OutputProcessValues = new double[resultPoint.OutputProcessValues.Count];
                this.OutputProccessDecimals = new int[resultPoint.OutputProcessValues.Count];
                for (count = 0; count < resultPoint.OutputProcessValues.Count; count++)
                {
                    this.OutputProcessValues[count] = resultPoint.OutputProcessValues[count].Value;
                    this.OutputProccessDecimals[count] = resultPoint.OutputProcessValues[count].Decimals;
                }
            }

            // The second output list is flattened the same way, and its arrays stay null when the
            // source list is null or empty.
            if (resultPoint.SecondOutputProcessValues != null && resultPoint.SecondOutputProcessValues.Count > 0)
            {
                this.SecondOutputProcessValues = new double[resultPoint.SecondOutputProcessValues.Count];
                this.SecondOutputProccessDecimals = new int[resultPoint.SecondOutputProcessValues.Count];
                for (count = 0; count < resultPoint.SecondOutputProcessValues.Count; count++)
                {
                    this.SecondOutputProcessValues[count] = resultPoint.SecondOutputProcessValues[count].Value;
                    this.SecondOutputProccessDecimals[count] = resultPoint.SecondOutputProcessValues[count].Decimals;
                }
            }

            // The third output list is handled like the other three, giving
            // ThirdOutputProcessValues and ThirdOutputProccessDecimals of equal length.
            if (resultPoint.ThirdOutputProcessValues != null && resultPoint.ThirdOutputProcessValues.Count > 0)
            {
                this.ThirdOutputProcessValues = new double[resultPoint.ThirdOutputProcessValues.Count];
                this.ThirdOutputProccessDecimals = new int[resultPoint.ThirdOutputProcessValues.Count];
                for (count = 0; count < resultPoint.ThirdOutputProcessValues.Count; count++)
                {
                    this.ThirdOutputProcessValues[count] = resultPoint.ThirdOutputProcessValues[count].Value;
                    this.ThirdOutputProccessDecimals[count] = resultPoint.ThirdOutputProcessValues[count].Decimals;
                }
            }
        }

        /// <summary>
        /// Returns the domain object typed as its base TResultPoint, so the base serialized type
        /// can convert without knowing it is a process point.
        /// </summary>
        public override TResultPoint ConverToTResultPoint()
        {
            return new TProcessResultPoint(this);
        }
    }
}
