/*
 * Pairs an Expressions value with its float score for native marshalling.
 */
using System.Runtime.InteropServices;

namespace Affdex
{
    public struct ExpressionPoint
    {
        [MarshalAs(UnmanagedType.I4)]
        public Expressions expression;
        public float value;
    }
}
