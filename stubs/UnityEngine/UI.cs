// Stand-in for Unity's UI (UnityEngine.UI), EventSystem (UnityEngine.EventSystems), SceneManager
// (UnityEngine.SceneManagement), and the namespaces that scripts import without calling anything of them.
// Each frame, the run shows each text or sprite that changed.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            color = targetColor;
        }

        // What the graphic shows, and what the run last showed of it.
        internal virtual object shown { get { return null; } }
        object reported;

        // Shows the graphic's text or sprite where it changed since the last frame.
        internal void Report()
        {
            if (Equals(reported, shown)) return;
            reported = shown;
            Engine.Output(name + ": " + (shown == null ? "none" : shown.ToString().Replace("\n", "\\n")));
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
        public int fontSize { get; set; } = 14;
        internal override object shown { get { return text == string.Empty ? null : text; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        internal override object shown { get { return sprite; } }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; } = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The scene switches at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}

namespace UnityEngine.Networking
{
    // Imported by game.cs and fantasmas.cs, which call nothing of it.
    internal static class Unused { }
}

namespace UnityEngine.Audio
{
    // Imported by raiva3.cs, which calls nothing of it.
    internal static class Unused { }
}
