/*
 * Three explicit options: Reference 0, DUT 1 and Both 2.
 */
namespace DRADETO.Documenting.Types
{
    public enum StabilityCriteria
    {
        Reference = 0,
        DUT = 1,
        Both = 2
    }
}
