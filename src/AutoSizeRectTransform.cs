/*
 * Resizes a UI container to the bounding box of its active level-icon children, plus padding on
 * each side, and recentres all children on it.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class AutoSizeRectTransform : MonoBehaviour {
    public Vector2 padding = Vector2.zero;
    RectTransform rectTransform;
    void Awake() {
        rectTransform = GetComponent<RectTransform>();
    }
    /// <summary>
    /// Each child counts by its local position plus its rect scaled by localScale, ignoring
    /// rotation; with none counted, the size is twice the padding and nothing moves.
    /// </summary>
    public void AutoSizeContainer() {
        Vector2 min = new Vector2();
        Vector2 max = new Vector2();
        bool init = true;
        for(int i = 0; i < rectTransform.childCount; i ++) {
            RectTransform child = rectTransform.GetChild(i) as RectTransform;
            if(!child.gameObject.activeSelf) continue;
            if(!child.GetComponent<LevelIcon>()) continue;
            Rect rect = child.rect;
            Vector2 position = child.localPosition;
            Vector2 scale = child.localScale;
            Vector2 minChild = position + Vector2.Scale(rect.min, scale);
            Vector2 maxChild = position + Vector2.Scale(rect.max, scale);
            if(init) { init = false;
                min = minChild;
                max = maxChild;
            }
            else {
                min = Vector2.Min(min, minChild);
                max = Vector2.Max(max, maxChild);
            }
        }
        rectTransform.sizeDelta = max - min + padding * 2;
        // Every child, counted or not, shifts by the box centre, so a second call moves nothing.
        Vector3 offset = (max + min) / 2;
        for(int i = 0; i < rectTransform.childCount; i ++) {
            RectTransform child = rectTransform.GetChild(i) as RectTransform;
            child.localPosition -= offset;
        }
    }
}
