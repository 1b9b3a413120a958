/*
 * Three segment kinds, implicitly numbered 0, 1 and 2 in declaration order.
 */
using DRADETO.Documenting;
using DRADETO.Module.Electric;
using DRADETO.UI.Documenting.Datas;
using System.Windows.Forms;

namespace DRADETO.UI.Documenting.Test
{
    public enum SegmentType
    {
        Switch,
        Continue,
        Error
    }
}
