// Stand-in for the Unity engine: time, screen, input, platform and GUI events, which the host sets,
// and Host, the host's side: it runs frames, coroutines included, and resets the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        internal static float time;
    }

    public struct Resolution {
        public int width, height;
    }

    public static class Screen {
        private static Rect? safe;
        public static int width, height;
        public static float dpi;
        public static bool fullScreen;
        public static Resolution currentResolution;
        static Screen() { Reset(); }
        public static Rect safeArea { get { return safe ?? new Rect(0, 0, width, height); } set { safe = value; } }
        public static void SetResolution(int width, int height, bool fullscreen) {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
        internal static void Reset() {
            safe = null;
            SetResolution(1920, 1080, false);
            dpi = 96;
            currentResolution = new Resolution { width = 1920, height = 1080 };
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input {
        internal static bool[] heldBefore = new bool[3];
        public static bool[] mouseButtonsHeld = new bool[3];
        /// <summary>
        /// A public array that the program assigns; in Unity, Input.touches is read-only and filled
        /// by the engine each frame.
        /// </summary>
        public static Touch[] touches = new Touch[0];
        public static bool mousePresent;
        public static Vector3 mousePosition;
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return mouseButtonsHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseButtonsHeld[button] && !heldBefore[button]; }
    }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer, Android }

    public static class Application {
        public static RuntimePlatform platform;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android; } }
    }

    public enum EventType { Repaint, ScrollWheel }

    public class Event {
        public static Event current;
        public EventType type;
        public Vector2 delta;
    }

    public static class Host {
        private class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float resumeAt;
            public int frame;
        }
        private static readonly List<Routine> routines = new List<Routine>();
        private static int frame;

        // Empties the world and puts the screen, input and platform back as a new machine has them.
        public static void Reset() {
            GameObject.all.ForEach(o => { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); });
            GameObject.all.Clear();
            routines.Clear();
            Screen.Reset();
            Input.touches = new Touch[0];
            Input.mousePresent = false;
            Input.mousePosition = Vector3.zero;
            Array.Clear(Input.mouseButtonsHeld);
            Array.Clear(Input.heldBefore);
            Application.platform = RuntimePlatform.LinuxPlayer;
            Event.current = null;
            SceneManagement.SceneManager.requestedScene = null;
            Time.time = 0;
        }

        // Runs one frame of the given length; guiEvent is what OnGUI sees, else a repaint.
        public static void Frame(float deltaTime, Event guiEvent = null) {
            frame++;
            Time.time += deltaTime;
            // Both get the same frame length, as if the time scale were always 1; in Unity,
            // deltaTime is multiplied by Time.timeScale and unscaledDeltaTime is not.
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            foreach(Behaviour behaviour in Behaviour.Live().Where(b => !b.started)) {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Send("Update");
            Resume(r => r.wait == null ? r.frame < frame : r.wait is WaitForSeconds && Time.time >= r.resumeAt);
            Send("LateUpdate");
            Event.current = guiEvent ?? new Event { type = EventType.Repaint };
            // OnGUI is called once per frame, with one event; Unity calls OnGUI several times per
            // frame, once for layout and once for each event, including the repaint.
            Send("OnGUI");
            Resume(r => r.wait is WaitForEndOfFrame);
            Array.Copy(Input.mouseButtonsHeld, Input.heldBefore, 3);
        }

        private static void Send(string message) {
            foreach(Behaviour behaviour in Behaviour.Live()) behaviour.Send(message);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        internal static void StopCoroutine(IEnumerator body) { routines.RemoveAll(r => r.body == body); }

        private static void Resume(Func<Routine, bool> ready) {
            foreach(Routine routine in routines.ToList()) {
                if(!routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if(routines.Contains(routine) && ready(routine)) Advance(routine);
            }
        }

        private static void Advance(Routine routine) {
            if(!routine.body.MoveNext()) {
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.body.Current;
            routine.frame = frame;
            if(routine.wait is WaitForSeconds wait) routine.resumeAt = Time.time + wait.seconds;
        }
    }
}
