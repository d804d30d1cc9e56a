/*
 * Frames a set of cells on the ground plane with an orthographic camera and lets the player pan
 * and zoom it. Each LateUpdate puts the camera back on its target, refits orthographicSize so the
 * cells fill the safe area (scale 1), and derives scale limits from on-screen tile size in inches.
 * It then applies touch, right-mouse or scroll input to a scale and a pixel offset, adds inertia
 * and edge bounce, divides the size by the scale and slides the camera by the offset. Out-of-range
 * values are shown with a rubber-band falloff, and DOTween tweens animate resets and scroll zooms.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;

[RequireComponent(typeof(Camera))]
public class AutoSizeCamera : MonoBehaviour {
    /// <summary>
    /// Cells as (x, z) on the ground plane; the first four get the wider padded corners when
    /// fitted.
    /// </summary>
    public List<Vector2> points;
    public List<Vector2> pointsAddedManually;
    public float minimumLandscapeScale = 0.5f;
    public float minimumPortraitScale = 0.5f;
    /// <summary>
    /// Tile width in screen inches that sets the optimal scale when a mouse is present;
    /// touchMaximumTileWidthInches does the same on touch devices.
    /// </summary>
    public float mouseMaximumTileWidthInches;
    public float mouseMaximumZoomedMultiplier;
    public float touchMaximumTileWidthInches;
    /// <summary>
    /// On touch devices the maximum scale is the one that makes a tile this many inches wide, but
    /// never below minimumScale.
    /// </summary>
    public float touchMaximumZoomedTileWidthInches;
    public float scrollDuration;
    public float scrollSensitivity;
    public Vector2 center;
    public float zoom;
    public Vector3 target;
    public float distance;
    public float minimumOptimalScaleMultiplier = 1.2f;
    /// <summary>
    /// When set, scale is used as is and offset is neither rubber-banded nor pulled back into
    /// bounds.
    /// </summary>
    public bool manual;
    public bool interactable = true;

    private Camera camera;
    private float maximumScale;
    private float optimalScale;
    private bool dragging;
    private Vector2 firstPosition;
    private Vector2 secondPosition;
    private Vector2 midpoint;
    /// <summary>
    /// Pan offset in screen pixels; a positive x moves the camera right, so the content slides
    /// left.
    /// </summary>
    private Vector2 offset;
    private Vector2 velocity;
    private float scale;
    /// <summary>
    /// Pending scroll zoom ratio: OnScroll tweens scale to scale * scaleDelta while tweening this
    /// back to 1.
    /// </summary>
    private float scaleDelta;
    private InputMethod inputMethod;
    private Rect safeArea;
    private Rect previousSafeArea;
    private Vector2 initialFirstPosition;
    private Vector2 initialSecondPosition;
    /// <summary>
    /// In a pinch, the content point under the finger midpoint divided by scale, so it does not
    /// depend on zoom; in a one-finger pan, offset plus the raw finger position.
    /// </summary>
    private Vector2 initialMidpoint;
    private float initialScale;
    private Tweener scaleTweener;
    private Tweener scaleDeltaTweener;
    private Tweener offsetTweener;
    private enum InputMethod { None, Touch, Mouse }

    public Vector2 Offset { get { return offset; } set { offset = value; } }
    public float OptimalScale { get { return optimalScale; } }
    public float Scale { get { return scale; } set { scale = value; } }
    public float minimumScale { get { return Screen.height <= Screen.width ? minimumLandscapeScale : minimumPortraitScale; } }

    void Awake() {
        camera = GetComponent<Camera>();
        dragging = false;
        offset = new Vector2();
        scaleDelta = 1f;
    }

    /// <summary>
    /// Starts at the optimal scale and applies it once so SetOptimalOffset measures the zoomed
    /// footprint; seeding previousSafeArea keeps the first LateUpdate from seeing a safe-area
    /// change.
    /// </summary>
    void Start() {
        GetSafeArea();
        AutoSize();
        CalculateMaximumScale();
        CalculateOptimalScale();
        scale = optimalScale;
        SetSizeAndPositionFromScaleAndOffset();
        SetOptimalOffset();
        previousSafeArea = safeArea;
    }

    /// <summary>
    /// Order matters: the camera is first put back on its target so the sideways shift from the
    /// last call does not pile up, AutoSize re-measures at scale 1 so both limits are based on the
    /// fitted view, and input and inertia update scale and offset before they are applied.
    /// </summary>
    void LateUpdate() {
        GetSafeArea();
        OffsetFromTarget();
        AutoSize();
        CalculateMaximumScale();
        AutoAdjustIfSafeAreaChanges();
        CalculateOptimalScale();
        ScaleAndOffset();
        BounceAndFloat();
        SetSizeAndPositionFromScaleAndOffset();
    }

    void OnGUI() {
        if(Event.current.type == EventType.ScrollWheel) {
            // The vertical wheel delta is negated; OnScroll zooms in for positive values.
            OnScroll(-Event.current.delta.y);
        }
    }

    void GetSafeArea() {
        safeArea = SafeArea.safeArea;
    }

    void OffsetFromTarget() {
        transform.position = target - transform.forward * distance;
    }

    /// <summary>
    /// Multiplies orthographicSize so the cells' screen footprint fills the safe area on its
    /// tighter axis; an orthographic footprint shrinks in proportion as size grows, so one pass
    /// fits from any start. A footprint 1600 px wide in an 800 px safe width doubles the size.
    /// </summary>
    void AutoSize() {
        // With no cells the footprint is zero and the size drops to 0, which this guard resets to
        // 20 on the next call.
        if(float.IsNaN(camera.orthographicSize) || camera.orthographicSize <= 0) {
            camera.orthographicSize = 20f;
        }
        // NOTE: use safe area instead of screen size for camera dimensions:
        Rect screenFit = GetScreenFitRect();
        float adjustment = Mathf.Max(screenFit.width / safeArea.width, screenFit.height / safeArea.height);
        camera.orthographicSize *= adjustment;
    }

    /// <summary>
    /// Per axis, if the zoomed footprint reaches past half the safe area on the negative side, the
    /// view is aligned to that edge, else to the positive edge. A 1000 px safe width and a
    /// footprint from -800 give min -300, so offset.x becomes -300.
    /// </summary>
    void SetOptimalOffset() {
        Rect screenFit = GetScreenFitRect();
        Vector2 screenFitInset = safeArea.size / 2f;
        for(int i = 0; i < 2; i ++) {
            float min = screenFit.min[i] + screenFitInset[i];
            float max = screenFit.max[i] - screenFitInset[i];
            if(min < 0) {
                offset[i] = min;
            }
            else if(max > 0) {
                offset[i] = max;
            }
        }
    }

    /// <summary>
    /// Pixel bounding box of all cell corners, relative to the world origin's projection; it starts
    /// as a zero rect, so it always contains that origin.
    /// </summary>
    Rect GetScreenFitRect() {
        Vector2 center = camera.WorldToScreenPoint(Vector3.zero);
        Rect result = new Rect();
        for(int i = 0; i < points.Count; i ++) {
            result = ExpandRectForCorners(result, points[i], center, i >= 4 ? cornersNoPadding : cornersPadding);
        }
        for(int i = 0; i < pointsAddedManually.Count; i ++) {
            result = ExpandRectForCorners(result, pointsAddedManually[i], center, cornersNoPadding);
        }
        return result;
    }

    Rect ExpandRectForCorners(Rect rect, Vector2 point, Vector2 center, Vector3[] corners) {
        foreach(Vector3 corner in corners) {
            Vector2 position = (Vector2)camera.WorldToScreenPoint(new Vector3(point.x, 0f, point.y) + corner) - center;
            rect.max = Vector2.Max(rect.max, position);
            rect.min = Vector2.Min(rect.min, position);
        }
        return rect;
    }

    void CalculateMaximumScale() {
        if(Input.mousePresent) {
            maximumScale = minimumScale * mouseMaximumZoomedMultiplier;
        }
        else {
            // Pixel distance from the origin's projection to the furthest corner of the ±1 square,
            // in inches; measured right after AutoSize, so it is the scale-1 size. With 0.25 inch
            // here and a 1 inch target, the maximum is 4.
            float widthInches = GetMaxScreenPoint(Vector2.one, camera.WorldToScreenPoint(Vector3.zero)).x / Screen.dpi;
            maximumScale = Mathf.Max(touchMaximumZoomedTileWidthInches / widthInches, minimumScale);
        }
    }

    void CalculateOptimalScale() {
        float tileWidthInches = Input.mousePresent ? mouseMaximumTileWidthInches : touchMaximumTileWidthInches;
        // The ratio is the scale giving the target tile width, e.g. 0.3 / 0.5 = 0.6, clamped so
        // the optimal view never zooms in past the fitted one.
        float widthInches = GetMaxScreenPoint(Vector2.one, camera.WorldToScreenPoint(Vector3.zero)).x / Screen.dpi;
        optimalScale = Mathf.Clamp(tileWidthInches / widthInches, minimumScale * minimumOptimalScaleMultiplier, 1f);
    }

    public void StopMovement() {
        velocity = Vector2.zero;
    }

    /// <summary>
    /// Picks up fingers already on screen when a drag must begin without a Began phase; it does
    /// nothing if no finger is down or a drag is running.
    /// </summary>
    public void StartLateDrag() {
        if(Input.touchCount == 0 || dragging) return;
        interactable = true;
        dragging = true;
        if(Input.touchCount == 1) {
            Touch t0 = Input.GetTouch(0);
            midpoint = t0.position;
            initialMidpoint = offset + midpoint;
            inputMethod = InputMethod.Touch;
            ClearOffsetTween();
        }
        else {
            Touch t0 = Input.GetTouch(0);
            Touch t1 = Input.GetTouch(1);
            initialFirstPosition = t0.position;
            initialSecondPosition = t1.position;
            initialScale = scale;
            initialMidpoint = (offset + (initialFirstPosition + initialSecondPosition) / 2f - safeArea.center) / initialScale;
            inputMethod = InputMethod.Touch;
            ResetScaleDelta();
            ClearScaleTween();
            ClearOffsetTween();
        }
        StopMovement();
    }

    /// <summary>
    /// True if any event system raycast hit at the position sits on the layer named UI.
    /// </summary>
    bool IsOverUI(Vector2 position) {
        EventSystem system = EventSystem.current;
        PointerEventData data = new PointerEventData(system);
        List<RaycastResult> results = new List<RaycastResult>();
        data.position = position;
        system.RaycastAll(data, results);
        foreach(RaycastResult result in results) {
            if(result.gameObject.layer == LayerMask.NameToLayer("UI")) {
                return true;
            }
        }
        return false;
    }

    void ScaleAndOffset() {
        if(!interactable) {
            dragging = false;
            return;
        }
        switch(inputMethod) {
            case InputMethod.None:
                ScaleAndOffsetDetect();
                break;
            case InputMethod.Touch:
                ScaleAndOffsetTouch();
                break;
            case InputMethod.Mouse:
                ScaleAndOffsetMouse();
                break;
        }
    }

    void ScaleAndOffsetDetect() {
        if(Input.touchCount != 0) {
            ScaleAndOffsetTouch();
        }
        else if(Input.GetMouseButton(1)) {
            ScaleAndOffsetMouse();
        }
    }

    void ScaleAndOffsetTouch() {
        if(Input.touchCount == 1) {
            Touch t0 = Input.GetTouch(0);

            // NOTE: HACK: one-time initialization for dragging for touch (would be nice if these were done in update):
            if(t0.phase == TouchPhase.Began) {
                // StartPan returns early over UI, leaving dragging false so the rest of this touch
                // is ignored.
                StartPan(t0.position);
                inputMethod = InputMethod.Touch;
            }
            else if(dragging) {
                // Velocity is updated before the pan so midpoint still holds the previous frame's
                // position.
                UpdateVelocity(t0.position);
                if(t0.phase == TouchPhase.Moved) {
                    UpdatePan(t0.position);
                }
                else if(t0.phase == TouchPhase.Ended) {
                    EndPan();
                }
            }
        }
        else if(Input.touchCount == 2) {
            Touch t0 = Input.GetTouch(0);
            Touch t1 = Input.GetTouch(1);

            // NOTE: HACK: one-time initialization for scaling and dragging for dual touch (would be nice if these were done in update):
            if(t0.phase == TouchPhase.Began || t1.phase == TouchPhase.Began) {
                dragging = true;
                initialFirstPosition = t0.position;
                initialSecondPosition = t1.position;
                initialScale = scale;
                initialMidpoint = (offset + (initialFirstPosition + initialSecondPosition) / 2f - safeArea.center) / initialScale;
                ResetScaleDelta();
                ClearScaleTween();
                ClearOffsetTween();
            }
            else if(dragging) {
                // When one finger lifts, scale eases back into its limits and, if the other finger
                // remains, the one-finger pan is rebased on it so the view does not jump.
                if(t0.phase == TouchPhase.Ended || t1.phase == TouchPhase.Ended) {
                    ResetScale(0.5f);
                    StopMovement();
                    if(t0.phase != TouchPhase.Ended) {
                        midpoint = t0.position;
                        initialMidpoint = offset + midpoint;
                    }
                    else if(t1.phase != TouchPhase.Ended) {
                        midpoint = t1.position;
                        initialMidpoint = offset + midpoint;
                    }
                    else {
                        EndPan();
                    }
                }
                else if(t0.phase == TouchPhase.Moved || t1.phase == TouchPhase.Moved) {
                    firstPosition = t0.position;
                    secondPosition = t1.position;
                    float initialDelta = Vector2.Distance(initialFirstPosition, initialSecondPosition);
                    float delta = Vector2.Distance(firstPosition, secondPosition);
                    // Scale follows the ratio of finger spread and the offset keeps the anchored
                    // content point under the midpoint: doubling the spread from scale 1 gives 2,
                    // and with the anchor at (100, 0) and the midpoint unchanged, offset.x becomes
                    // 200 - 100 = 100.
                    scale = initialScale * delta / initialDelta;
                    midpoint = (firstPosition + secondPosition) / 2f - safeArea.center;
                    offset = initialMidpoint * StretchScale(scale) - midpoint;
                }
            }
        }
    }

    void ScaleAndOffsetMouse() {
        if(!dragging) {
            if(Input.GetMouseButtonDown(1)) {
                StartPan(Input.mousePosition);
                inputMethod = InputMethod.Mouse;
            }
            return;
        }
        UpdateVelocity(Input.mousePosition);
        if(!Input.GetMouseButton(1)) {
            EndPan();
        }
        else {
            UpdatePan(Input.mousePosition);
        }
    }

    void BounceAndFloat() {
        if(dragging || manual || offsetTweener != null) return;
        Vector2 overlap = GetOverlap(Vector2.zero, StretchScale(scale) / zoom);
        for(int i = 0; i < 2; i ++) {
            if(overlap[i] != 0) {
                float axisVelocity = velocity[i];
                // Past an edge, SmoothDamp eases the axis back inside, reusing the fling velocity
                // so the bounce continues it.
                offset[i] = Mathf.SmoothDamp(offset[i], offset[i] + overlap[i], ref axisVelocity, 0.2f, float.PositiveInfinity, Time.unscaledDeltaTime);
                velocity[i] = axisVelocity;
            }
            else {
                // Otherwise the fling coasts, falling to 13.5% of its speed per second of unscaled
                // time and stopping below 1 pixel per second.
                velocity[i] *= Mathf.Pow(0.135f, Time.unscaledDeltaTime);
                if(Mathf.Abs(velocity[i]) < 1f) {
                    velocity[i] = 0;
                }
                offset[i] += velocity[i] * Time.unscaledDeltaTime;
            }
        }
    }

    void StartPan(Vector2 position) {
        if(IsOverUI(position)) return;
        dragging = true;
        midpoint = position;
        initialMidpoint = offset + position;
        StopMovement();
        ClearOffsetTween();
    }

    void UpdateVelocity(Vector2 position) {
        // Pixels per second with the same sign as the offset change, smoothed by a weight of ten
        // times the frame time, which Lerp caps at 1.
        Vector2 velocity = (midpoint - position) / Time.unscaledDeltaTime;
        this.velocity = Vector2.Lerp(this.velocity, velocity, Time.unscaledDeltaTime * 10);
    }

    void UpdatePan(Vector2 position) {
        midpoint = position;
        offset = initialMidpoint - midpoint;
    }

    void EndPan() {
        dragging = false;
        inputMethod = InputMethod.None;
    }

    void ResetScale(float duration = 0.5f) {
        ResetScaleDelta();
        ClearScaleTween();
        if(scale < minimumScale) {
            SetScaleTween(
                DOTween.To(
                    () => scale, x => scale = x, minimumScale, duration
                ).SetEase(Ease.OutCubic)
            );
        }
        else if(scale > maximumScale) {
            SetScaleTween(
                DOTween.To(
                    () => scale, x => scale = x, maximumScale, duration
                ).SetEase(Ease.OutCubic)
            );
        }
    }

    public void ResetToOptimalScale(float duration = 0.5f, Ease ease = Ease.OutCubic) {
        ResetToScaleAndOffset(optimalScale, Vector2.zero, duration, ease);
    }

    /// <summary>
    /// Interrupts any fling, pending scroll zoom and tweens, then tweens only the values that
    /// differ; while the offset tween runs, rubber-banding and bounce-back are suspended.
    /// </summary>
    public void ResetToScaleAndOffset(float newScale, Vector2 newOffset, float duration = 0.5f, Ease ease = Ease.OutCubic) {
        StopMovement();
        ResetScaleDelta();
        ClearScaleTween();
        ClearOffsetTween();
        scaleDelta = 1f;
        if(scale != newScale) {
            SetScaleTween(
                DOTween.To(
                    () => scale, x => scale = x, newScale, duration
                ).SetEase(ease)
            );
        }
        if(offset != newOffset) {
            SetOffsetTween(
                DOTween.To(
                    () => offset, x => offset = x, newOffset, duration
                ).SetEase(ease)
            );
        }
    }

    /// <summary>
    /// Kill(false) stops the tween where it is; a null offsetTweener is what re-enables
    /// rubber-banding and bounce-back.
    /// </summary>
    void ClearScaleTween() {
        if(scaleTweener != null) {
            scaleTweener.Kill(false);
            scaleTweener = null;
        }
    }

    void SetScaleTween(Tweener tweener) {
        tweener.OnComplete(ClearScaleTween);
        scaleTweener = tweener;
    }

    void ClearScaleDeltaTween() {
        if(scaleDeltaTweener != null) {
            scaleDeltaTweener.Kill(false);
            scaleDeltaTweener = null;
        }
    }

    void SetScaleDeltaTween(Tweener tweener) {
        tweener.OnComplete(ClearScaleDeltaTween);
        scaleDeltaTweener = tweener;
    }

    void ResetScaleDelta() {
        ClearScaleDeltaTween();
        scaleDelta = 1f;
    }

    void ClearOffsetTween() {
        if(offsetTweener != null) {
            offsetTweener.Kill(false);
            offsetTweener = null;
        }
    }

    void SetOffsetTween(Tweener tweener) {
        tweener.OnComplete(ClearOffsetTween);
        offsetTweener = tweener;
    }

    void SetSizeAndPositionFromScaleAndOffset() {
        // AutoSize left the size at the fit, so dividing by the stretched scale and zoom gives
        // this frame's zoomed size.
        camera.orthographicSize /= StretchScale(scale) * zoom;
        Vector2 safeOffset = !manual && offsetTweener == null ? GetRubberOffset() : offset;
        // Screen size minus the safe-area centre is the screen centre moved away from the
        // safe-area centre by their gap; aiming there brings what was at the screen centre to the
        // safe-area centre, before offset and center shift it further. Only right and up are
        // applied, keeping the distance along forward.
        Vector3 position = camera.ScreenToWorldPoint(safeOffset + new Vector2(Screen.width, Screen.height) - safeArea.center - center);
        Vector3 local = transform.InverseTransformPoint(position);
        camera.transform.localPosition += camera.transform.right * local.x + camera.transform.up * local.y;
    }

    /// <summary>
    /// The view may pass a content edge only by RubberDelta of the overshoot: with a 1000 px safe
    /// area, a 200 px overshoot shows as about 99 px.
    /// </summary>
    Vector2 GetRubberOffset() {
        Vector2 rubberOffset = offset;
        Vector2 overlap = GetOverlap(Vector2.zero, 1f / zoom / zoom);
        for(int i = 0; i < 2; i ++) {
            if(overlap[i] != 0) {
                rubberOffset[i] += overlap[i] - RubberDelta(overlap[i], safeArea.size[i]);
            }
        }
        return rubberOffset;
    }

    /// <summary>
    /// Past a limit the extra scale is compressed with a view size of 1, so the shown scale never
    /// goes more than 1 beyond it; 0.3 against a minimum of 0.5 shows as about 0.40.
    /// </summary>
    float StretchScale(float scale) {
        if(manual) {
            return scale;
        }
        else if(scale < minimumScale) {
            return minimumScale + RubberDelta(scale - minimumScale, 1f);
        }
        else if(scale > maximumScale) {
            return maximumScale + RubberDelta(scale - maximumScale, 1f);
        }
        return scale;
    }

    /// <summary>
    /// Roughly 0.55 times small overshoots, approaching viewSize as the overshoot grows, with the
    /// overshoot's sign.
    /// </summary>
    static float RubberDelta(float overStretching, float viewSize) {
        return (1f - 1 / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * Mathf.Sign(overStretching);
    }

    /// <summary>
    /// Returns how far offset plus offsetBy must move so the view, with the footprint scaled by
    /// scaleBy, stays inside the content; 0 on an axis that already does.
    /// </summary>
    Vector2 GetOverlap(Vector2 offsetBy, float scaleBy) {
        Rect screenFit = GetScreenFitRect();
        Vector2 min = screenFit.min * scaleBy;
        Vector2 max = screenFit.max * scaleBy;
        for(int i = 0; i < 2; i ++) {
            // The footprint is made symmetric about the origin using its larger side.
            if(min[i] < -max[i]) {
                max[i] = -min[i];
            }
            else if(max[i] > -min[i]) {
                min[i] = -max[i];
            }
        }
        Vector2 size = max - min;
        Vector2 minOverlap = min - offset - offsetBy + safeArea.size / 2f;
        Vector2 maxOverlap = max - offset - offsetBy - safeArea.size / 2f;
        Vector2 result = Vector2.zero;
        for(int i = 0; i < 2; i ++) {
            // Content narrower than the safe area is centred by returning the move to a zero
            // offset.
            if(size[i] < safeArea.size[i]) {
                result[i] = -offset[i] - offsetBy[i];
            }
            else if(minOverlap[i] > 0f) {
                result[i] = minOverlap[i];
            }
            else if(maxOverlap[i] < 0f) {
                result[i] = maxOverlap[i];
            }
        }
        return result;
    }

    public Vector2 GetMaxScreenPoint(Vector2 size, Vector2 center) {
        return Vector2.Max(camera.WorldToScreenPoint(new Vector3(size.x, 0f, size.y)), Vector2.Max(camera.WorldToScreenPoint(new Vector3(-size.x, 0f, size.y)), Vector2.Max(camera.WorldToScreenPoint(new Vector3(size.x, 0f, -size.y)), camera.WorldToScreenPoint(new Vector3(-size.x, 0f, -size.y))))) - center;
    }

    /// <summary>
    /// Unless a drag is running, scale is hard-clamped, offset snapped inside and the fling
    /// stopped; previousSafeArea updates either way, so a change during a drag is not applied
    /// later.
    /// </summary>
    void AutoAdjustIfSafeAreaChanges() {
        if(safeArea != previousSafeArea) {
            if(!dragging) {
                scale = Mathf.Clamp(scale, minimumScale, maximumScale);
                offset += GetOverlap(Vector2.zero, scale / zoom);
                StopMovement();
            }
            previousSafeArea = safeArea;
        }
    }

    /// <summary>
    /// Zooms toward the cursor: steps in one direction compound scaleDelta, a reversal restarts it
    /// at 1, and each step multiplies it by (1 + scrollSensitivity) to the scroll amount, so 0.1
    /// and 3 give 1.331.
    /// </summary>
    void OnScroll(float scrollDelta) {
        if(!interactable || dragging) return;
        if((scrollDelta > 0) != (scaleDelta > 1f)) {
            scaleDelta = 1f;
        }
        float zoomFactor = Mathf.Pow(1f + scrollSensitivity, Mathf.Abs(scrollDelta));
        if(scrollDelta > 0) {
            scaleDelta *= zoomFactor;
        }
        else {
            scaleDelta /= zoomFactor;
        }
        scaleDelta = Mathf.Clamp(scale * scaleDelta, minimumScale, maximumScale) / scale;
        // The content point under the cursor in scale-independent units; newOffset keeps it under
        // the cursor at the new scale.
        Vector2 midpoint = (offset + (Vector2)Input.mousePosition - safeArea.center) / scale;
        Vector2 midpointOffset = ((Vector2)Input.mousePosition - safeArea.center);
        Vector2 newOffset = midpoint * scale * scaleDelta - midpointOffset;
        StopMovement();
        ClearScaleTween();
        ClearScaleDeltaTween();
        ClearOffsetTween();
        SetScaleTween(
            DOTween.To(
                () => scale, x => scale = x, scale * scaleDelta, scrollDuration
            ).SetEase(Ease.OutCubic)
        );
        SetScaleDeltaTween(
            DOTween.To(
                () => scaleDelta, x => scaleDelta = x, 1f, scrollDuration
            ).SetEase(Ease.OutCubic)
        );
        // The offset target is pushed back inside by measuring the overlap at the future offset
        // with the footprint scaled by the zoom ratio.
        SetOffsetTween(
            DOTween.To(
                () => offset, x => offset = x, newOffset + GetOverlap(newOffset - offset, scaleDelta), scrollDuration
            ).SetEase(Ease.OutCubic)
        );
    }

    private static Vector3[] cornersPadding = new Vector3[]{
        new Vector3(-0.75f,0.3f,-0.75f),new Vector3(0.75f,0.3f,-0.75f),new Vector3(0.75f,0.3f,0.75f),new Vector3(-0.75f,0.3f,0.75f)
    };
    
    private static Vector3[] cornersNoPadding = new Vector3[]{
        new Vector3(-0.5f,0.3f,-0.5f),new Vector3(0.5f,0.3f,-0.5f),new Vector3(0.5f,0.3f,0.5f),new Vector3(-0.5f,0.3f,0.5f)
    };
}
