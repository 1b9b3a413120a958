/*
 * Sensor types numbered 0 to 15 without gaps and grouped by element; each description is the
 * member name with its suffix in parentheses, except CVD at 15, whose description is its bare
 * name.
 */
namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// 热电阻的类型
    /// </summary>
    public enum RTDSensorType
    {
        // Pt 铂电阻
        [SelreFen.Application.Core.EnumDescription("Pt(385)")]
        Pt_385 = 0,
        /// <summary>
        /// Values are explicit, so each member keeps its number even if the list is reordered.
        /// </summary>
        [SelreFen.Application.Core.EnumDescription("Pt(3910)")]
        Pt_3910 = 1,
        [SelreFen.Application.Core.EnumDescription("Pt(3911)")]
        Pt_3911 = 2,
        [SelreFen.Application.Core.EnumDescription("Pt(3916)")]
        Pt_3916 = 3,
        [SelreFen.Application.Core.EnumDescription("Pt(3926)")]
        Pt_3926 = 4,
        // Cu 铜电阻
        [SelreFen.Application.Core.EnumDescription("Cu(426)")]
        Cu_426 = 5,
        [SelreFen.Application.Core.EnumDescription("Cu(427)")]
        Cu_427 = 6,
        [SelreFen.Application.Core.EnumDescription("Cu(428)")]
        Cu_428 = 7,
        // Ni 镍电阻
        [SelreFen.Application.Core.EnumDescription("Ni(500)")]
        Ni_500 = 8,
        [SelreFen.Application.Core.EnumDescription("Ni(617)")]
        Ni_617 = 9,
        [SelreFen.Application.Core.EnumDescription("Ni(618)")]
        Ni_618 = 10,
        [SelreFen.Application.Core.EnumDescription("Ni(672)")]
        Ni_672 = 11,
        /// <summary>
        /// П_391 uses a Cyrillic letter, which C# allows in identifiers; it follows Ni_672 without
        /// a group comment of its own.
        /// </summary>
        [SelreFen.Application.Core.EnumDescription("П(391)")]
        П_391 = 12,
        // M 铜电阻
        [SelreFen.Application.Core.EnumDescription("M(428)")]
        M_428 = 13,
        [SelreFen.Application.Core.EnumDescription("M(426)")]
        M_426 = 14,
        // cvd 铂电阻
        [SelreFen.Application.Core.EnumDescription("CVD")]
        CVD = 15
    }
}
