/*
 * Holds one reading from a reference device, with raw and cold variants, an online flag, a sensor
 * category and a tick counter. Only the Value setter checks its input.
 */
using DRADETO.Core.Module;



namespace DRADETO.Module.Electric
{
  public class CHRefMeasureValue
  {
    private bool _isRefOnline;
    private ReferenceSensorCategory _refStatus = ReferenceSensorCategory.Unknown;

    // Value from reference device.
    private float _value = float.NaN;
    /// <summary>
    /// These fields start as NaN and keep NaN if it is assigned, unlike Value.
    /// </summary>
    private float _valueRaw = float.NaN;
    private float _coldValue = float.NaN;
    private float _coldValueRaw = float.NaN;
    private uint _tickCounter;
    public bool IsRefOnline { get { return _isRefOnline; } set { _isRefOnline = value; } }
    public ReferenceSensorCategory RefSensorCategory { get { return _refStatus; } set { _refStatus = value; } }
    public float Value
    {
      get { return _value;}
      // Values of 10000 or more, NaN and either infinity are all stored as positive infinity, so
      // 12000 reads back as infinity while -5 is kept.
      set{ if ((value >= 10000f)|| float.IsNaN(value) || float.IsInfinity(value)) _value = float.PositiveInfinity; else _value = value;}
    }
    public float ValueRaw { get { return _valueRaw; } set { _valueRaw = value; } }
    public uint TickCounter { get { return _tickCounter; } set { _tickCounter = value; } }
    public float ColdValue { get { return _coldValue; } set { _coldValue = value; } }
    public float ColdValueRaw { get { return _coldValueRaw; } set { _coldValueRaw = value; } }
  }
}
