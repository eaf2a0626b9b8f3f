// Stand-in for the Unity components, assets and services that src/ calls (Animator, TextMesh,
// renderers, audio, particles, UI, Input, Gizmos, Debug): they keep the state that the start in
// play/ prints and draw or play nothing. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Keeps its parameters; a trigger reads as a bool that stays set.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => _parameters[name] = value;

        public void SetTrigger(string name) => _parameters[name] = true;

        public void SetFloat(string name, float value) => _parameters[name] = value;

        public bool GetBool(string name) => _parameters.TryGetValue(name, out var value) && value is true;

        public void Update(float deltaTime)
        {
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Renderer : Component
    {
        public Rendering.ShadowCastingMode shadowCastingMode;
        public bool receiveShadows;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Camera : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public Color startColor;

        public bool isStopped { get; private set; }

        public void Stop() => isStopped = true;
    }

    /// <summary>
    /// Remembers the clips it was asked to play, in order.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public List<AudioClip> played { get; } = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    public static class Input
    {
        public static bool anyKey => false;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    namespace Rendering
    {
        public enum ShadowCastingMode
        {
            Off,
            On
        }
    }

    namespace Serialization
    {
        [AttributeUsage(AttributeTargets.Field)]
        public class FormerlySerializedAsAttribute : Attribute
        {
            public FormerlySerializedAsAttribute(string oldName)
            {
            }
        }
    }

    namespace UI
    {
        public class Text : Component
        {
            public string text;
        }

        public class CanvasRenderer
        {
            float _alpha = 1;

            public void SetAlpha(float alpha) => _alpha = alpha;

            public float GetAlpha() => _alpha;
        }

        /// <summary>
        /// CrossFadeAlpha sets the alpha at once: nothing is drawn to fade.
        /// </summary>
        public class Image : Component
        {
            CanvasRenderer _canvasRenderer;

            public CanvasRenderer canvasRenderer => _canvasRenderer ??= new CanvasRenderer();

            public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
        }
    }
}
