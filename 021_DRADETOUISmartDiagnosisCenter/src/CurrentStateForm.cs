/*
 * Lists the board running-information screens and opens a separate diagnosis session. The
 * constructor shows or enables each list entry according to the electric module and controller
 * state. Each tap opens a modal form, which is disposed when it closes. The diagnosis entrance
 * pauses the running self-test and parks both electric channels while DiagnosisForm is open, then
 * puts them back. StatesOfSystem and StatesOfMainBoard are plain holders that group state values
 * per board.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Diagnosis;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.SmartDiagnosisCenter.DiagnosisFuncs;
using DRADETO.Windows.Forms;

using DRADETO.UI.Components;
namespace DRADETO.UI.SmartDiagnosisCenter
{
    public partial class CurrentStateForm : ucForm
    {
        /// <summary>
        /// Entry visibility is read once here, so a module that goes online or offline while the
        /// form is open is not reflected until the form is created again.
        /// </summary>
        public CurrentStateForm()
        {
            InitializeComponent();
            // The electric entry is hidden when Electricity is not enabled, and shown but disabled
            // when it is enabled but its entity is offline.
            liElectricalBoard.Visible=Electricity.Enabled;
            liElectricalBoard.Enabled=Electricity.Entity.IsOnline;
            // The controller entry is hidden entirely when the controller is offline, instead of
            // being shown disabled like the electric entry.
            liControlBoardRunningInfo.Visible = Module.Controller.Controller.Entity.IsOnline;
            toolBtnDiagnosisEntrance.Image = ImagesManager.Forward;
        }

        #region Diagnosis Entrance
        /// <summary>
        /// The order of steps matters: suspend the self-test, snapshot the channels, clear them,
        /// run the dialog, then undo each step in reverse.
        /// </summary>
        private void toolBtnDiagnosisEntrance_Click(object sender, EventArgs e)
        {
            SelfTestManager.SuspendRunningDiagnosis();
            // The current channels and their parameters are captured before LoadChannels replaces
            // them, because the second LoadChannels call needs these exact values to restore the
            // previous setup.
            var cha = Electricity.Entity.CHA;
            var chb = Electricity.Entity.CHB;
            var chaParams=cha.ChannelParams;
            var chbParams = chb.ChannelParams;
            // Both channels are set to their None values with empty parameters, so the diagnosis
            // dialog starts with no electric channel active.
            Electricity.Entity.LoadChannels(ElectricalChannel.CHA_None, ElectricChannelParams.Empty, ElectricalChannel.CHB_None,
                ElectricChannelParams.Empty);
            // ShowDialog blocks until the diagnosis form closes, so the restore steps below run
            // only after the user leaves diagnosis.
            using(var frm = new DiagnosisForm())
            {
                frm.ShowDialog();
            }
            // This command is sent after the dialog closes and before the channels are reloaded.
            Electricity.Commands.SetItemDiagnosis(255);
            Electricity.Entity.LoadChannels(cha, chaParams, chb, chbParams);
            // The running diagnosis is restarted last, after the channels are back in their
            // earlier state.
            SelfTestManager.StartRunningDiagnosis();
        }
        #endregion

        private void liControlBoardRunningInfo_Click(object sender, EventArgs e)
        {
            using (ControlBoardRunningInfoForm userCtrl = new ControlBoardRunningInfoForm())
                userCtrl.ShowDialog();
        }

        private void liMainBoardRunningInfo_Click(object sender, EventArgs e)
        {
            using (MainBoardRunningInfoForm userCtrl = new MainBoardRunningInfoForm())
                userCtrl.ShowDialog();
        }

        private void liElectricalBoard_Click(object sender, EventArgs e)
        {
            using (ElectricalBoardRunningInfoForm userCtrl = new ElectricalBoardRunningInfoForm())
            {
                // The dialog title is copied from the list entry's head text, so it shows the same
                // wording the user tapped.
                userCtrl.Title = liElectricalBoard.HeadText;
                userCtrl.ShowDialog();
            }
        }

    }

    /// <summary>
    /// The main board holder is always created here, while the controller and electric board
    /// holders come from the constructor arguments and can be null if null is passed.
    /// </summary>
    public class StatesOfSystem
    {
        public StatesOfSystem(StatesOfControllerBoard ctlerBoard, StatesOfElectricBoard elecBoard)
        {
            controllerBoard = ctlerBoard;
            electricBoard = elecBoard;
        }
        private StatesOfMainBoard mainBoard = new StatesOfMainBoard();
        public StatesOfMainBoard MainBoard
        {
            get { return mainBoard; }
            set { mainBoard = value; }
        }

        private StatesOfControllerBoard controllerBoard = null;
        public StatesOfControllerBoard ControllerBoard
        {
            get { return controllerBoard; }
            set { controllerBoard = value; }
        }

        private StatesOfElectricBoard electricBoard = null;
        public StatesOfElectricBoard ElectricBoard
        {
            get { return electricBoard; }
            set { electricBoard = value; }
        }
    }

    /// <summary>
    /// Each of the seven state values starts as a fresh ComplexType, so reading one gives a
    /// non-null object unless a caller sets it to null.
    /// </summary>
    public class StatesOfMainBoard
    {
        private NewTypes.ComplexType stateOf24V = new NewTypes.ComplexType();
        public NewTypes.ComplexType StateOf24V
        {
            get { return stateOf24V; }
            set { stateOf24V = value; }
        }
        private NewTypes.ComplexType stateOf5V = new NewTypes.ComplexType();
        public NewTypes.ComplexType StateOf5V
        {
            get { return stateOf5V; }
            set { stateOf5V = value; }
        }
        private NewTypes.ComplexType stateOf12V = new NewTypes.ComplexType();
        public NewTypes.ComplexType StateOf12V
        {
            get { return stateOf12V; }
            set { stateOf12V = value; }
        }

        private NewTypes.ComplexType stateOf3_3V = new NewTypes.ComplexType();
        public NewTypes.ComplexType StateOf3_3V
        {
            get { return stateOf3_3V; }
            set { stateOf3_3V = value; }
        }

        private NewTypes.ComplexType stateOfWifi = new NewTypes.ComplexType();
        public NewTypes.ComplexType StateOfWifi
        {
            get { return stateOfWifi; }
            set { stateOfWifi = value; }
        }
        private NewTypes.ComplexType stateOfBluetooth = new NewTypes.ComplexType();
        public NewTypes.ComplexType StateOfBluetooth
        {
            get { return stateOfBluetooth; }
            set { stateOfBluetooth = value; }
        }
        private NewTypes.ComplexType stateOfSDCard = new NewTypes.ComplexType();
        public NewTypes.ComplexType StateOfSDCard
        {
            get { return stateOfSDCard; }
            set { stateOfSDCard = value; }
        }
    }
}
