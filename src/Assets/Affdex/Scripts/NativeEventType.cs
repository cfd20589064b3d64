/*
 * Internal int-coded native event kinds: image results, face found and face lost.
 */
namespace Affdex
{
    internal enum NativeEventType : int
    {
        ImageResults = 0,
        FaceFound = 1,
        FaceLost = 2,
    }
}
