/*
 * Mutable holder for the four float values of a manual control request, set through the
 * constructor or through plain properties with no range checks.
 */
namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    // Manual parameter
    public class manualParam
    {
        private float _highOutput;
        private float _lowOutput;
        private float _fanRatio;
        private float _airValue;
        public float highOutput { 
            get { return _highOutput; }
            set { _highOutput = value; }
        }
        public float lowOutput
        {
            get { return _lowOutput; }
            set { _lowOutput = value; }
        }
        public float fanRatio
        {
            get { return _fanRatio; }
            set { _fanRatio = value; }
        }
        public float airValue
        {
            get { return _airValue; }
            set { _airValue = value; }
        }
        /// <summary>
        /// Takes the arguments in the order high, low, fan, air; ManualControlForm creates it with
        /// all zeros.
        /// </summary>
        public manualParam(float high, float low, float fan, float air)
        {
            highOutput = high;
            lowOutput = low;
            fanRatio = fan;
            airValue = air;
        }
    }
}
