namespace DRADETO.Module.Electric
{
    /// <summary>
    /// 电测板电源电压: the rails of the electrical board as its power status reports them (V).
    /// </summary>
    public class ElectricityVoltageValue
    {
        public ElectricityVoltageValue(float[] rails)
        {
            V24Value = rails[0];
            PositiveV5 = rails[1];
            NegativeV5 = rails[2];
            PositiveV2_5 = rails[3];
            NegativeV2_5 = rails[4];
            V5_8 = rails[5];
            ChaV24Value = rails[6];
            ChbV24Value = rails[7];
        }

        public float PositiveV5 { get; private set; }
        public float NegativeV5 { get; private set; }
        public float PositiveV2_5 { get; private set; }
        public float NegativeV2_5 { get; private set; }
        public float ChaV24Value { get; private set; }
        public float ChbV24Value { get; private set; }
        public float V5_8 { get; private set; }

        /// <summary>
        /// The +24 V supply before it is switched to the channels.
        /// </summary>
        public float V24Value { get; private set; }
    }
}
