/*
 * Letter-named types with explicit values 0 to 14 in declaration order; the trailing comma is
 * legal.
 */
namespace DRADETO.Documenting.Types
{
    public enum TCType
    {
        A = 0,
        B = 1,
        C = 2,
        D = 3,
        E = 4,
        G = 5,
        J = 6,
        K = 7,
        L = 8,
        LR = 9,
        N = 10,
        R = 11,
        S = 12,
        T = 13,
        U = 14,
    }
}
