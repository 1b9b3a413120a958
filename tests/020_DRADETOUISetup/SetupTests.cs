/*
 * Drives the setup and service screens through Finger taps on their controls, then checks the
 * settings or files those screens write. Settings live in static members shared by every test,
 * such as the volume, the data password, the controller type and the thermal sensor. Tests that
 * change them put the old values back in finally blocks. Password prompts are modal, so a form
 * timer on the test thread finds each NumericBox as it opens and taps its keypad.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DRADETO.Apps.ThermalCalculator;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.UI.Components;
using DRADETO.UI.Setup;
using DRADETO.UI.Setup.Personalization;
using DRADETO.UI.Setup.Service;
using DRADETO.UI.Setup.Service.Maintenance;
using DRADETO.UI.Setup.Service.Update;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.RTDS;
using Tests.Windows;
using Xunit;

namespace Tests.Setup
{
    public class SetupTests
    {
        [Fact]
        public void VolumeStepOnTheScreenIsKept()
        {
            // Set before the form is built so the form starts from 50. The expected 60 means one
            // tap of btnUp adds 10 and the toolbar's top button keeps the result after the form is
            // disposed.
            VolumeForm.Volume = 50;
            using (VolumeForm form = new VolumeForm())
            {
                Finger.Tap(form.Controls["btnUp"]);
                Finger.Tap(((ucToolBar)form.Controls["toolBar"]).TopButton);
            }
            Assert.Equal(60u, VolumeForm.Volume);
        }

        /// <summary>
        /// Exposes protected members of the edit form. Field index 2 is the day, as the expected
        /// date shows: 2030-01-05 with day 20 becomes 2030-01-20.
        /// </summary>
        private class DueDateEdit : CalDueDateEditForm
        {
            public void SetDay(int day) { SetValue(2, day); }
            public bool Confirm() { return OnConfirm(); }
        }

        [Fact]
        public void CalibrationDueDatePickedIsKept()
        {
            DRADETOCalibration.CalDueDate = new DateTime(2030, 1, 5);
            using (DueDateEdit form = new DueDateEdit())
            {
                form.SetDay(20);
                Assert.True(form.Confirm());
            }
            Assert.Equal(new DateTime(2030, 1, 20), DRADETOCalibration.CalDueDate);
        }

        [Fact]
        public void LanguagePackIsInstalledIntoTheLanguageFolder()
        {
            // A GUID in "N" format gives a fresh folder name, so leftovers from an earlier run
            // cannot collide.
            string source = Path.Combine(Path.GetTempPath(), "LangPack_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "zz.xml"), "<StringResource LangName=\"zz\" />");
            string pack = source + ".ALDENORLangPack";
            // The archive is written beside the folder, not inside it, so the pack holds only
            // zz.xml at its root.
            System.IO.Compression.ZipFile.CreateFromDirectory(source, pack);
            // Where the pack's file is expected to land: the lang folder under the running
            // program's base directory.
            string installed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang", "zz.xml");
            // Starts non-null, so the Null check passes only when UpdateLanguage calls the hook
            // and passes it null.
            string lastMessage = "none";
            UpdateHelper.ShowUpdateMessage = m => lastMessage = m;
            try
            {
                UpdateHelper.UpdateLanguage(pack);
                Assert.True(File.Exists(installed));
                Assert.Null(lastMessage);
            }
            finally
            {
                // The hook is static, so it is cleared before the files are removed, and later
                // tests no longer write into this closure.
                UpdateHelper.ShowUpdateMessage = null;
                File.Delete(installed);
                File.Delete(pack);
                Directory.Delete(source, true);
            }
        }

        [Fact]
        public void RepairRecordsAreAddedToTheirYearFileAndDeleted()
        {
            string folder = Path.Combine(Path.GetTempPath(), "RepairTest_" + Guid.NewGuid().ToString("N"));
            RepairInfo info = new RepairInfo("Fan", "Tom", new DateTime(2026, 3, 1), "Fan replaced");
            // With PeriodType.Year the record goes into a file named for its date's year:
            // 2026-03-01 gives Maintenance_2026.json.
            TimeSpanJsonProfile<RepairInfo>.Add(info, folder, "Maintenance", PeriodType.Year, info.RepairDate);
            string file = Path.Combine(folder, "Maintenance_2026.json");
            TimeSpanJsonProfile<RepairInfo> profile;
            Assert.True(TimeSpanJsonProfile<RepairInfo>.LoadProfile(file, out profile));
            Assert.Equal(info.Id, Assert.Single(profile.Data).Id);

            // Deletes the record as loaded from the file. The same folder, name, period and date
            // select the same year file.
            TimeSpanJsonProfile<RepairInfo>.Delete(profile.Data[0], folder, "Maintenance", PeriodType.Year, info.RepairDate);
            Assert.True(TimeSpanJsonProfile<RepairInfo>.LoadProfile(file, out profile));
            Assert.Empty(profile.Data);
            Directory.Delete(folder, true);
        }
    }

    public class ServiceAndRestoreTests
    {
        /// <summary>
        /// Types the passwords into the next password boxes that open, one each, and confirms
        /// them; a box that refuses its password is cancelled.
        /// </summary>
        private static void AnswerPasswordBox(params string[] passwords)
        {
            // A form timer ticks on this thread while a modal box runs its message loop, so it can
            // answer a box that blocks the tap that opened it.
            Timer timer = new Timer { Interval = 200 };
            int next = 0;
            // Remembers the last box answered, so a box still closing is not typed into a second
            // time.
            Form answered = null;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (!(f is NumericBox) || f == answered) continue;
                    answered = f;
                    // Stops once the last password has been handed out. Later boxes are left
                    // alone.
                    if (++next == passwords.Length) timer.Stop();
                    ucNumericKeyPad pad = Finger.FindAll<ucNumericKeyPad>(f)[0];
                    foreach (char c in passwords[next - 1] + "K")
                    {
                        // Keys: 7 8 9 / 4 5 6 / 1 2 3 / 0 . E OK (K), 4 columns.
                        int i = "789 456 123 0..K".IndexOf(c);
                        // Maps the key's index in the layout string to the centre of its cell. For
                        // '5', index 5 gives column 5 % 4 = 1 and row 5 / 4 = 1, so x = Width/4 +
                        // Width/8. OK, 'K' at index 15, is the bottom-right cell.
                        Finger.Tap(pad, new Point(i % 4 * (pad.Width / 4) + pad.Width / 8, i / 4 * (pad.Height / 4) + pad.Height / 8));
                    }
                    if (f.DialogResult != DialogResult.OK) Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].TopButton);
                    return;
                }
            };
            timer.Start();
        }

        [Fact]
        public void DataSecuritySwitchTakesOnlyTheDataPassword()
        {
            string oldPassword = AuthorityManager.DataPassword;
            bool oldTask = AuthorityManager.EnabledTaskDataSecurity;
            try
            {
                // The stored password is the MD5 form, so it is set through GetPasswordMD5 just as
                // the form checks it.
                AuthorityManager.SetAuthorityDataPassword(AuthorityManager.GetPasswordMD5("2468"));
                AuthorityManager.EnabledTaskDataSecurity = false;
                using (SafetyDataMgrForm form = new SafetyDataMgrForm())
                {
                    Control task = form.Controls["liTask"];
                    // The answer is armed before the tap, because the tap opens the password box
                    // modally and returns only after it closes.
                    AnswerPasswordBox("1357");
                    Finger.Tap(task, new Point(300, 27));
                    Assert.False(AuthorityManager.EnabledTaskDataSecurity);

                    AnswerPasswordBox("2468");
                    Finger.Tap(task, new Point(300, 27));
                    Assert.True(AuthorityManager.EnabledTaskDataSecurity);
                }
            }
            finally
            {
                AuthorityManager.SetAuthorityDataPassword(oldPassword);
                AuthorityManager.EnabledTaskDataSecurity = oldTask;
            }
        }

        [Fact]
        public void FirstDataPasswordIsSetWithoutAnOldOneAndThenAskedForToChangeIt()
        {
            string oldPassword = AuthorityManager.DataPassword;
            try
            {
                // An empty stored password means none is set. The first change then asks only for
                // the new password and its confirmation.
                AuthorityManager.SetAuthorityDataPassword(string.Empty);
                using (SafetyDataMgrForm form = new SafetyDataMgrForm())
                {
                    AnswerPasswordBox("1234", "1234");
                    Finger.Tap(form.Controls["liEditPassword"]);
                    Assert.Equal(AuthorityManager.GetPasswordMD5("1234"), AuthorityManager.DataPassword);

                    // With a password set, the old one is asked for first, then the new one twice.
                    AnswerPasswordBox("1234", "5678", "5678");
                    Finger.Tap(form.Controls["liEditPassword"]);
                    Assert.Equal(AuthorityManager.GetPasswordMD5("5678"), AuthorityManager.DataPassword);
                }
            }
            finally
            {
                AuthorityManager.SetAuthorityDataPassword(oldPassword);
            }
        }

        [Fact]
        public void PowerGridRowOpensThePowerGridSettings()
        {
            DRADETO.Module.Controller.Controller c = DRADETO.Module.Controller.Controller.Entity;
            ControllerType before = c.ControllerType;
            // Set to PowerGrid so that liPowerGrid opens the power grid settings.
            c.ControllerType = ControllerType.PowerGrid;
            try
            {
                using (SafetyDataMgrForm form = new SafetyDataMgrForm())
                {
                    form.Show();
                    Assert.NotNull(Finger.Opens<PowerGridSettingsForm>(() => Finger.Tap(form.Controls["liPowerGrid"])));
                }
            }
            finally
            {
                c.ControllerType = before;
            }
        }

        [Fact]
        public void WrongServicePasswordOpensNothing()
        {
            using (ServiceForm form = new ServiceForm())
            {
                bool shown = false;
                // The handler would record a showing. A refused password must cancel before the
                // form is shown.
                form.Shown += delegate { shown = true; form.Close(); };
                AnswerPasswordBox("1357");
                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                Assert.False(shown);
            }
        }

        [Fact]
        public void DataPasswordOpensTheFieldRows()
        {
            string oldPassword = AuthorityManager.DataPassword;
            try
            {
                AuthorityManager.SetAuthorityDataPassword(AuthorityManager.GetPasswordMD5("2468"));
                using (ServiceForm form = new ServiceForm())
                {
                    string rows = "";
                    form.Shown += delegate
                    {
                        // Records the name and Top of each visible row, which checks which rows
                        // the data password opens and their order. Calibration sits at 60, above
                        // Update at 115.
                        foreach (Control c in form.Controls) if (c is ucListItem && c.Visible) rows += c.Name + c.Top + " ";
                        form.Close();
                    };
                    AnswerPasswordBox("2468");
                    form.ShowDialog();
                    Assert.Equal("liUpdate115 liCalibration60 ", rows);
                }
            }
            finally
            {
                AuthorityManager.SetAuthorityDataPassword(oldPassword);
            }
        }

        [Fact]
        public void ACVoltCalibrationIsWrittenToTheBoardAndReadBack()
        {
            // Runs the controller tests' static constructor so the controller they start exists
            // before the calibration item talks to the board.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            ControllerItemClass item = new ControllerItemClass(CalItem.AC_V, CalibrationRole.User);
            ControllerCalibrationData data = new ControllerCalibrationData((ushort)item.Unit.Id, item.BaseCalPoints, new float[] { 221.5f }, new DateTime(2026, 12, 1));
            Assert.True(item.SetCalInfo(data));

            ControllerCalibrationData back;
            Assert.True(item.GetCalInfo(out back));
            // Only the actual value was given. The calibration point read back, 220, comes from
            // the item's base points.
            Assert.Equal(new float[] { 220f }, back.CalPoints);
            Assert.Equal(new float[] { 221.5f }, back.Actuals);
        }

        [Fact]
        public void FactoryRestoreResetsTheApps()
        {
            // Non-default values are set first, so the reset visibly changes them to sensor type 1
            // and Pt100_385.
            ThermalSettings.iSensorType = 0;
            ThermalSettings.SensorName = "K";
            FactoryRestore.Reset("1234");
            Assert.Equal(1, ThermalSettings.iSensorType);
            Assert.Equal(RTD.Pt100_385.Name, ThermalSettings.SensorName);
        }
    }
}
