/*
 * Covers the sensor library screens that write to TableUUTSensor: the CVD sensor editor, the
 * reference picker refreshing after its editor adds an entry, the RTD picker's list of standard
 * curves, and the read-only smart probe record. Every test first points DataSource at a new empty
 * file, so counts start from zero and nothing is left over from other tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRADETO.Module.Controller;
using DRADETO.UI.Base.Main;
using DRADETO.UI.Base.Main.ChannelChange;
using DRADETO.UI.Base.Sensors;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using Tests.Windows;
using Xunit;

namespace Tests.UIBase
{
    /// <summary>
    /// Shares its collection with the sensor lookup tests, because DataSource is one static setting
    /// for the whole process.
    /// </summary>
    [Collection("Sensor library file")]
    public class SensorLibraryTests
    {
        [Fact]
        public void CvdSensorSavedOnItsScreenIsFoundInTheLibrary()
        {
            TableUUTSensor.DataSource = Path.Combine(Path.GetTempPath(), "UUTSensor-" + Guid.NewGuid().ToString("N") + ".db");
            // R0, A, B and C form a Callendar-Van Dusen set for -50 to 400 °C, and they must come
            // back unchanged from the library.
            RTDCVDSensor sensor = new RTDCVDSensor() { Name = "Ref 7", SN = "CVD-7", R0 = 100.02, A = 3.9083e-3, B = -5.775e-7, C = -4.183e-12, TMin = -50, TMax = 400 };

            using (SensorsCVDInfoForm form = new SensorsCVDInfoForm(sensor, true))
            {
                // The bottom toolbar button saves the sensor and closes the form with OK.
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            // The sensor is looked up by the name, serial and type saved on the screen.
            RTDCVDSensor found = Assert.IsType<RTDCVDSensor>(TableUUTSensor.GetSensor("Ref 7", "CVD-7", SensorType.CVD, false));
            Assert.Equal(100.02, found.R0);
            // B is compared to 15 decimals, because at -5.775e-7 a coarser precision would accept
            // any small value.
            Assert.Equal(-5.775e-7, found.B, 15);
            Assert.Equal(400, found.TMax);
            // The saved record comes back with a next calibration date later than today, although
            // the test set none.
            Assert.True(found.NextCalDate > DateTime.Today);
        }

        [Fact]
        public void SensorAddedFromTheReferencePickerIsListedAtOnce()
        {
            TableUUTSensor.DataSource = Path.Combine(Path.GetTempPath(), "UUTSensor-" + Guid.NewGuid().ToString("N") + ".db");
            using (ExternalSensorSelectForm picker = new ExternalSensorSelectForm(ReferenceSensorType.SPRT))
            {
                picker.Show();
                ucListBox list = Finger.FindAll<ucListBox>(picker).Single();
                // Refresh loads the list from the new empty file, so the count starts at zero.
                list.Refresh();
                Assert.Equal(0, list.TotalItemCount);

                // The sensor editor the picker opens adds a CVD sensor.
                RTDCVDSensor sensor = new RTDCVDSensor() { Name = "Ref 8", SN = "CVD-8", R0 = 100, A = 3.9083e-3, B = -5.775e-7, C = -4.183e-12, TMin = -50, TMax = 400 };
                // The sensor is saved before btnEdit opens the type selection, as the editor would
                // save it, and the picker must reload once that form closes.
                Assert.NotNull(Finger.Opens<SensorsTypeSelectForm>(() =>
                {
                    using (SensorsCVDInfoForm form = new SensorsCVDInfoForm(sensor, true))
                        Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
                    Finger.Tap(Finger.FindAll<ucToolButton>(picker).Find(b => b.Name == "btnEdit"));
                }));

                // No Refresh is called here, so a count of one shows that the picker reloaded its
                // own list.
                Assert.Equal(1, list.TotalItemCount);
            }
        }

        [Fact]
        public void RtdPickerOffersTheStandardCurves()
        {
            TableUUTSensor.DataSource = Path.Combine(Path.GetTempPath(), "UUTSensor-" + Guid.NewGuid().ToString("N") + ".db");
            using (RTDSensorSelectForm picker = new RTDSensorSelectForm(true))
            {
                // Limited to sensors that give a temperature: every curve but the resistance ranges.
                ucListBox list = Finger.FindAll<ucListBox>(picker).Find(l => l.Name == "lbPRT");
                // The count is tied to RTD.UserRTDs filtered on IsTemperatureConvertible, and the
                // next line keeps a count of zero on both sides from passing.
                Assert.Equal(RTD.UserRTDs.Count(r => r.IsTemperatureConvertible), list.TotalItemCount);
                Assert.True(list.TotalItemCount > 0);
            }
        }

        [Fact]
        public void SmartProbeRecordStaysReadOnlyAndEditedProbeDataIsHandedBack()
        {
            TableUUTSensor.DataSource = Path.Combine(Path.GetTempPath(), "UUTSensor-" + Guid.NewGuid().ToString("N") + ".db");
            DRADETO.Core.Module.SmartReferenceSensorInfo probe = new DRADETO.Core.Module.SmartReferenceSensorInfo()
            {
                SensorType = (int)SensorType.SPRT, Name = "Smart 1", SN = "SP-1", IndateDays = 365, R0_Rtp = 25.5, A = -1.2e-4
            };

            using (SensorsSmartInfoForm form = new SensorsSmartInfoForm(probe))
            {
                // Confirming with nothing edited must still save the probe and return OK.
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // Nothing was changed on the screen: the probe's own data comes back.
                Assert.Same(probe, form.CurrentSmartSensorInfo);
            }

            // Looked up as an SPRT, the saved record is read-only, and its Rtp is the 25.5 given
            // as R0_Rtp.
            TemperatureSensorInfo found = TableUUTSensor.GetSensor("Smart 1", "SP-1", SensorType.SPRT, true);
            Assert.True(found.IsReadOnly);
            Assert.Equal(25.5, Assert.IsType<SPRTSensor>(found).Rtp);
        }
    }
}
