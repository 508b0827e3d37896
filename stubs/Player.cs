// Stand-in for the Unity player: runs the frames (pointer messages, Start, Update, coroutines, delayed
// destroys, scene loads) and takes what the player would get from the device. Used by example/ and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
            public int frame;
        }

        internal static List<(Object obj, float time)> dying = new List<(Object, float)>();
        internal static string nextScene;
        static List<Routine> routines = new List<Routine>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static int frame;
        static bool wasHeld;
        static GameObject pressed, hovered;

        /// <summary>Destroys everything and starts afresh, with prefs kept under dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var go in Object.objects.ToArray())
                if (go.transform.parent == null) go.DestroyNow();
            Object.objects.Clear();
            Object.all.Clear();
            routines.Clear();
            dying.Clear();
            scenes.Clear();
            nextScene = null;
            SceneManager.active = "";
            Time.time = Time.deltaTime = 0;
            frame = 0;
            Input.held = wasHeld = Input.released = false;
            Input.keys.Clear();
            pressed = hovered = null;
            SetScreen(750, 1334);
            Screen.fullScreen = false;
            Application.persistentDataPath = dataPath;
            PlayerPrefs.values = null;
            Random.InitState(0);
            Steamworks.SteamUserStats.achievements.Clear();
        }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>An object that stays out of the scene, as a prefab asset does: only its copies run.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            return new GameObject(name, components) { asset = true };
        }

        public static void AddClip(Animator animator, string state, float length, params (float time, string method)[] events)
        {
            animator.clips[state] = (length, events);
        }

        public static void SetScreen(int width, int height, params Resolution[] resolutions)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.currentResolution = new Resolution { width = width, height = height };
            Screen.resolutions = resolutions;
        }

        public static void SetPointer(Vector2 position, bool held)
        {
            Input.mousePosition = position;
            Input.held = held;
        }

        /// <summary>The key counts as pressed in the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.keys.Add(key);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Next(routine)) routines.Add(routine);
        }

        static bool Next(Routine routine)
        {
            if (!routine.steps.MoveNext()) return false;
            routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routine.frame = frame;
            return true;
        }

        static IEnumerable<Behaviour> Running()
        {
            return Object.all.ToArray().OfType<Behaviour>().Where(b => b.enabled && b.gameObject.activeInHierarchy);
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frame++;
            Input.released = wasHeld && !Input.held;
            Pointer(!wasHeld && Input.held);
            foreach (var b in Running())
            {
                if (b.started) continue;
                b.started = true;
                Object.Send(b, "Start");
            }
            foreach (var b in Running())
                if (b.started) Object.Send(b, "Update");
            foreach (var routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (routine.frame < frame && Time.time >= routine.until && !Next(routine)) routines.Remove(routine);
            }
            foreach (var dead in dying.ToArray())
            {
                if (dead.time > Time.time) continue;
                dying.Remove(dead);
                dead.obj.DestroyNow();
            }
            if (nextScene != null) LoadScene();
            Object.all.RemoveAll(c => c.destroyed);
            Object.objects.RemoveAll(go => go.destroyed);
            wasHeld = Input.held;
            Input.released = false;
            Input.keys.Clear();
        }

        /// <summary>
        /// A press over an active BoxCollider2D sends OnMouseDown, the release OnMouseUp to the
        /// pressed object, and leaving a collider OnMouseExit.
        /// </summary>
        static void Pointer(bool press)
        {
            GameObject over = null;
            var camera = Camera.main;
            if (camera)
            {
                var point = (Vector2)camera.ScreenToWorldPoint(Input.mousePosition);
                foreach (var box in Object.all.OfType<BoxCollider2D>())
                    if (box.enabled && box.gameObject.activeInHierarchy && box.OverlapPoint(point)) over = box.gameObject;
            }
            if (hovered && hovered != over) SendAll(hovered, "OnMouseExit");
            hovered = over;
            if (press)
            {
                pressed = over;
                if (over) SendAll(over, "OnMouseDown");
            }
            if (Input.released)
            {
                if (pressed) SendAll(pressed, "OnMouseUp");
                pressed = null;
            }
        }

        internal static void SendAll(GameObject target, string method)
        {
            foreach (var c in target.components.ToArray()) Object.Send(c, method);
        }

        static void LoadScene()
        {
            var name = nextScene;
            nextScene = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' is not registered");
                return;
            }
            foreach (var go in Object.objects.ToArray())
                if (go.transform.parent == null && !go.keep && !go.asset) go.DestroyNow();
            SceneManager.active = name;
            build();
        }
    }
}
