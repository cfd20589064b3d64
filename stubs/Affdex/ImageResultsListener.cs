// Stand-in for the Affdex SDK's ImageResultsListener: a scene script that the Detector hands its results.
using System.Collections.Generic;
using UnityEngine;

namespace Affdex
{
    public abstract class ImageResultsListener : MonoBehaviour
    {
        public abstract void onFaceFound(float timestamp, int faceId);
        public abstract void onFaceLost(float timestamp, int faceId);
        public abstract void onImageResults(Dictionary<int, Face> faces);
    }
}
