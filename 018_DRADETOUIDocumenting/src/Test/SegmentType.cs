using DRADETO.Documenting;
using DRADETO.Documenting.Color;
using DRADETO.Documenting.Figures;
using DRADETO.Module.Electric;
using DRADETO.Resources.Strings;
using DRADETO.UI.Documenting.Datas;
using DRADETO.UI.Documenting.Test.FigureAdapter;
using System.Windows.Forms;
using DRADETO.UI.Documenting.Utility;

namespace DRADETO.UI.Documenting.Test
{
    /// <summary>
    /// Kind of a test segment. Values are implicit, starting at Switch as zero, so order matters
    /// wherever the number is kept.
    /// </summary>
    public enum SegmentType
    {
        Switch,
        Continue,
        Error
    }
}
