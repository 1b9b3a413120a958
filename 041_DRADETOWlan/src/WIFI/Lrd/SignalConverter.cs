namespace DRADETO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// Turns a received signal strength into the steps of the signal icons.
    /// </summary>
    public static class SignalConverter
    {
        /// <summary>
        /// The step of a signal in dBm: from -55 very good, from -65 good, from -75 low, from -85
        /// very low, below that none.
        /// </summary>
        public static SignalStrengths DBToStrength(int dbm)
        {
            if (dbm >= -55)
                return SignalStrengths.VeryGood;
            if (dbm >= -65)
                return SignalStrengths.Good;
            if (dbm >= -75)
                return SignalStrengths.Low;
            if (dbm >= -85)
                return SignalStrengths.VeryLow;
            return SignalStrengths.None;
        }
    }
}
