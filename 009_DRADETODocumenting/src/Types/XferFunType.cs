/*
 * Function kinds with explicit values 0, 1, 2, 4, 5, 16 and 32, used as plain numbers rather than
 * bit flags since no Flags attribute is set.
 */
namespace DRADETO.Documenting.Types
{
    public enum XferFunType
    {
        [SelreFen.Application.Core.EnumDescription("DRADETO_Xfunc_Linear")]
        Linear = 0,

        [SelreFen.Application.Core.EnumDescription("DRADETO_Xfunc_SquareRoot")]
        SquareRoot = 1,

        [SelreFen.Application.Core.EnumDescription("DRADETO_Xfunc_Square")]
        Square = 2,

        Pow3SquareRoot = 4,

        Pow5SquareRoot = 5,

        Switch = 16,

        Formula = 32
    }
}
