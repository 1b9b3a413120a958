/*
 * Lets the user choose the system temperature unit from a radio list and stores the choice in
 * SystemSettings.
 */
using System;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Settings;
using SelreFen.Application.Core;
using DRADETO.UI.Components;
using DRADETO.Resources;
namespace DRADETO.UI.Base.Main
{
    public static class TemperatureUnitsEditor
    {
        public static void EditSystemTemperatureUnit()
        {
            TemperatureUnit tmpu = SystemSettings.SystemTemperatureUnit;
            // When no unit is currently set, nothing is shown or changed.
            if (tmpu != null)
            {
                // The dialog opens on the position of the current unit's name in
                // Helper.TemperatureUnitNames.
                using (RadioListForm dialog = new RadioListForm(StringsManager.GetString("DRADETO_Display_Unit"), Helper.TemperatureUnitNames.ToArray(), Helper.TemperatureUnitNames.IndexOf(tmpu.Name), false))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // The index comes from the names list but is used to index
                        // TemperatureUnits, so it is checked against that list's count first.
                        if (dialog.SelectedIndex < Helper.TemperatureUnits.Count)
                        {
                            TemperatureUnit selectedUnit = Helper.TemperatureUnits[dialog.SelectedIndex];
                            SystemSettings.SystemTemperatureUnit = selectedUnit;
                        }
                    }
                }
            }
        }
    }
}
