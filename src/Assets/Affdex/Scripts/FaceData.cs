/*
 * Fixed-layout face result for native interop; ByValArray inlines exactly 9 emotion, 15 expression
 * and 34 feature-point entries after the measurements.
 */
using System.Runtime.InteropServices;

namespace Affdex
{
    public struct FaceData
    {
        public Measurements measurements;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        public EmotionPoint[] emotions;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public ExpressionPoint[] expressions;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 34)]
        public FeaturePoint[] featurePoints;
    }
}
