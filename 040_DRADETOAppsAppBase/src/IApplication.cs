using System.Drawing;

using SelreFen.Application.Core;

namespace DRADETO.Apps.AppBase
{
    /// <summary>
    /// An application listed on the main menu and reached by factory restore and SCPI.
    /// </summary>
    public interface IApplication
    {
        /// <summary>
        /// Localized name shown on the main menu button.
        /// </summary>
        string AppName { get; }

        /// <summary>
        /// Image shown on the main menu button.
        /// </summary>
        Image AppImage { get; }

        /// <summary>
        /// False hides the application on this instrument.
        /// </summary>
        bool Enable { get; }

        /// <summary>
        /// Shows the application's screen as a dialog.
        /// </summary>
        void Open();

        /// <summary>
        /// Restores the application's settings and data to the factory state.
        /// </summary>
        void FactoryRestore(Roles role);

        /// <summary>
        /// Number of stored data records.
        /// </summary>
        int GetDatasCount();

        /// <summary>
        /// The stored record at the index as JSON, empty when there is none.
        /// </summary>
        string GetDataConfigInfo(int index);

        /// <summary>
        /// Deletes the stored record with the guid.
        /// </summary>
        void DeleteData(string guid);
    }
}
