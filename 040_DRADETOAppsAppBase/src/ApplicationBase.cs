using System.Drawing;

using SelreFen.Application.Core;

namespace DRADETO.Apps.AppBase
{
    /// <summary>
    /// Base of every application. Applications without stored data keep the data members' defaults.
    /// </summary>
    public abstract class ApplicationBase : IApplication
    {
        /// <summary>
        /// Localized name shown on the main menu button.
        /// </summary>
        public abstract string AppName { get; }

        /// <summary>
        /// Image shown on the main menu button.
        /// </summary>
        public abstract Image AppImage { get; }

        /// <summary>
        /// True unless an application says otherwise.
        /// </summary>
        public virtual bool Enable
        {
            get { return true; }
        }

        /// <summary>
        /// Shows the application's screen as a dialog.
        /// </summary>
        public abstract void Open();

        /// <summary>
        /// Restores the application's settings and data to the factory state.
        /// </summary>
        public abstract void FactoryRestore(Roles role);

        /// <summary>
        /// Number of stored data records; none by default.
        /// </summary>
        public virtual int GetDatasCount()
        {
            return 0;
        }

        /// <summary>
        /// The stored record at the index as JSON; empty by default.
        /// </summary>
        public virtual string GetDataConfigInfo(int index)
        {
            return string.Empty;
        }

        /// <summary>
        /// Deletes the stored record with the guid; nothing to delete by default.
        /// </summary>
        public virtual void DeleteData(string guid)
        {
        }
    }
}
