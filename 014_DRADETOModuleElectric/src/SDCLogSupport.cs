/*
 * Routes text from the native SDCDll into the LogHelper log. The constructor subscribes GeneralLog
 * to GeneralLogEvent, and native callers pass a UTF-16 string pointer with a channel mask. Text is
 * written as info when bit 256 is set and as error when bit 512 is set. LogSetup and LogExit both
 * pass flag 0 to the native PermitLog.
 */
using System;
using System.Runtime.InteropServices;
using SelreFen.IO.Log;

namespace DRADETO.Module.Electric
{
    public class SDCLogSupport : SDCModule.SDCSupportModule.ISDCLogSupport
    {
        #region 日志
        public SDCModule.SDCSupportModule.GeneralLogEventHandler GeneralLogEvent { get; set; }

        public void LogSetup()
        {
            PermitLog((uint)0);
        }

        public void LogExit()
        {
            PermitLog((uint)0);
        }

        public SDCLogSupport()
        {
            GeneralLogEvent += new SDCModule.SDCSupportModule.GeneralLogEventHandler(GeneralLog);
        }

        public int GeneralLog(int channel, System.IntPtr generalStringPtr, System.IntPtr specialStringPtr)
        {
            // Reads the pointer as a null-terminated UTF-16 string; specialStringPtr is not used,
            // and the method returns 0 whether or not anything is logged.
            string logString = Marshal.PtrToStringUni(generalStringPtr);

            if (logString.Length > 0)
            {
                GeneralLog(channel, logString);
            }

            return 0;
        }

        public void GeneralLog(int channel, string logString)
        {
            // The two bits are tested independently: channel 768 (256 plus 512) writes the same
            // text once as info and once as error, while channel 1 writes nothing.
            if (logString.Length > 0 && (channel & 256) != 0)
            {
                LogHelper.WriteInfo(typeof(SDCModule.SDCModule), logString);
            }

            if (logString.Length > 0 && (channel & 512) != 0)
            {
                LogHelper.WriteError(typeof(SDCModule.SDCModule), logString);
            }
        }

        [DllImport("SDCDll.dll")]
        private static extern void PermitLog(uint logFlag);

        #endregion
    }
}
