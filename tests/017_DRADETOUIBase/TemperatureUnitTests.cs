/*
 * Checks the system temperature unit editor. A unit tapped on the radio list opened by
 * TemperatureUnitsEditor becomes SystemSettings.SystemTemperatureUnit and is announced through
 * OnSystemTemperatureUnitChanged. The old unit is restored afterwards.
 */
using System.Windows.Forms;
using DRADETO.Core.Settings;
using DRADETO.UI.Base.Main;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using Tests.Windows;
using Xunit;

namespace Tests.UIBase
{
    [Collection("Language")]
    public class TemperatureUnitTests
    {
        /// <summary>
        /// Taps the entry at the index on the unit list once it is open.
        /// </summary>
        private static void PickOnUnitList(int index)
        {
            // The handler is set up before the list opens, because the editor shows the list
            // modally and does not return until a unit is tapped.
            Finger.WhenOpens<RadioListForm>(f => Finger.Tap(Finger.FindAll<ucRadioButton>(f)[index]));
        }

        [Fact]
        public void UnitPickedOnTheListBecomesTheSystemUnit()
        {
            TemperatureUnit before = SystemSettings.SystemTemperatureUnit;
            TemperatureUnit seen = null;
            SystemSettings.SystemSettingTemperatureUnitChangedEventHandler handler = u => seen = u;
            SystemSettings.OnSystemTemperatureUnitChanged += handler;
            try
            {
                int fahrenheit = DRADETO.Core.Helper.TemperatureUnits.IndexOf(TemperatureUnit.F);
                // Fahrenheit is picked unless it is already the unit, and then the first entry is
                // picked. This way the pick always changes the unit and the event fires.
                PickOnUnitList(before == TemperatureUnit.F ? 0 : fahrenheit);
                TemperatureUnitsEditor.EditSystemTemperatureUnit();

                TemperatureUnit expected = before == TemperatureUnit.F ? DRADETO.Core.Helper.TemperatureUnits[0] : TemperatureUnit.F;
                Assert.Same(expected, SystemSettings.SystemTemperatureUnit);
                Assert.Same(expected, seen);
            }
            finally
            {
                // Removing the handler and restoring the unit in finally keeps this test's unit
                // out of the tests that follow.
                SystemSettings.OnSystemTemperatureUnitChanged -= handler;
                SystemSettings.SystemTemperatureUnit = before;
            }
        }
    }
}
