using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using SelreFen.Formulae.Temperature;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 外部参考的参数: the sensor on the external reference input (4-wire).
    /// </summary>
    public class ExternalRefTemperatureParams : RTDParams
    {
        public ExternalRefTemperatureParams(TemperatureSensor sensor)
            : base(ChannelGroup.CHRef, Wires.Four, sensor)
        {
        }
    }
}
