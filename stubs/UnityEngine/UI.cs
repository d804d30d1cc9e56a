// Stand-in for the Unity engine: UI buttons, the event system, 2D physics, layers and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public static class LayerMask {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        /// <summary>
        /// Only the built-in layer names are known here, so any name a project defines gives -1,
        /// where Unity gives that layer's index.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
    }

    public abstract class Collider2D : Behaviour {
        internal abstract bool Holds(Vector2 local);
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
        internal override bool Holds(Vector2 local) { return Vector2.Distance(local, Vector2.zero) <= radius; }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;
        internal override bool Holds(Vector2 local) { return Mathf.Abs(local.x) <= size.x / 2f && Mathf.Abs(local.y) <= size.y / 2f; }
    }

    public static class Physics2D {
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) {
            return Behaviour.Live().OfType<Collider2D>()
                .Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Holds(c.transform.InverseTransformPoint(point))).ToArray();
        }
    }
}

namespace UnityEngine.UI {
    public class AnimationTriggers {
        public string normalTrigger = "Normal";
        public string pressedTrigger = "Pressed";
    }

    /// <summary>
    /// Implements none of the pointer handler interfaces and has no onClick, so the EventSystem
    /// never clicks it; Unity's Button handles pointer clicks itself and invokes onClick.
    /// </summary>
    public class Button : MonoBehaviour {
        public bool interactable = true;
        public AnimationTriggers animationTriggers = new AnimationTriggers();
        public Animator animator { get { return GetComponent<Animator>(); } }
    }
}

namespace UnityEngine.EventSystems {
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position;
        public int pointerId;
    }

    public struct RaycastResult {
        public GameObject gameObject;
    }

    // Turns each frame's touches into pointer events for the topmost UI object under them, sent to
    // the first enabled handler on it or its parents.
    public class EventSystem : MonoBehaviour {
        private readonly Dictionary<int, GameObject> pressed = new Dictionary<int, GameObject>();
        public static EventSystem current { get { return Behaviour.Live().OfType<EventSystem>().FirstOrDefault(); } }

        // Later objects are drawn over earlier ones, so they come first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
            raycastResults.Clear();
            // Hits every active object that has a RectTransform whose box holds the point, graphic
            // or not, newest-created first; Unity instead asks the raycasters, which report only
            // raycast-target graphics, sorted by depth.
            foreach(GameObject o in Enumerable.Reverse(GameObject.all)) {
                if(!o.activeInHierarchy || !(o.transform is RectTransform rect)) continue;
                Vector2 local = rect.InverseTransformPoint(eventData.position);
                if(Mathf.Abs(local.x) <= rect.sizeDelta.x / 2f && Mathf.Abs(local.y) <= rect.sizeDelta.y / 2f) {
                    raycastResults.Add(new RaycastResult { gameObject = o });
                }
            }
        }

        /// <summary>
        /// Reads touches only; Unity's input module also turns the mouse into pointer events.
        /// </summary>
        void Update() {
            foreach(Touch touch in Input.touches) {
                PointerEventData data = new PointerEventData(this) { position = touch.position, pointerId = touch.fingerId };
                List<RaycastResult> results = new List<RaycastResult>();
                RaycastAll(data, results);
                GameObject hit = results.Count > 0 ? results[0].gameObject : null, down;
                if(touch.phase == TouchPhase.Began) {
                    pressed[touch.fingerId] = hit;
                    Handler<IPointerDownHandler>(hit)?.OnPointerDown(data);
                }
                else if(touch.phase == TouchPhase.Ended && pressed.Remove(touch.fingerId, out down)) {
                    Handler<IPointerUpHandler>(down)?.OnPointerUp(data);
                    IPointerClickHandler click = Handler<IPointerClickHandler>(down);
                    if(click != null && click == Handler<IPointerClickHandler>(hit)) click.OnPointerClick(data);
                }
            }
        }

        static T Handler<T>(GameObject target) where T : class {
            for(Transform t = target ? target.transform : null; t != null; t = t.parent) {
                T handler = t.gameObject.components.OfType<Behaviour>().FirstOrDefault(b => b is T && b.isActiveAndEnabled) as T;
                if(handler != null) return handler;
            }
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static string requestedScene;
        public static void LoadScene(string sceneName) { requestedScene = sceneName; }
    }
}
