/*
 * Nine int-backed emotion kinds numbered 0 to 8, matching FaceData's nine-slot emotions array.
 */
namespace Affdex
{
    public enum Emotions : int
    {
        Joy = 0,
        Fear = 1,
        Disgust = 2,
        Sadness = 3,
        Anger = 4,
        Surprise = 5,
        Contempt = 6,
        Valence = 7,
        Engagement = 8,
    }
}
