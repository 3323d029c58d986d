// Stand-in for the Unity engine: plain rendering, sound and UI components (../shared/engine.md).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
    }

    /// <summary>Draws nothing; its flag and colour are kept.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Canvas : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>No sound device here: plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) { calls.Add(call); }
        public void Invoke() { foreach (Action call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1f;
    }

    /// <summary>The start presses a button by invoking onClick, only while it is active and interactable.</summary>
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>An image effect: only its enabled flag is kept.</summary>
    public class Blur : UnityEngine.MonoBehaviour
    {
    }
}
