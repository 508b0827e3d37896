// Stand-in for the Unity engine's built-in components (Camera, BoxCollider2D, SpriteRenderer, TextMesh,
// Animator, ParticleSystem, AudioSource), written from what src/ calls. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic: orthographicSize world units for half the screen height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unit = 2 * orthographicSize / Screen.height;
            var centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unit, centre.y + (position.y - Screen.height / 2f) * unit, centre.z + position.z);
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public bool OverlapPoint(Vector2 point)
        {
            var scale = (Vector2)transform.lossyScale;
            var centre = (Vector2)transform.position + offset * scale;
            return Mathf.Abs(point.x - centre.x) <= size.x * scale.x / 2 && Mathf.Abs(point.y - centre.y) <= size.y * scale.y / 2;
        }
    }

    public class SpriteRenderer : Component
    {
        public Vector2 size;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    /// <summary>
    /// Plays the clips that Player.AddClip gives it: once a playing clip reaches an event's time, the
    /// event's method is sent to the components of this object.
    /// </summary>
    public class Animator : Behaviour
    {
        internal Dictionary<string, (float length, (float time, string method)[] events)> clips =
            new Dictionary<string, (float, (float, string)[])>();
        float time;
        public string state { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            state = stateName;
            time = clips.TryGetValue(stateName, out var clip) ? normalizedTime * clip.length : 0;
        }

        void Update()
        {
            var playing = state;
            if (playing == null || !clips.TryGetValue(playing, out var clip) || time >= clip.length) return;
            var from = time;
            time += Time.deltaTime;
            foreach (var e in clip.events)
                if (from < e.time && e.time <= time && state == playing) Player.SendAll(gameObject, e.method);
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmitting
    }

    public class ParticleSystem : Component
    {
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
