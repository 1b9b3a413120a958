/*
 * Runs the electric board's power-on self-test and feeds each check's outcome into
 * ExceptionManager. PowerOnDiagnosis builds the check list first. It uses a single connectivity
 * item (313) when the board is offline, or three component items (301, 302, 303) when it is
 * online, and then runs them. RefreshPowerOnDiagnosis reruns that same shared list later without
 * rebuilding it. Each callback derives pass or fail from board exception flags, lets
 * virtual-diagnosis mode override that, and stores either a described exception or a code-only
 * result on the item. Neither runner does anything while Electricity.Enabled is false.
 */
using System.Collections.Generic;

namespace DRADETO.Module.Electric.Diagnosis
{
    public class ElectricBoardPowerOnDiagnosis
    {
        /// <summary>
        /// Reruns whatever is already in _diagItems; until PowerOnDiagnosis has filled the list,
        /// this loops over nothing.
        /// </summary>
        public static void RefreshPowerOnDiagnosis()
        {
            if (Electricity.Enabled)
            {
                // Any exception thrown by an item or by ExceptionManager ends the whole pass
                // silently, so items later in the list are not run that time.
                try
                {
                    foreach (var item in _diagItems)
                    {
                        var result = item.Execute();
                        // A single result carries at most one exception: a null one is ignored, an
                        // active one is added, and an inactive one removes whatever entry
                        // ExceptionManager holds under its ErrorCode.
                        if (result is SelreFen.Application.ExceptionV2.SingleDiagnosisResult)
                        {
                            var sfd = result as SelreFen.Application.ExceptionV2.SingleDiagnosisResult;
                            if (sfd.Exception != null)
                            {
                                if (sfd.Exception.Active) SelreFen.Application.ExceptionV2.ExceptionManager.Add(sfd.Exception);
                                else SelreFen.Application.ExceptionV2.ExceptionManager.Remove(sfd.Exception.ErrorCode);
                            }
                        }
                        else if (result is SelreFen.Application.ExceptionV2.MultiDiagnosisResult && (result as SelreFen.Application.ExceptionV2.MultiDiagnosisResult).Exceptions!=null)
                        {
                            // This branch is reached only when Exceptions is non-null; each
                            // non-null entry gets the same add-or-remove treatment, and null
                            // entries are skipped.
                            var mfd = result as SelreFen.Application.ExceptionV2.MultiDiagnosisResult;
                            foreach (var ex in mfd.Exceptions)
                            {
                                if(ex!=null)
                                {
                                    if (ex.Active) SelreFen.Application.ExceptionV2.ExceptionManager.Add(ex);
                                    else SelreFen.Application.ExceptionV2.ExceptionManager.Remove(ex.ErrorCode);
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Builds the item list and then runs it with the same routing as RefreshPowerOnDiagnosis;
        /// the items land in the shared list, so later refreshes reuse them.
        /// </summary>
        public static void PowerOnDiagnosis()
        {
            if (Electricity.Enabled)
            {
                // InitialItems runs before the try, so an exception while building items is not
                // swallowed here.
                InitialItems();
                try
                {
                    foreach (var item in _diagItems)
                    {
                        var result = item.Execute();
                        if (result is SelreFen.Application.ExceptionV2.SingleDiagnosisResult)
                        {
                            var sfd = result as SelreFen.Application.ExceptionV2.SingleDiagnosisResult;
                            if (sfd.Exception != null)
                            {
                                if (sfd.Exception.Active) SelreFen.Application.ExceptionV2.ExceptionManager.Add(sfd.Exception);
                                else SelreFen.Application.ExceptionV2.ExceptionManager.Remove(sfd.Exception.ErrorCode);
                            }
                        }
                        else if (result is SelreFen.Application.ExceptionV2.MultiDiagnosisResult && (result as SelreFen.Application.ExceptionV2.MultiDiagnosisResult).Exceptions != null)
                        {
                            var mfd = result as SelreFen.Application.ExceptionV2.MultiDiagnosisResult;
                            foreach (var ex in mfd.Exceptions)
                            {
                                if (ex != null)
                                {
                                    if (ex.Active) SelreFen.Application.ExceptionV2.ExceptionManager.Add(ex);
                                    else SelreFen.Application.ExceptionV2.ExceptionManager.Remove(ex.ErrorCode);
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// The item set depends on IsOnline at the moment of the call, and the items run in the
        /// order they are appended. Items are appended to _diagItems and do not replace what is
        /// already there.
        /// </summary>
        private static void InitialItems()
        {
            if (!Electricity.Entity.IsOnline)
            {
                var clMain = new DRADETO.Diagnosis.DiagnosisItem(DRADETO.Diagnosis.BoardType.Electric, 313, 20000, EleboardInitItemCallback);
                _diagItems.Add(clMain);
            }
            else
            {
                var clMain = new DRADETO.Diagnosis.DiagnosisItem(DRADETO.Diagnosis.BoardType.Electric, 301, 20000, AD7190ItemCallback);
                _diagItems.Add(clMain);
                var srmain = new DRADETO.Diagnosis.DiagnosisItem(DRADETO.Diagnosis.BoardType.Electric, 302, 20000, AD7193ItemCallback);
                _diagItems.Add(srmain);
                var srNV = new DRADETO.Diagnosis.DiagnosisItem(DRADETO.Diagnosis.BoardType.Electric, 303, 20000, EEPROMItemCallback);
                _diagItems.Add(srNV);
            }

        }

        /// <summary>
        /// Shared by both runners and filled only by InitialItems. Its type accepts any
        /// IDiagnosisable, but only DiagnosisItem instances are added here.
        /// </summary>
        private static List<SelreFen.Application.ExceptionV2.IDiagnosisable> _diagItems = new List<SelreFen.Application.ExceptionV2.IDiagnosisable>();

        /// <summary>
        /// True only when none of AD7190NoINT, AD7190NotOnline or AD7190Reseted is set; any single
        /// flag makes the chip abnormal.
        /// </summary>
        private static bool IsAD7190Normal()
        {
            return !Electricity.Entity.Exception.AD7190NoINT && !Electricity.Entity.Exception.AD7190NotOnline && !Electricity.Entity.Exception.AD7190Reseted;
        }

        private static bool IsAD7193Normal()
        {
            return !Electricity.Entity.Exception.AD7193NoINT && !Electricity.Entity.Exception.AD7193NotOnline && !Electricity.Entity.Exception.AD7193Reseted;
        }

        /// <summary>
        /// Same all-clear rule, applied to MemeoryError, CalDataCrcError and CalDataNotExist.
        /// </summary>
        private static bool IsEEPROMNormal()
        {
            return !Electricity.Entity.Exception.MemeoryError && !Electricity.Entity.Exception.CalDataCrcError && !Electricity.Entity.Exception.CalDataNotExist;
        }

        /// <summary>
        /// Item 313 fails while the board is offline. Because it is only added when the board is
        /// offline, the first run fails it unless virtual mode says otherwise. A later refresh that
        /// finds the board online stores the code-only result instead. Unlike the other three
        /// items, its failure uses SelfTestManager.DiagOption rather than LogOption.
        /// </summary>
        private static bool EleboardInitItemCallback(DRADETO.Diagnosis.DiagnosisItem item)
        {
            bool failed = !Electricity.Entity.IsOnline;
            const ushort DEVICE_CODE = 313;
            // Virtual mode replaces the real check rather than combining with it. For example,
            // with the board offline, IsVirtualError(313) returning false still makes the item
            // pass.
            if (DRADETO.Diagnosis.VirtualDiagnosisManager.IsVirtualStateOn)
            {
                failed = DRADETO.Diagnosis.VirtualDiagnosisManager.IsVirtualError(DEVICE_CODE);
            }
            if (failed)
            {
                var option = DRADETO.Diagnosis.SelfTestManager.DiagOption;
                string desc = DRADETO.Resources.StringsManager.GetString("Diagnosis_313");
                // On failure, the item stores an exception built from the code, the option, true
                // and the localized Diagnosis_313 text, and the callback returns false.
                item.DiagnosisResult = new SelreFen.Application.ExceptionV2.SingleDiagnosisResult(new SelreFen.Application.ExceptionV2.TException(DEVICE_CODE, option, true, desc));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SelreFen.Application.ExceptionV2.SingleDiagnosisResult(new SelreFen.Application.ExceptionV2.TException(DEVICE_CODE));//重置状态
                return true;
            }
        }

        /// <summary>
        /// Item 301 checks the combined AD7190 flags; a failure uses LogOption and the
        /// Diagnosis_301 text.
        /// </summary>
        private static bool AD7190ItemCallback(DRADETO.Diagnosis.DiagnosisItem item)
        {
            bool failed = !IsAD7190Normal();
            const ushort DEVICE_CODE = 301;
            // Example: if the flags report AD7190NotOnline, failed starts as true. With virtual
            // mode on and IsVirtualError(301) returning false, failed becomes false, so the
            // code-only result is stored and the callback returns true.
            if (DRADETO.Diagnosis.VirtualDiagnosisManager.IsVirtualStateOn)
            {
                failed = DRADETO.Diagnosis.VirtualDiagnosisManager.IsVirtualError(DEVICE_CODE);
            }
            if (failed)
            {
                var option = DRADETO.Diagnosis.SelfTestManager.LogOption;
                string desc = DRADETO.Resources.StringsManager.GetString("Diagnosis_301");
                item.DiagnosisResult = new SelreFen.Application.ExceptionV2.SingleDiagnosisResult(new SelreFen.Application.ExceptionV2.TException(DEVICE_CODE, option, true, desc));
                return false;
            }
            else
            {
                // The code-only exception lets the runner's inactive branch remove any earlier
                // entry under 301, provided it reports itself inactive.
                item.DiagnosisResult = new SelreFen.Application.ExceptionV2.SingleDiagnosisResult(new SelreFen.Application.ExceptionV2.TException(DEVICE_CODE));//重置状态
                return true;
            }
        }

        /// <summary>
        /// Item 302 mirrors 301 but reads the AD7193 flags and the Diagnosis_302 text.
        /// </summary>
        private static bool AD7193ItemCallback(DRADETO.Diagnosis.DiagnosisItem item)
        {
            bool failed = !IsAD7193Normal();
            const ushort DEVICE_CODE = 302;
            if (DRADETO.Diagnosis.VirtualDiagnosisManager.IsVirtualStateOn)
            {
                failed = DRADETO.Diagnosis.VirtualDiagnosisManager.IsVirtualError(DEVICE_CODE);
            }
            if (failed)
            {
                var option = DRADETO.Diagnosis.SelfTestManager.LogOption;
                string desc = DRADETO.Resources.StringsManager.GetString("Diagnosis_302");
                item.DiagnosisResult = new SelreFen.Application.ExceptionV2.SingleDiagnosisResult(new SelreFen.Application.ExceptionV2.TException(DEVICE_CODE, option, true, desc));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SelreFen.Application.ExceptionV2.SingleDiagnosisResult(new SelreFen.Application.ExceptionV2.TException(DEVICE_CODE));//重置状态
                return true;
            }
        }

        /// <summary>
        /// Item 303 mirrors 301 but uses IsEEPROMNormal and the Diagnosis_303 text.
        /// </summary>
        private static bool EEPROMItemCallback(DRADETO.Diagnosis.DiagnosisItem item)
        {
            bool failed = !IsEEPROMNormal();
            const ushort DEVICE_CODE = 303;

            // As with the other items, the virtual result overrides the real EEPROM flags whenever
            // virtual state is on.
            if (DRADETO.Diagnosis.VirtualDiagnosisManager.IsVirtualStateOn)
            {
                failed = DRADETO.Diagnosis.VirtualDiagnosisManager.IsVirtualError(DEVICE_CODE);
            }
            if (failed)
            {
                var option = DRADETO.Diagnosis.SelfTestManager.LogOption;
                string desc = DRADETO.Resources.StringsManager.GetString("Diagnosis_303");
                item.DiagnosisResult = new SelreFen.Application.ExceptionV2.SingleDiagnosisResult(new SelreFen.Application.ExceptionV2.TException(DEVICE_CODE, option, true, desc));
                return false;
            }
            else
            {
                // Passing leaves a code-only result keyed by 303, the same shape the other items
                // use when they pass.
                item.DiagnosisResult = new SelreFen.Application.ExceptionV2.SingleDiagnosisResult(new SelreFen.Application.ExceptionV2.TException(DEVICE_CODE));//重置状态
                return true;
            }
        }
    }
}
