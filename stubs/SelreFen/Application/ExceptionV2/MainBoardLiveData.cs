// Replacement of the maker's framework SelreFen.Application.ExceptionV2: MainBoardLiveData, the
// main board's supply voltages sampled for its checks.
namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// The main board's supply voltages (V).
    /// </summary>
    public class MainBoardLiveData
    {
        public MainBoardLiveData(float sysVoltage, float voltage_5V, float voltage_3_3V, float voltage_12V)
        {
            this.SysVoltage = sysVoltage;
            this.Voltage_5V = voltage_5V;
            this.Voltage_3_3V = voltage_3_3V;
            this.Voltage_12V = voltage_12V;
        }

        public float SysVoltage { get; set; }
        public float Voltage_12V { get; set; }
        public float Voltage_5V { get; set; }
        public float Voltage_3_3V { get; set; }
    }
}
