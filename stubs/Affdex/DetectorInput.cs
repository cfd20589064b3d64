// Stand-in for the Affdex SDK's inputs, the camera device (CameraInput) and a video file (VideoFileInput).
// Each holds the frame that the host hands it, a face with its scores or no face, until the Detector takes it.
using UnityEngine;

namespace Affdex
{
    public abstract class DetectorInput : MonoBehaviour, IDetectorInput
    {
        // The picture the input shows; the frames themselves are not pictures here.
        public Texture Texture { get; } = new Texture2D(640, 480) { name = "camera" };

        bool handed;
        FaceData? frame;

        // Hands the input one frame: a face, or null for a frame with no face.
        public void Hand(FaceData? face)
        {
            handed = true;
            frame = face;
        }

        // The frame handed since the last take, if any.
        internal bool Take(out FaceData? face)
        {
            face = frame;
            bool had = handed;
            handed = false;
            return had;
        }
    }

    public class CameraInput : DetectorInput
    {
        public float videoRotationAngle;
    }

    public class VideoFileInput : DetectorInput { }
}
