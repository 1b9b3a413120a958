/*
 * Runs a two-phase factory temperature-field calibration, with PhaseStart as the single entry
 * point that moves a shared phase value from None to PhaseOne, then to PhaseTwo, then back to
 * None. Each phase starts a background thread that builds its form, shows it through the UI helper
 * and then polls the phase once a second until it changes. Status, index and setpoint are read
 * from whichever phase's form is current. Committing a finished phase two writes the results to
 * the controller and the factory calibration store, then a separate thread closes the form and
 * resets the phase.
 */
using System;
using System.Text;
using System.Threading;
using DRADETO.Core.ControllerCalibration;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public static class TempFieldCalibartionMgr
    {
        #region Public

        /// <summary>
        /// Phase-two worker thread, kept so that re-entering phase two or the final stop can abort
        /// it and clear the reference.
        /// </summary>
        public static Thread thPhTwoStart;

        /// <summary>
        /// Shared phase state that selects which form Status, CalIndex and CurrentSetpoint read
        /// from; only code in this assembly can set it.
        /// </summary>
        public static CalPhase Phase
        {
            get
            {
                return phase;
            }
            internal set
            {
                phase = value;
            }
        }

        /// <summary>
        /// Reports None when no phase is running, because no form is consulted then.
        /// </summary>
        public static CalStatus Status
        {
            get
            {
                switch (Phase)
                {
                    case CalPhase.PhaseOne:
                        return HorizontalTemperatureFieldCalForm.Entity.Status;

                    case CalPhase.PhaseTwo:
                        return TemperatureFieldCalAutoForm.Entity.Status;
                }

                return CalStatus.None;
            }
        }

        /// <summary>
        /// Returns -1 when no phase is running.
        /// </summary>
        public static int CalIndex
        {
            get
            {
                switch (Phase)
                {
                    case CalPhase.PhaseOne:
                        return HorizontalTemperatureFieldCalForm.Entity.CalIndex;

                    case CalPhase.PhaseTwo:
                        return TemperatureFieldCalAutoForm.Entity.CalIndex;
                }

                return -1;
            }
        }

        /// <summary>
        /// Returns NaN when no phase is running, the index is negative, or the index is at or past
        /// the form's point count; for example, index 6 with six points gives NaN.
        /// </summary>
        public static float CurrentSetpoint
        {
            get
            {
                if (CalIndex >= 0)
                {
                    switch (Phase)
                    {
                        case CalPhase.PhaseOne:
                            if (CalIndex < HorizontalTemperatureFieldCalForm.Entity.calpointsCount)
                            {
                                return HorizontalTemperatureFieldCalForm.Entity.SetPoints[CalIndex];
                            }
                            return float.NaN;

                        case CalPhase.PhaseTwo:
                            if (CalIndex < TemperatureFieldCalAutoForm.Entity.setpointCount)
                                return TemperatureFieldCalAutoForm.Entity.SetPoints[CalIndex];
                            return float.NaN;
                        default:
                            return float.NaN;
                    }
                }
                return float.NaN;
            }
        }


        /// <summary>
        /// ph picks the action: 1 starts phase one from None; 2 moves from phase one to phase two
        /// once phase one is finished or its data saves; -1 commits a finished phase two. Any other
        /// value, or a phase that does not allow the request, returns false.
        /// </summary>
        public static bool PhaseStart(int ph)
        {
            if (ph == -1)
            {
                if (Phase == CalPhase.PhaseTwo && Status == CalStatus.Finished)
                {
                    // The results are saved into the form's calibration data before being read,
                    // and the two controller writes are chained so the second is skipped if the
                    // first fails.
                    bool isOK = true;
                    TemperatureFieldCalAutoForm.Entity.DataSaveAsCalData();
                    TemperatureFieldCalibrationData tfCalData = TemperatureFieldCalAutoForm.Entity.currentTempFieldCalData;
                    ControllerCalibrationData pvCalData = TemperatureFieldCalAutoForm.Entity.SelfCalData;
                    isOK = isOK && Controller.Commands.SetAxialTempCorrectionAbsolute(tfCalData, CalibrationRole.Factory);
                    isOK = isOK && Controller.Commands.SetSelfCalibrationAbsolute(pvCalData, CalibrationRole.Factory);
                    if (isOK)
                    {
                        try
                        {
                            // Clears the user-calibration selection before the factory record is
                            // replaced.
                            ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                            ControllerCalibrationSetting.UserCalibrated = false;

                            // The byte fields start empty and are filled from the datagrams just
                            // below; the date keeps only the day.
                            CalibrationDataInfo caldataInfo = new CalibrationDataInfo(CalibrationDataInfo.FactoryGuid,
                                DataType.TempField, string.Empty, string.Empty, string.Empty,
                                new byte[0], new byte[0], new byte[0],
                                DateTimeEx.Now.Date);
                            caldataInfo.TempFieldData = tfCalData.Datagram;
                            caldataInfo.IndicationShowData = pvCalData.Datagram;

                            // The default indication record pairs the inner lower and upper range
                            // values with themselves as both defined and read points.
                            float[] defPV = new float[] { Controller.Entity.InnerLRV, Controller.Entity.InnerURV };
                            ControllerCalibrationData pvDefautCalData = new ControllerCalibrationData(
                                (ushort)TemperatureUnit.C.Id, defPV, defPV, DateTimeEx.Now.Date);
                            caldataInfo.IndicationData = pvDefautCalData.Datagram;

                            TempCalibrationDataMgr.UpdateOtherCalDataInfo(caldataInfo, CalibrationDataInfo.FactoryGuid);
                        }
                        catch
                        {
                            // Any exception while storing makes the result false, but the
                            // controller writes already made stay in place.
                            isOK = false;
                        }
                    }


                    // The form is closed and the phase reset on a separate thread whether saving
                    // succeeded or not, so the returned value is the only sign of failure.
                    Thread th1 = new Thread(new ThreadStart(phTwoStop));
                    th1.Start();
                    return isOK;
                }
            }
            else if (ph == 1)
            {
                if (Phase == CalPhase.None)
                {
                    Phase = CalPhase.PhaseOne;

                    Thread thPhOneStart = new Thread(new ThreadStart(phOneStart));
                    thPhOneStart.Start();
                    return true;
                }
            }
            else if (ph == 2)
            {
                // When status is not yet Finished, a successful SaveData call is enough to allow
                // the move to phase two.
                if (Phase == CalPhase.PhaseOne && (Status == CalStatus.Finished || HorizontalTemperatureFieldCalForm.Entity.SaveData()))
                {
                    Phase = CalPhase.PhaseTwo;

                    // Any earlier phase-two worker is aborted before a new one is started.
                    StopthPhTwo();
                    thPhTwoStart = new Thread(new ThreadStart(phTwoStart));
                    thPhTwoStart.Start();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The outputs stay empty arrays unless true is returned. On success they are copies, so
        /// callers cannot change the form's own arrays. SaveData runs again inside the check, even
        /// when the status is already Finished.
        /// </summary>
        public static bool GetPhaseOneCaledData(out float[] setPoints, out float[] extRef, out float[] tmRef, out float[] dtInt)
        {
            setPoints = new float[0];
            extRef = new float[0];
            tmRef = new float[0];
            dtInt = new float[0];

            if (Phase == CalPhase.PhaseOne && (Status == CalStatus.Finished || HorizontalTemperatureFieldCalForm.Entity.SaveData()))
            {
                if (HorizontalTemperatureFieldCalForm.Entity.SaveData())
                {
                    int count = HorizontalTemperatureFieldCalForm.Entity.SetPoints.Length;
                    setPoints = new float[count];
                    extRef = new float[count];
                    tmRef = new float[count];
                    dtInt = new float[count];

                    Array.Copy(HorizontalTemperatureFieldCalForm.Entity.SetPoints, setPoints, count);
                    Array.Copy(HorizontalTemperatureFieldCalForm.Entity.ExtPoints, extRef, count);
                    Array.Copy(HorizontalTemperatureFieldCalForm.Entity.MovePoints, tmRef, count);
                    Array.Copy(HorizontalTemperatureFieldCalForm.Entity.DtPoints, dtInt, count);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both outputs stay null unless phase two is finished and every used value passes its
        /// check.
        /// </summary>
        public static bool GetCaledData(out ControllerCalibrationData pvCalData,
            out TemperatureFieldCalibrationData tfCalData)
        {
            pvCalData = null;
            tfCalData = null;
            if (Phase == CalPhase.PhaseTwo && Status == CalStatus.Finished)
            {
                if (TemperatureFieldCalAutoForm.Entity.CheckAllUsedValues())
                {
                    TemperatureFieldCalAutoForm.Entity.DataSaveAsCalData();
                    pvCalData = TemperatureFieldCalAutoForm.Entity.SelfCalData;
                    tfCalData = TemperatureFieldCalAutoForm.Entity.currentTempFieldCalData;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 数据显示
        /// </summary>
        /// <param name="datasave"></param>
        /// <returns></returns>
        public static bool GetShowData(ref TemperatureFieldDataSave datasave)
        {
            // datasave is replaced by a fresh object even when false is returned.
            datasave = new TemperatureFieldDataSave();
            if (TemperatureFieldCalAutoForm.Entity != null)
            {
                if (TemperatureFieldCalAutoForm.Entity.CheckAllUsedValues())
                {
                    datasave = TemperatureFieldCalAutoForm.Entity.GetShowData();

                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Private

        static CalPhase phase = CalPhase.None;

        /// <summary>
        /// Worker body for phase one: shows the dialog through the UI helper, then keeps the thread
        /// alive until PhaseStart changes the phase.
        /// </summary>
        private static void phOneStart()
        {
            // If construction fails, Phase returns to None and no dialog is shown.
            try
            {
                HorizontalTemperatureFieldCalForm.Entity = new HorizontalTemperatureFieldCalForm(
                    ExternalReferenceChannel.Entity,
                    ElectricalChannel.CHA_RTD,
                    CalibrationRole.Factory,
                    62.5f,
                    17.5f,
                    60f,
                    false,
                    Controller.Entity.GetBaseTempFieldCalpoints());

                HorizontalTemperatureFieldCalForm.Entity.Title = string.Format("{0}", StringsManager.GetString("DRADETO_Calibration_TempField_Phase1"));

            }
            catch
            {
                Phase = CalPhase.None;
                return;
            }

            SelreFen.OS.UIHelper.UIThread(HorizontalTemperatureFieldCalForm.Entity, () =>
            {
                if (HorizontalTemperatureFieldCalForm.Entity.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                }
            });
            // Polls once per second; the thread ends once the phase leaves PhaseOne.
            while (Phase == CalPhase.PhaseOne)
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Worker body for phase two: reads the controller's factory temperature-field correction,
        /// combines it with the differences between phase-one external and moving points and with
        /// phase-one saved data, builds the phase-two form, then closes the phase-one form.
        /// </summary>
        private static void phTwoStart()
        {
            TemperatureFieldCalibrationData tfCalData = null;
            Controller.Commands.GetAxialTempCorrection(out tfCalData, CalibrationRole.Factory);
            // This must run before the phase-one form is closed below, because that step sets its
            // Entity to null.
            float[] erDiffrence =
                HorizontalTemperatureFieldCalForm.GetDiffPoints(HorizontalTemperatureFieldCalForm.Entity.ExtPoints,
                                                                HorizontalTemperatureFieldCalForm.Entity.MovePoints);

            TemperatureFieldCalAutoForm.Entity = new TemperatureFieldCalAutoForm(
                ExternalReferenceChannel.Entity,
                ElectricalChannel.CHA_RTD,
                tfCalData,
                erDiffrence,
                CalibrationRole.Factory,
                62.5f,
                false,
                HorizontalTemperatureFieldCalForm.Entity.TempFieldDataSave);

            TemperatureFieldCalAutoForm.Entity.Title = string.Format("{0}", StringsManager.GetString("DRADETO_Calibration_TempField_Phase2"));

            // The phase-one form is closed through the UI helper; Entity is cleared in the finally
            // block even if closing throws.
            SelreFen.OS.UIHelper.UIThread(HorizontalTemperatureFieldCalForm.Entity, () =>
            {
                try
                {
                    try
                    {
                        HorizontalTemperatureFieldCalForm.Entity.DialogResult = System.Windows.Forms.DialogResult.OK;
                        HorizontalTemperatureFieldCalForm.Entity.Close();
                    }
                    catch { }
                }
                finally
                {
                    HorizontalTemperatureFieldCalForm.Entity = null;
                }
            });

            SelreFen.OS.UIHelper.UIThreadSafe(TemperatureFieldCalAutoForm.Entity, () =>
            {
                if (TemperatureFieldCalAutoForm.Entity.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                }
            });
            // The loop ends when phTwoStop sets the phase to None; StopthPhTwo may abort the
            // thread earlier.
            while (Phase == CalPhase.PhaseTwo)
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Aborts the phase-two worker and closes its form through the UI helper, clearing Entity
        /// even if closing throws. It then resets the phase, which lets PhaseStart(1) begin a new
        /// run.
        /// </summary>
        private static void phTwoStop()
        {
            SelreFen.OS.UIHelper.UIThread(TemperatureFieldCalAutoForm.Entity, () =>
            {
                StopthPhTwo();
                try
                {
                    try
                    {
                        TemperatureFieldCalAutoForm.Entity.DialogResult = System.Windows.Forms.DialogResult.OK;
                        TemperatureFieldCalAutoForm.Entity.Close();
                    }
                    catch { }
                }
                finally
                {
                    TemperatureFieldCalAutoForm.Entity = null;
                }
            });
            Phase = CalPhase.None;
        }

        /// <summary>
        /// Any error from Abort is swallowed, and the reference is cleared regardless, so the next
        /// start finds no worker to stop.
        /// </summary>
        private static void StopthPhTwo()
        {
            try
            {
                if (thPhTwoStart != null)
                {
                    thPhTwoStart.Abort();
                }
            }
            catch { }
            finally
            {
                thPhTwoStart = null;
            }
        }

        #endregion
    }
}
