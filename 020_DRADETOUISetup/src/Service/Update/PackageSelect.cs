using System;
using System.IO;
using DRADETO.Resources;
using DRADETO.UI.Components;

namespace DRADETO.UI.Setup.Service.Update
{
    /// <summary>
    /// Picks one of the update packages found on the USB disk, listed by file name.
    /// </summary>
    public class PackageSelect : RadioListForm
    {
        private readonly FileSystemInfo[] packages;

        public PackageSelect(FileSystemInfo[] packages)
            : base(StringsManager.GetString("DRADETO_Setup_PackageSelect"), Array.ConvertAll(packages, p => p.Name), -1)
        {
            this.packages = packages;
        }

        /// <summary>
        /// The full path of the package picked (empty before any).
        /// </summary>
        public string SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < packages.Length ? packages[SelectedIndex].FullName : string.Empty; }
        }
    }
}
