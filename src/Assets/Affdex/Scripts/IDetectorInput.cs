/*
 * Contract for a detector input source, exposing its image as a Unity Texture.
 */
using UnityEngine;

namespace Affdex
{
    public interface IDetectorInput
    {
        Texture Texture { get; }
    }
}
