using Affdex;
using UnityEngine;

public class ViewCam : MonoBehaviour
{

    public CameraInput cameraInput;
    public VideoFileInput movieInput;

    // Use this for initialization
    void Start()
    {
        if (!AffdexUnityUtils.ValidPlatform())
        {
            return;
        }

        // A movie input, when assigned, takes precedence over the camera.
        var texture = movieInput != null ? movieInput.Texture : cameraInput.Texture;

        if (texture == null)
        {
            return;
        }
        GetComponent<MeshRenderer>().material.mainTexture = texture;

        if (cameraInput != null)
        {
            // Negated so the quad turns opposite to the reported video rotation.
            float ccw = -cameraInput.videoRotationAngle;
            transform.rotation = transform.rotation * Quaternion.AngleAxis(ccw, Vector3.forward);
        }

        // A 640x480 texture gives 1.333, so a quad of height 1 becomes 1.333 wide.
        float aspect = (float)texture.width / texture.height;

        // NOTE: scale field of view horizontally
        // "transform.localScale.y" is the base as this script is mostly used on Unity's default quad.
        transform.localScale = new Vector3(transform.localScale.y * aspect, transform.localScale.y, 1);
    }
}
