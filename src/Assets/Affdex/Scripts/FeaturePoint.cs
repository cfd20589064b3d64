/*
 * A facial landmark given by an integer id and x and y coordinates.
 */
namespace Affdex
{
    public struct FeaturePoint
    {
        public int id;
        public float x;
        public float y;
    }
}
