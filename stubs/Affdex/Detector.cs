// Stand-in for the Affdex SDK's Detector. It does no image analysis: each frame it takes its input's
// current frame, whose scores came with it, and calls every ImageResultsListener in the scene. As the
// SDK's tracker does, it gives a face found again after a loss a new id.
using System.Collections.Generic;
using UnityEngine;

namespace Affdex
{
    public class Detector : MonoBehaviour
    {
        bool faceShown;
        int faceId;

        void Update()
        {
            var input = GetComponent<DetectorInput>();
            if (input == null || !input.Take(out FaceData? frame)) return;
            var faces = new Dictionary<int, Face>();
            if (frame.HasValue) faces[faceId] = new Face(frame.Value);
            var listeners = FindObjectsOfType(typeof(ImageResultsListener)) as ImageResultsListener[];
            foreach (var listener in listeners)
            {
                if (frame.HasValue && !faceShown) listener.onFaceFound(Time.time, faceId);
                if (!frame.HasValue && faceShown) listener.onFaceLost(Time.time, faceId);
                listener.onImageResults(faces);
            }
            if (faceShown && !frame.HasValue) faceId++;
            faceShown = frame.HasValue;
        }
    }
}
