/*
 * Cycles the RawImage on this object through the frames array at fps frames per second, looping
 * endlessly.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gif : MonoBehaviour
{
    [SerializeField]
    public Texture2D[] frames;

    [SerializeField]
    public int fps = 10;

    // Loop through frames repeatedly
    void Update()
    {
        var index = (int)(Time.time * fps) % frames.Length;

        GetComponent<RawImage>().texture = frames[index];
    }
}
