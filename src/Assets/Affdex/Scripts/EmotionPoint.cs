/*
 * Pairs an Emotions value with its float score for native marshalling.
 */
using System.Runtime.InteropServices;

namespace Affdex
{
    public struct EmotionPoint
    {
        [MarshalAs(UnmanagedType.I4)]
        public Emotions emotion;
        public float value;
    }
}
