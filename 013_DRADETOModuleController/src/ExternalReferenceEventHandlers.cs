using SelreFen.SensorLib;
using DRADETO.Core.Module;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// Raised when the external reference sensor is plugged in or out.
    /// </summary>
    public delegate void OnlineStatusChangedHandler(ExternalReferenceChannel sender, bool isOnline);

    /// <summary>
    /// Raised when the parameters (the sensor) of the external reference change.
    /// </summary>
    public delegate void OnExtChannelParamsChangedHandler(ExternalReferenceChannel ch, ExternalRefTemperatureParams config);

    /// <summary>
    /// Asks the user which sensor was plugged in; gives the chosen sensor or null.
    /// </summary>
    public delegate TemperatureSensorInfo OnSensorSelectionUINotifyHandler(ExternalReferenceChannel sender);

    /// <summary>
    /// Tells the user the smart sensor's stored data do not match the library; gives the sensor to use or null.
    /// </summary>
    public delegate TemperatureSensorInfo OnSmartSensorInfoAbnormalUINotifyHandler(ExternalReferenceChannel sender, SmartReferenceSensorInfo exSensor);
}
