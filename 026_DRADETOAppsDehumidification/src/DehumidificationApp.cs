using System.Drawing;
using DRADETO.Apps.AppBase;
using DRADETO.Resources;
using DRADETO.UI.Base;
using SelreFen.Application.Core;

namespace DRADETO.Apps.Dehumidification
{
    /// <summary>
    /// Application class for dehumidification program.
    /// </summary>
    public class DehumidificationApp : ApplicationBase
    {
        #region Overridden Properties

        /// <summary>
        /// Gets the application display name.
        /// </summary>
        /// <value>
        /// The name of the app.
        /// </value>
        public override string AppName
        {
            get
            {
                // The name is looked up on each read, so it follows the current language.
                return StringsManager.GetString("DRADETO_Applications_Dehumidification");
            }
        }

        /// <summary>
        /// Gets the image used on main menu button.
        /// </summary>
        /// <value>
        /// The app image.
        /// </value>
        public override Image AppImage
        {
            get
            {
                return ImagesManager.Maintenance;
            }
        }

        #endregion
        #region Overridden Methods

        /// <summary>
        /// Opens the DehumidificationForm.
        /// </summary>
        public override void Open()
        {
            // The form is disposed when the dialog closes, so each Open call builds a fresh
            // DehumidificationForm; the argument 1 is passed as the form requires.
            using (var form = new DehumidificationForm(1))
            {
                // ShowDialog blocks until the user closes the form, so Open does not return while
                // the dialog is shown.
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Restores the factory settings.
        /// </summary>
        /// <param name="role">Role of currently logged user to be used</param>
        public override void FactoryRestore(Roles role)
        {
            // The role argument is ignored, so every role restores the same dehumidification
            // defaults.
            DehumidificationSettings.FactoryRestore();
        }

        #endregion
    }
}
