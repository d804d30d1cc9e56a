/*
 * Tests drive AutoSizeCamera frame by frame through Host, feeding touches, mouse buttons, pointer
 * position and scroll events. They check the result by projecting world points to screen pixels.
 * The camera is rotated to look straight down, so world x maps to screen x and world z maps to
 * screen y. Level points give the level's extent. Zoom, pan and scroll limits are set in the
 * constructor, and individual tests override them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A camera looking straight down on 8 by 4 tiles, on a 1280x720 touch screen at 160 dpi: at scale 1
// the padded level (9.5 by 5.5 tiles) just fits its height, and a tile then spans 0.818 inches.
public class CameraTests {
    const float Frame = 1f / 60f;
    readonly AutoSizeCamera view;
    readonly Camera camera;

    public CameraTests() {
        Host.Reset();
        Screen.SetResolution(1280, 720, true);
        Screen.dpi = 160;
        new GameObject("EventSystem", typeof(EventSystem));
        GameObject cameraObject = new GameObject("Camera");
        cameraObject.transform.rotation = Quaternion.Euler(90, 0, 0);
        view = cameraObject.AddComponent<AutoSizeCamera>();
        camera = cameraObject.GetComponent<Camera>();
        view.points = new List<Vector2> { new Vector2(-4, -2), new Vector2(4, -2), new Vector2(4, 2), new Vector2(-4, 2) };
        view.pointsAddedManually = new List<Vector2>();
        (view.zoom, view.distance, view.scrollDuration, view.scrollSensitivity) = (1f, 30f, 0.25f, 0.1f);
        (view.mouseMaximumTileWidthInches, view.mouseMaximumZoomedMultiplier) = (0.6f, 4f);
        (view.touchMaximumTileWidthInches, view.touchMaximumZoomedTileWidthInches) = (0.6f, 1.2f);
    }

    void Run(float seconds) {
        // Steps 1/60 s frames until the given time is covered, about sixty frames per second asked
        // for.
        for(float t = 0; t < seconds; t += Frame) Host.Frame(Frame);
    }

    void Touch(params (float x, float y, TouchPhase phase)[] touches) {
        // Each touch's finger id is its position in the argument list, so a finger keeps its id
        // only at the same index. Calling Touch() with no arguments sends a frame with no fingers
        // down.
        Input.touches = touches.Select((t, i) => new Touch { fingerId = i, position = new Vector2(t.x, t.y), phase = t.phase }).ToArray();
        Host.Frame(Frame);
    }

    void Scroll(float delta) {
        Host.Frame(Frame, new Event { type = EventType.ScrollWheel, delta = new Vector2(0, delta) });
    }

    Vector2 Origin { get { return camera.WorldToScreenPoint(Vector3.zero); } }
    /// <summary>
    /// The x part of the screen offset for one tile, measured from the origin, divided by dpi: one
    /// tile's on-screen width in inches.
    /// </summary>
    float TileInches { get { return view.GetMaxScreenPoint(Vector2.one, Origin).x / Screen.dpi; } }
    float ScreenX(float worldX) { return camera.WorldToScreenPoint(new Vector3(worldX, 0, 0)).x; }

    // The level's padded edges cover the screen: no gap shows beside it.
    void AssertNoGapBesideTheLevel() {
        // ±4.75 are the padded level edges: the 8-tile level plus 0.75 on each side.
        Assert.True(ScreenX(-4.75f) <= 0.01f && ScreenX(4.75f) >= 1279.99f, $"{ScreenX(-4.75f)} to {ScreenX(4.75f)}");
    }

    static void AssertNear(Vector2 expected, Vector2 actual) {
        Assert.True(Vector2.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");
    }

    [Fact]
    public void StartFitsThePaddedLevelIntoTheSafeAreaAtTheOptimalScale() {
        // The safe area runs 100 to 1180 across and 40 to 680 up, so the level must fit in it
        // rather than in the full screen.
        Screen.safeArea = new Rect(100, 40, 1080, 640);
        view.points.Add(new Vector2(0, 3));
        view.pointsAddedManually.Add(new Vector2(6, 0));
        // With the touch maximum raised to 2 inches, the scale stays 1.
        view.touchMaximumTileWidthInches = 2f;
        Host.Frame(Frame);
        Assert.Equal(1f, view.Scale);
        // The left padded edge lands on the safe area's left side, and x = 6.5, beyond the
        // manually added point at 6, lands on its right side.
        Assert.Equal(100f, ScreenX(-4.75f), 2);
        Assert.Equal(1180f, ScreenX(6.5f), 2);
        Assert.Equal(680f, camera.WorldToScreenPoint(new Vector3(0, 0, 3.5f)).y, 2);
    }

    [Fact]
    public void OptimalScaleGivesATileItsWidthInInchesAboveTheOrientationsMinimum() {
        Host.Frame(Frame);
        // With no mouse, a tile settles at the 0.6-inch touch maximum, below the 0.818 inches it
        // spans at scale 1.
        Assert.Equal(0.6f, TileInches, 3);
        Input.mousePresent = true;
        view.mouseMaximumTileWidthInches = 0.7f;
        Host.Frame(Frame);
        // Changing the mouse maximum only takes hold after ResetToOptimalScale, here with zero
        // duration.
        view.ResetToOptimalScale(0f);
        Host.Frame(Frame);
        Assert.Equal(0.7f, TileInches, 3);
        (view.minimumLandscapeScale, view.minimumPortraitScale, view.mouseMaximumTileWidthInches) = (0.7f, 0.3f, 0.1f);
        Host.Frame(Frame);
        // 0.84 is 1.2 × the landscape minimum of 0.7.
        Assert.Equal(0.84f, view.OptimalScale, 4);
        Screen.SetResolution(1000, 1000, true);
        Host.Frame(Frame);
        // A square screen gets the landscape minimum.
        Assert.Equal(0.84f, view.OptimalScale, 4);
        Screen.SetResolution(720, 1280, true);
        Host.Frame(Frame);
        // In portrait the result is 1.2 × the portrait minimum of 0.3.
        Assert.Equal(0.36f, view.OptimalScale, 4);
    }

    [Fact]
    public void OneFingerPanFollowsTheFingerThenCoastsUntilStopped() {
        Host.Frame(Frame);
        // At scale 1.2 the padded level is about 1492 px wide, wider than the screen, so it can be
        // panned without springing back.
        view.Scale = 1.2f;
        Host.Frame(Frame);
        Vector2 start = Origin;
        Touch((640, 360, TouchPhase.Began));
        for(int i = 1; i <= 8; i++) Touch((640 + 10 * i, 360 - 5 * i, TouchPhase.Moved));
        // Eight moves of (10, −5) add up to (80, −40), and the origin follows the finger exactly.
        AssertNear(start + new Vector2(80, -40), Origin);
        Touch((720, 320, TouchPhase.Ended));
        Touch();
        float coasted = Origin.x;
        // After the finger lifts, the view keeps moving past the 80 px of the drag.
        Assert.True(coasted > start.x + 80);
        view.StopMovement();
        Host.Frame(Frame);
        Assert.Equal(coasted, Origin.x, 3);
    }

    [Fact]
    public void PanPastTheEdgeResistsThenSpringsBackInside() {
        Host.Frame(Frame);
        view.Scale = 1.2f;
        Host.Frame(Frame);
        float start = Origin.x;
        Touch((200, 360, TouchPhase.Began));
        Touch((600, 360, TouchPhase.Moved));
        // A 400 px drag past the left edge moves the view by at least 120 px but less than the
        // full 400.
        Assert.InRange(Origin.x - start, 120f, 399f);
        Touch((600, 360, TouchPhase.Ended));
        Touch();
        Run(3f);
        // After three seconds, the left padded edge is back on the screen's left side.
        Assert.Equal(0f, ScreenX(-4.75f), 1);
    }

    [Fact]
    public void NarrowLevelIsRecentredAfterADrag() {
        // At scale 1 the padded level is about 1243 px wide, narrower than the 1280 px screen.
        Host.Frame(Frame);
        Touch((640, 360, TouchPhase.Began));
        Touch((700, 400, TouchPhase.Moved));
        Touch((700, 400, TouchPhase.Ended));
        Touch();
        Run(3f);
        AssertNear(new Vector2(640, 360), Origin);
    }

    [Fact]
    public void PinchScalesAroundItsMidpointGivesWayPastTheMaximumAndEasesBack() {
        Host.Frame(Frame);
        float size = camera.orthographicSize;
        Vector3 anchor = camera.ScreenToWorldPoint(new Vector3(600, 340, 0));
        Touch((550, 340, TouchPhase.Began), (650, 340, TouchPhase.Began));
        // The fingers go from 100 px to 150 px apart, a 1.5× zoom, and the point under their
        // midpoint stays put.
        Touch((525, 340, TouchPhase.Moved), (675, 340, TouchPhase.Moved));
        Assert.Equal(1.5f, size / camera.orthographicSize, 3);
        AssertNear(new Vector2(600, 340), camera.WorldToScreenPoint(anchor));
        Touch((450, 340, TouchPhase.Moved), (750, 340, TouchPhase.Moved));
        // 300 px apart would be 3×. The touch zoom limit of 1.2 inches per tile is 2× the 0.6
        // start, so the zoom overshoots 2× but stays short of 3×.
        Assert.InRange(size / camera.orthographicSize, 1.467f / 0.733f, 2.99f);
        Touch((450, 340, TouchPhase.Stationary), (750, 340, TouchPhase.Ended));
        for(int i = 0; i < 40; i++) Touch((450, 340, TouchPhase.Stationary));
        // Once one finger lifts, the zoom eases back to the 1.2-inch limit.
        Assert.Equal(1.2f, TileInches, 3);
        float y = Origin.y;
        Touch((450, 310, TouchPhase.Moved));
        // The finger left down goes on panning: moving it 30 px down moves the origin down.
        Assert.True(Origin.y < y);
    }

    [Fact]
    public void PinchBelowTheMinimumGivesWayAndEasesBack() {
        Host.Frame(Frame);
        float size = camera.orthographicSize;
        Touch((440, 360, TouchPhase.Began), (840, 360, TouchPhase.Began));
        Touch((540, 360, TouchPhase.Moved), (740, 360, TouchPhase.Moved));
        // Halving the finger gap would double the orthographic size, but it grows by less than 2×.
        Assert.InRange(camera.orthographicSize / size, 0.734f / 0.5f, 1.99f);
        Touch((540, 360, TouchPhase.Ended), (740, 360, TouchPhase.Ended));
        Touch();
        Run(1f);
        // With no fingers down, the scale eases back to 0.5.
        Assert.Equal(0.5f, view.Scale, 4);
    }

    [Fact]
    public void RightMouseDragPans() {
        Input.mousePresent = true;
        Host.Frame(Frame);
        view.Scale = 1.2f;
        Input.mousePosition = new Vector3(640, 360, 0);
        Host.Frame(Frame);
        Vector2 start = Origin;
        // Index 1 is the right mouse button. It is pressed a frame before the pointer moves, so
        // the drag starts at (640, 360).
        Input.mouseButtonsHeld[1] = true;
        Host.Frame(Frame);
        Input.mousePosition = new Vector3(680, 380, 0);
        Host.Frame(Frame);
        AssertNear(start + new Vector2(40, 20), Origin);
    }

    [Fact]
    public void ScrollZoomsTowardsThePointerWithinTheLimits() {
        Input.mousePresent = true;
        Input.mousePosition = new Vector3(700, 400, 0);
        Host.Frame(Frame);
        view.Scale = 1.2f;
        Host.Frame(Frame);
        Vector3 anchor = camera.ScreenToWorldPoint(Input.mousePosition);
        // A negative delta zooms in: one step takes scale 1.2 to 1.32, ten percent up, with the
        // point under the pointer held in place.
        Scroll(-1);
        Run(0.3f);
        Assert.Equal(1.32f, view.Scale, 4);
        AssertNear(new Vector2(700, 400), camera.WorldToScreenPoint(anchor));
        Scroll(-3);
        // Scrolls in two frames combine, so −3 then +1 still ends below 1.32 once the tween
        // finishes.
        Scroll(1);
        Run(0.3f);
        Assert.True(view.Scale < 1.32f, $"{view.Scale}");
        Scroll(-30);
        Run(0.3f);
        // A large scroll stops at scale 2.
        Assert.Equal(2f, view.Scale, 4);
    }

    [Fact]
    public void ResetsTweenScaleAndOffset() {
        Host.Frame(Frame);
        view.ResetToScaleAndOffset(1.2f, new Vector2(30, 20));
        // 0.6 s is long enough for the reset tween to finish.
        Run(0.6f);
        Assert.Equal(1.2f, view.Scale);
        Assert.Equal(new Vector2(30, 20), view.Offset);
        view.ResetToOptimalScale();
        Run(0.6f);
        Assert.Equal(view.OptimalScale, view.Scale);
        Assert.Equal(Vector2.zero, view.Offset);
    }

    [Fact]
    public void StartLateDragTakesOverTouchesThatWereIgnored() {
        Host.Frame(Frame);
        view.Scale = 1.2f;
        // While not interactable, the touch that began is ignored and the view stays put.
        view.interactable = false;
        Host.Frame(Frame);
        Vector2 start = Origin;
        Touch((640, 360, TouchPhase.Began));
        Touch((660, 360, TouchPhase.Moved));
        Assert.Equal(start, Origin);
        // StartLateDrag takes over the finger already down, so only the later move from 660 to 700
        // pans the view, by 40 px.
        view.StartLateDrag();
        Touch((700, 360, TouchPhase.Moved));
        Assert.Equal(start.x + 40, Origin.x, 3);
        Touch((700, 360, TouchPhase.Ended));
        float size = camera.orthographicSize;
        view.interactable = false;
        Touch((600, 360, TouchPhase.Began), (680, 360, TouchPhase.Began));
        // Two fingers already down become a pinch: 80 px apart to 96 px apart is a 1.2× zoom.
        view.StartLateDrag();
        Touch((592, 360, TouchPhase.Moved), (688, 360, TouchPhase.Moved));
        Assert.Equal(1.2f, size / camera.orthographicSize, 3);
    }

    [Fact]
    public void ManualTurnsOffRubberLimitsAndSpringingBack() {
        Host.Frame(Frame);
        view.manual = true;
        float start = Origin.x;
        float size = camera.orthographicSize;
        Touch((440, 360, TouchPhase.Began), (840, 360, TouchPhase.Began));
        Touch((540, 360, TouchPhase.Moved), (740, 360, TouchPhase.Moved));
        // In manual mode, halving the finger gap doubles the orthographic size exactly, with no
        // give.
        Assert.Equal(2f, camera.orthographicSize / size, 3);
        Touch((540, 360, TouchPhase.Ended), (740, 360, TouchPhase.Ended));
        Touch((200, 360, TouchPhase.Began));
        Touch((600, 360, TouchPhase.Moved));
        Touch((600, 360, TouchPhase.Ended));
        Assert.Equal(start + 400, Origin.x, 2);
        Touch();
        Run(2f);
        // The 400 px drag is followed exactly, and nothing springs back in the two seconds after.
        Assert.Equal(start + 400, Origin.x, 2);
    }

    [Fact]
    public void SafeAreaChangeClampsTheScaleAndPullsTheViewInsideUnlessDragging() {
        Screen.SetResolution(720, 1280, true);
        Host.Frame(Frame);
        view.Scale = 3f;
        view.Offset = new Vector2(5000, 0);
        Screen.SetResolution(1280, 720, true);
        // The resolution change clamps scale 3 down to the 1.2-inch tile limit and pulls the 5000
        // px offset back until no gap shows.
        Host.Frame(Frame);
        Assert.Equal(1.2f, TileInches, 3);
        AssertNoGapBesideTheLevel();
        view.Scale = 3f;
        Touch((640, 360, TouchPhase.Began));
        Screen.safeArea = new Rect(0, 0, 1280, 700);
        // The safe area changes while a finger is down, so the scale is left at 3.
        Touch((640, 360, TouchPhase.Stationary));
        Assert.Equal(3f, view.Scale);
    }

    [Fact]
    public void PressOverUIDoesNotPan() {
        GameObject button = new GameObject("Button", typeof(RectTransform));
        button.layer = LayerMask.NameToLayer("UI");
        button.transform.localPosition = new Vector3(640, 360, 0);
        ((RectTransform)button.transform).sizeDelta = new Vector2(200, 100);
        Host.Frame(Frame);
        view.Scale = 1.2f;
        Host.Frame(Frame);
        Vector2 start = Origin;
        // The press lands inside the 200 × 100 button on the UI layer, so dragging from it does
        // not pan.
        Touch((640, 360, TouchPhase.Began));
        Touch((700, 360, TouchPhase.Moved));
        Assert.Equal(start, Origin);
    }
}
