// Stand-in for the Affdex SDK's Detector. It does no image analysis: each frame it takes its input's
// current frame, whose scores came with it, and calls every ImageResultsListener in the scene.
using System.Collections.Generic;
using UnityEngine;

namespace Affdex
{
    public class Detector : MonoBehaviour
    {
        bool faceShown;

        void Update()
        {
            var input = GetComponent<DetectorInput>();
            if (input == null || !input.Take(out FaceData? frame)) return;
            var faces = new Dictionary<int, Face>();
            if (frame.HasValue) faces[0] = new Face(frame.Value);
            var listeners = FindObjectsOfType(typeof(ImageResultsListener)) as ImageResultsListener[];
            foreach (var listener in listeners)
            {
                if (frame.HasValue && !faceShown) listener.onFaceFound(Time.time, 0);
                if (!frame.HasValue && faceShown) listener.onFaceLost(Time.time, 0);
                listener.onImageResults(faces);
            }
            faceShown = frame.HasValue;
        }
    }
}
