using SDCModule.SDCDrawClass;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// Shows an edit display of the device menu: its values, one row each.
    /// </summary>
    public class SDCDrawEditDisplayForm : SDCDrawItemListForm
    {
        public SDCDrawEditDisplayForm(SDCDrawEditDisplay displayData)
            : base(displayData, true)
        {
        }
    }
}
