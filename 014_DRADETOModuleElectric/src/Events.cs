

/*
 * Delegate signatures for events raised by Electricity. Each passes the sender plus paired channel
 * A and B flags or readings, and the measuring form also passes both cold-junction temperatures.
 */
namespace DRADETO.Module.Electric
{
    public delegate void OnChannelChangedEventHandler(Electricity sender, bool isChAChanged, bool isChBChanged);
    public delegate void OnMeasureValueOverrangedEventHandler(Electricity sender, bool IsCHAOverrange, bool isCHBOverrange);
    public delegate void OnMeasuringValueChangedEventHandler(Electricity sender, double chAValue, double chBValue, double cjcATemperature, double cjcBTemperature);
    public delegate void OnSupply24VStateChangedEventHandler(Electricity sender, bool b24VState);
    public delegate void OnSystemExceptionOccurredEventHandler(Electricity sender, ElectricException exception);
}
