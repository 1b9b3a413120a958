/*
 * Routes log text to debug output, an error message box or a status bar, according to flag bits in
 * a channel value. The constructor subscribes the pointer-based GeneralLog to GeneralLogEvent.
 * That overload decodes native Unicode text and passes non-empty strings to the string overload,
 * which checks each output bit separately. Status bar updates need both ChangeStatusEvent and the
 * StatusBar to be set.
 */
namespace DRADETO.SDC
{
	using System;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	/// <summary>
	/// SDCLogSupport and callback
	/// </summary>
	public class SDCLogSupport : SDCModule.SDCSupportModule.ISDCLogSupport
	{
		private StatusBar SDCStatus;

		public ChangeStatusEventHandler ChangeStatusEvent = null;

		private SDCModule.SDCSupportModule.GeneralLogEventHandler generalLogEvent;
		public SDCModule.SDCSupportModule.GeneralLogEventHandler GeneralLogEvent
		{
			get { return this.generalLogEvent; }
			set { this.generalLogEvent = value; }
		}

		#region Log
		/// <summary>
		/// Native entry point taking a log flag word; LogSetup and LogExit both pass 0.
		/// </summary>
		[DllImport("SDCDll.dll", EntryPoint = "PermitLog")]
		static extern private void PermitLog(uint logFlag);

		/// <summary>
		/// Setup to log setup.
		/// </summary>
		public void LogSetup()
		{
			PermitLog(0);
		}


		/// <summary>
		/// LogExit
		/// </summary>
		public void LogExit()
		{
			PermitLog(0);
		}

		#endregion

		/// <summary>
		/// SDCLogSupport
		/// </summary>
		public SDCLogSupport(StatusBar statusBar)
		{
			// Because generalLogEvent starts null, GeneralLog is the only subscriber until other
			// handlers are added.
			GeneralLogEvent += new SDCModule.SDCSupportModule.GeneralLogEventHandler(GeneralLog);

			SDCStatus = statusBar;
		}

		/// <summary>
		/// GeneralLog
		/// </summary>
		public int GeneralLog(int channel, IntPtr generalStringPtr, IntPtr specialStringPtr)
		{	
			// Reads a null-terminated UTF-16 string; empty text is dropped, and 0 is returned in
			// every case.
			string str = Marshal.PtrToStringUni(generalStringPtr);
			if (str.Length > 0)
			{
				GeneralLog(channel, str);
			}

			return 0;
		}

		/// <summary>
		/// GeneralLog
		/// </summary>
		public void GeneralLog(int channel, string logString)
		{
			// The channel is a bit mask, so one call can reach several outputs: DEBUGOUTPUT plus
			// POPUP both writes the line and shows the box.
			if ((logString.Length > 0) && ((channel & (int)LogFlags.DEBUGOUTPUT) != 0))
			{
				Debug.WriteLine(logString);
			}

			if ((logString.Length > 0) && ((channel & (int)LogFlags.POPUP) != 0))
			{
				MessageBox.Show(logString, "SDCModule ERROR");
			}

			// Unlike the other two outputs, an empty string still reaches the status bar.
			if ((channel & (int)LogFlags.STATUSBAR) != 0)
			{
				if (ChangeStatusEvent != null && SDCStatus != null)
				{
					// Invoke runs the handler on the thread that created the status bar.
					SDCStatus.Invoke(ChangeStatusEvent, new object[] { logString });
				}
			}
			return;
		}
	}

	/// <summary>
	/// ChangeStatusEventHandler
	/// </summary>
	public delegate void ChangeStatusEventHandler(string statusMessage);

	/// <summary>
	/// OnSynchronizeXmlHartParamsEventHandler
	/// </summary>
	public delegate void OnSynchronizeXmlHartParamsEventHandler(bool isSynchronizing);
	/// <summary>
	/// OnZOrderChangedEventHandler
	/// </summary>
	public delegate void OnZOrderChangedEventHandler();

}
