/*
 * Fifteen int-backed expression kinds numbered 0 to 14, the same count as FaceData's fifteen-slot
 * expressions array.
 */
namespace Affdex
{
    public enum Expressions : int
    {
        Smile = 0,
        InnerBrowRaise = 1,
        BrowRaise = 2,
        BrowFurrow = 3,
        NoseWrinkle = 4,
        UpperLipRaise = 5,
        LipCornerDepressor = 6,
        ChinRaise = 7,
        LipPucker = 8,
        LipPress = 9,
        LipSuck = 10,
        MouthOpen = 11,
        Smirk = 12,
        EyeClosure = 13,
        Attention = 14,
    }
}
