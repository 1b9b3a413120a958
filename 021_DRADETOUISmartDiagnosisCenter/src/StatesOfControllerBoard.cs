/*
 * Holds one state object for each board measurement the diagnosis checks. The base class covers
 * readings common to controller boards, and the HT subclass adds the 24 V and AC supply readings.
 * Every field starts as a new ComplexType, so a property is not null unless a caller sets it so.
 */
using DRADETO.Resources;
using DRADETO.UI.SmartDiagnosisCenter.NewTypes;

namespace DRADETO.UI.SmartDiagnosisCenter
{
	/// <summary>
	/// Its first six properties are named after the shared rows of the control-board page; the
	/// analog-switch, RTD and over-temperature states have no row there.
	/// </summary>
	public class StatesOfControllerBoard
	{
		public ComplexType StateOf12V { get { return stateOf12V; } set { stateOf12V = value; } }
		public ComplexType StateOf5_85V { get { return stateOf5_85V; } set { stateOf5_85V = value; } }
		public ComplexType StateOf5V { get { return stateOf5V; } set { stateOf5V = value; } }
		public ComplexType StateOfAirInletTem { get { return stateOfAirInletTem; } set { stateOfAirInletTem = value; } }
		public ComplexType StateOfBoardTem { get { return stateOfBoardTem; } set { stateOfBoardTem = value; } }
		public ComplexType StateOfDiffKThermocouple { get { return stateOfDiffKThermocouple; } set { stateOfDiffKThermocouple = value; } }
		public ComplexType StateOfAnalogSwitch { get { return stateOfAnalogSwitch; } set { stateOfAnalogSwitch = value; } }
		public ComplexType StateOfRTD { get { return stateOfRTD; } set { stateOfRTD = value; } }
		public ComplexType StateOfOverTemRange { get { return stateOfOverTemRange; } set { stateOfOverTemRange = value; } }

		/// <summary>
		/// Each backing field gets its own instance, so the states are never shared between
		/// properties or between objects.
		/// </summary>
		private ComplexType stateOf12V = new ComplexType();
		private ComplexType stateOf5_85V = new ComplexType();
		private ComplexType stateOf5V = new ComplexType();
		private ComplexType stateOfAirInletTem = new ComplexType();
		private ComplexType stateOfBoardTem = new ComplexType();
		private ComplexType stateOfDiffKThermocouple = new ComplexType();
		private ComplexType stateOfAnalogSwitch = new ComplexType();
		private ComplexType stateOfRTD = new ComplexType();
		private ComplexType stateOfOverTemRange = new ComplexType();
	}

	/// <summary>
	/// Adds the four states whose names match the rows the HTM branch adds on the control-board
	/// page.
	/// </summary>
	public class StatesOfControllerBoardHT : StatesOfControllerBoard
	{
		public ComplexType StateOf24V { get { return stateOf24V; } set { stateOf24V = value; } }
		public ComplexType StateOfACVoltage { get { return stateOfACVoltage; } set { stateOfACVoltage = value; } }
		public ComplexType StateOfACCurrent { get { return stateOfACCurrent; } set { stateOfACCurrent = value; } }
		public ComplexType StateOfACLineFrequency { get { return stateOfACLineFrequency; } set { stateOfACLineFrequency = value; } }

		/// <summary>
		/// Created per object like the base fields, so an HT instance holds thirteen separate
		/// states.
		/// </summary>
		private ComplexType stateOf24V = new ComplexType();
		private ComplexType stateOfACVoltage = new ComplexType();
		private ComplexType stateOfACCurrent = new ComplexType();
		private ComplexType stateOfACLineFrequency = new ComplexType();
	}
}
