// Stand-in for Unity's assets and their players: Texture, Texture2D, Sprite, AudioClip, Material,
// MeshRenderer, AudioSource. Nothing is drawn or heard; a sound played is recorded and shown.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class MeshRenderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // Every clip this source played, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { PlayOneShot(clip); }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            Engine.Output("sound: " + (clip == null ? "none" : clip.name));
        }

        public void Stop() { }
    }
}
