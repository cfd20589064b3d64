// Stand-in for the Affdex SDK's DebugFeatureViewer, which draws a face's feature points; here it keeps the face.
using UnityEngine;

namespace Affdex
{
    public class DebugFeatureViewer : MonoBehaviour
    {
        public Face face;

        public void ShowFace(Face face) { this.face = face; }
    }
}
