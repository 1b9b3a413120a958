using DRADETO.Core;
using DRADETO.Resources;
using System.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Asks for the password that guards protected data before it is changed or deleted.
    /// </summary>
    public static class AuthorityManagerHelper
    {
        /// <summary>
        /// With a data password set, asks for it; true when there is none or it was typed right.
        /// </summary>
        public static bool CheckPassword(string dataPassword)
        {
            return CheckPassword(dataPassword, null, null);
        }

        /// <summary>
        /// With a data password set (given as its MD5 hash), asks for a password; true when there
        /// is none or it is the data password or one of engPasswords, false when it is wrong or
        /// the box is cancelled.
        /// </summary>
        public static bool CheckPassword(string dataPassword, string[] engPasswords, string title)
        {
            if (string.IsNullOrEmpty(dataPassword))
                return true;
            using (NumericBox box = new NumericBox(AuthorityManager.ComparePassword, dataPassword, engPasswords))
            {
                if (!string.IsNullOrEmpty(title))
                    box.Title = title;
                return box.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// With a data password set, asks for it; true when there is none or it was typed right.
        /// </summary>
        public static bool CheckDataSecurityPassword(string title)
        {
            string dataPassword = AuthorityManager.DataPassword;
            if (string.IsNullOrEmpty(dataPassword))
                return true;
            return CheckPassword(dataPassword, null, title);
        }
    }
}
