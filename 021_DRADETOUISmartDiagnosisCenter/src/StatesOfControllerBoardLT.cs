/*
 * Adds two more ComplexType state slots to StatesOfControllerBoard, for 30V and total DC current.
 * Each starts as a freshly constructed value, and its setter stores whatever it is given.
 */
using DRADETO.Diagnosis;
using DRADETO.UI.SmartDiagnosisCenter.NewTypes;

namespace DRADETO.UI.SmartDiagnosisCenter
{
    public class StatesOfControllerBoardLT : StatesOfControllerBoard
    {
        private ComplexType stateOf30V = new ComplexType();

        public ComplexType StateOf30V
        {
            get { return stateOf30V; }
            set { stateOf30V = value; }
        }

        private ComplexType stateOfTotalDCCurrent = new ComplexType();
        public ComplexType StateOfTotalDCCurrent
        {
            get { return stateOfTotalDCCurrent; }
            set { stateOfTotalDCCurrent = value; }
        }


    }
}
