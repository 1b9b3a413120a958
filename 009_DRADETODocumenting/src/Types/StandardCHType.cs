/*
 * Channel types: UnKnow is 0 and the rest count up implicitly to Hart at 10.
 */
namespace DRADETO.Documenting.Types
{
    public enum StandardCHType
    {
        UnKnow = 0,
        InnerT,
        PRT,
        mAInput,
        mVInput,
        R400,
        R4K,
        RTD,
        TC,
        Switch,
        Hart
    }
}
