/*
 * Holds the stability criterion used for document settings, along with a JSON file path under the
 * profiles folder. The static constructor creates that folder's task subfolder the first time the
 * type is used.
 */
using DRADETO.Core;
using DRADETO.Documenting.Types;
using DRADETO.Module.Electric;
using Newtonsoft.Json;

namespace DRADETO.UI.Documenting.Common
{
    public class DocumentSettingProfile
    {
        /// <summary>
        /// The path is built once, when the type initializes. It is fixed by the FilePath.Profiles
        /// value at that moment.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\DocumentSettings.json", FilePath.Profiles);

        /// <summary>
        /// Runs once per application domain, before the first instance or static member use, so the
        /// task directory exists before anything touches FILEPATH.
        /// </summary>
        static DocumentSettingProfile()
        {
            if(!System.IO.Directory.Exists(string.Format("{0}\\task", FilePath.Profiles)))
                System.IO.Directory.CreateDirectory(string.Format("{0}\\task", FilePath.Profiles));
        }
        private StabilityCriteria _stableType;
        /// <summary>
        /// 稳定性类型
        /// </summary>
        public StabilityCriteria StableType
        {
            get { return _stableType; }
            set { _stableType = value; }
        }
        /// <summary>
        /// New settings default to the reference stability criterion.
        /// </summary>
        public DocumentSettingProfile()
        {
            StableType = StabilityCriteria.Reference;
        }
    }
}
