/*
 * Lets the user choose a stability criterion and keeps it in a JSON settings file. The constructor
 * loads the saved profile and shows its choice; list changes only update a pending field, which
 * the bottom button's handler writes to the file before closing with OK.
 */
using System;
using System.IO;
using System.Windows.Forms;

using DRADETO.Documenting.Types;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.Windows.Forms;

using Newtonsoft.Json;

namespace DRADETO.UI.Documenting
{
    public partial class DocumentingSettingForm : ucForm
    {
        private DocumentSettingProfile _profile;
        /// <summary>
        /// Pending choice, copied into the profile only when the bottom button is tapped.
        /// </summary>
        private StabilityCriteria _stableType;

        public DocumentingSettingForm()
        {
            InitializeComponent();

            _profile = new DocumentSettingProfile();
            // Without a saved file, the default profile stays in use.
            if (File.Exists(DocumentSettingProfile.FILEPATH))
            {
                using (var sr = new StreamReader(DocumentSettingProfile.FILEPATH))
                {
                    JsonSerializer ser = new JsonSerializer();
                    _profile = ser.Deserialize(sr, typeof(DocumentSettingProfile)) as DocumentSettingProfile;
                }
            }

            this.SuspendLayout();

            // With None here, the handler below sets the dialog result only after saving.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += BottomButton_Tapped;

            _stableType = _profile.StableType;
            // The list index is cast to and from the enum, so option order must match the enum's
            // integer values.
            liStableType.SelectedIndex = (int)_stableType;

            this.ResumeLayout(false);
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            _profile.StableType = _stableType;
            // Passing false overwrites the file instead of appending.
            using (var sw = new StreamWriter(DocumentSettingProfile.FILEPATH, false))
            {
                JsonSerializer ser = new JsonSerializer();
                ser.Serialize(sw, _profile);
            }

            this.DialogResult = DialogResult.OK;
        }

        private void liStableType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            _stableType = (StabilityCriteria)liStableType.SelectedIndex;
        }
    }
}
