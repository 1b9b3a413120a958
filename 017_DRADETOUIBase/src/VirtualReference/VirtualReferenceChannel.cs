/*
 * Publishes an external reference temperature, and optionally a difference temperature, to other
 * processes through a named shared-memory block. The same values are shown as this virtual
 * channel's process values. SetExtReferenceControl selects the source channels, starts a
 * background polling thread once, and tells the controller to use an external source. Turning it
 * off stops the thread, rewrites the no-value marker and switches the controller back. The polling
 * thread converts each source to Celsius every 300 ms and writes two floats to shared memory.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS.IPC;

namespace DRADETO.UI.Base.VirtualReference
{
    public class VirtualReferenceChannel : BaseChannel
    {
        #region Constants and Fields

        private static object syncObject = new object();
        /// <summary>
        /// Volatile so the double-checked lock in Entity never returns an instance that is only
        /// partly built.
        /// </summary>
        private static volatile VirtualReferenceChannel entity = null;

        /// <summary>
        /// Writes the first 8 bytes of the mapped block: the external value, then the second value.
        /// </summary>
        private  MemoryMappedWriter extRefValueWriter = null;
        /// <summary>
        /// Two 10000f values. SetProcessValues turns anything at or above 9999 into NaN, so this
        /// pair means no reading.
        /// </summary>
        private readonly byte[] invalidvalueBuffer = null;
        /// <summary>
        /// Never signalled in this class. It serves only as a timed wait between polls.
        /// </summary>
        AutoResetEvent suspendRunningEvent = new AutoResetEvent(false);

        IChannel ExtRefChannel = null;
        IChannel DiffChannel = null;
        /// <summary>
        /// Holds the last TemperatureReference passed in, as an int. The polling loop compares it
        /// with Diff.
        /// </summary>
        int RefType = 0;

        private int pollingInterval = 300;
        private Thread infoWriteThread = null;
        #endregion Constants and Fields

        #region Constructors

        protected VirtualReferenceChannel()
            : base(new Guid("{00000000-00C8-0002-0000-000000000002}"), "EXT.T", ChannelType.VirtualReference, TemperatureUnit.C.Id, 0, 0, 0, 0, 6, 4, 6, 3)
        {
            // The named block is 2 × (4 + 4) = 16 bytes. This writer covers offset 0 with a length
            // of 2 floats, 8 bytes.
            extRefValueWriter = new MemoryMappedWriter(new MemoryMappedFile("DRADETO_EXTREF_Memory", 2 * (sizeof(float) + sizeof(int))), 0, 2 * sizeof(float));
            List<byte> lstBytes = new List<byte>(); 
            lstBytes.AddRange(IBitConverter.GetBytes(10000f, false));
            lstBytes.AddRange(IBitConverter.GetBytes(10000f, false));
            invalidvalueBuffer = lstBytes.ToArray();
            // The no-value pair is written at construction, so the block already holds it before
            // polling starts.
            extRefValueWriter.Write(invalidvalueBuffer);

            this.Unit = TemperatureUnit.C;
        }
       
        #endregion Constructors
        #region Properties
        
        public static VirtualReferenceChannel Entity
        {
            get
            {
                if (entity == null)
                {
                    lock (syncObject)
                    {
                        if (entity == null)
                        {
                            entity = new VirtualReferenceChannel();
                        }
                    }
                }

                return entity;
            }
        }
        #endregion properties
        #region Methods

        /// <summary>
        /// RefType is updated on every call, including disable. Enabling again swaps the source
        /// channels without starting a second thread.
        /// </summary>
        public void SetExtReferenceControl(bool value, IChannel extCH, IChannel diffCH, TemperatureReference vref)
        {
            RefType = (int)vref;
            if (value)
            {
                ExtRefChannel = extCH;
                DiffChannel = diffCH;

                if (infoWriteThread == null)
                {
                    infoWriteThread = new Thread(new ThreadStart(OnDoRunning));
                    infoWriteThread.IsBackground = true;
                    infoWriteThread.Priority = ThreadPriority.AboveNormal;
                    infoWriteThread.Start();
                }
                Controller.Entity.SetControlTemperatureReference(vref, ExtRefSource.External);
            }
            else
            {
                // Disable acts only while a thread exists. Otherwise the channels, the memory and
                // the controller's source are left as they are.
                if (infoWriteThread != null)
                {
                    try
                    {
                        infoWriteThread.Abort();
                        infoWriteThread.Join(100);
                    }
                    catch { }
                    finally
                    {
                        infoWriteThread = null;
                    }
                    
                    ExtRefChannel = null;
                    DiffChannel   = null;
                    // Runs after the thread has been stopped, so the block no longer holds the
                    // last polled reading.
                    extRefValueWriter.Write(invalidvalueBuffer);
                    Controller.Entity.SetControlTemperatureReference(vref, ExtRefSource.None);
                }
            }
        }

        private void OnDoRunning()
        {
            while(true)
            {
                // 10000 remains the value when a source channel is missing, and it shows as NaN
                // through SetProcessValues.
                float extT = 10000f;//ExtRef temperature value
                float diffT = 10000f;//Diff temperature value
                if (ExtRefChannel != null)//softvalue,not unit convert
                {
                    // The external reference channel supplies its raw Celsius value directly. Any
                    // other channel's PV is converted from its own unit.
                    if (ExtRefChannel.Equals(ExternalReferenceChannel.Entity))
                    {
                        extT = (float)ExternalReferenceChannel.Entity.PVRawCelsuis;
                    }
                    else
                    {
                        extT = (float)TemperatureUnit.ConvertToCelsius((float)ExtRefChannel.PV, ExtRefChannel.Unit as TemperatureUnit);
                    }
                }

                if (DiffChannel != null)
                {
                    diffT = (float)TemperatureUnit.ConvertToCelsius((float)DiffChannel.PV, DiffChannel.Unit as TemperatureUnit);
                }

                List<byte> lstBytes = new List<byte>();
                lstBytes.AddRange(IBitConverter.GetBytes(extT, false));
                // The second float is the diff value only in Diff mode; every other mode writes
                // 20000f there.
                if ((int)TemperatureReference.Diff == RefType)//only write diff value when select diff temperature value
                {
                    lstBytes.AddRange(IBitConverter.GetBytes(diffT, false));
                }
                else
                {
                    lstBytes.AddRange(IBitConverter.GetBytes(20000f, false));
                }
                extRefValueWriter.Write(lstBytes.ToArray());
                // diffT is passed here in every mode, so the second process value follows the diff
                // channel even when shared memory holds 20000f.
                SetProcessValues(extT, diffT);

                // Returns after pollingInterval (300 ms) unless the event is set, which gives the
                // loop its period.
                suspendRunningEvent.WaitOne(pollingInterval, false);
            }
        }

        public override bool SetProcessValues(params double[] processValues)
        {
            // Calls with fewer than two values go to the base class unchanged. The array is edited
            // in place, so 10000 becomes NaN while 9998.9 is kept.
            if(processValues.Length>=2)
            {
                //trans invalid for UI show
                processValues[0] = processValues[0] >= 9999 ? double.NaN : processValues[0];
                processValues[1] = processValues[1] >= 9999 ? double.NaN : processValues[1];
            }

            return base.SetProcessValues(processValues);
        }
        #endregion
    }
}
