/*
 * Plugs the dehumidification tool into the application base with a localized name, an icon, a
 * modal form and a settings reset on factory restore.
 */
using System.Drawing;
using DRADETO.Apps.AppBase;
using DRADETO.Resources;
using DRADETO.UI.Base;
using SelreFen.Application.Core;

namespace DRADETO.Apps.Dehumidification
{
    public class DehumidificationApp : ApplicationBase
    {
        #region Override members

        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Applications_Dehumidification"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.Maintenance; }
        }

        public override void Open()
        {
            // Open blocks until the modal form closes, and the using block then disposes it.
            using (DehumidificationForm frmDehumidification = new DehumidificationForm())
            {
                frmDehumidification.ShowDialog();
            }
        }

        /// <summary>
        /// The role is ignored, so every role resets the same settings.
        /// </summary>
        public override void FactoryRestore(Roles role)
        {
            DehumidificationSettings.FactoryRestore();
        }

        #endregion
    }
}
