// Plays the engine's part: builds a level scene and a level-select screen from the game's scripts,
// feeds them input, runs frames and prints what each job gave.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The length of every simulated frame in seconds; Run and Touches both step the Host by this much,
// so 60 frames make one second.
const float frame = 1f / 60f;
// Runs whole frames until the summed time reaches seconds and hands the same GUI event to each
// one, so Run(0.1f) runs about six frames and sends any event given once per frame.
void Run(float seconds, Event guiEvent = null) {
    for(float t = 0; t < seconds; t += frame) Host.Frame(frame, guiEvent);
}
// Puts in one touch per argument, with fingerId 0, 1 and so on in argument order, then runs one
// frame; the list stays set afterwards, so later frames keep seeing it until it is emptied.
void Touches(params (Vector2 position, TouchPhase phase)[] touches) {
    Input.touches = touches.Select((t, i) => new Touch { fingerId = i, position = t.position, phase = t.phase }).ToArray();
    Host.Frame(frame);
}

// The level: a camera looking down on 8 by 5 tiles, as the editor sets it up, on a touch screen.
Host.Reset();
Screen.SetResolution(1280, 720, true);
Screen.dpi = 160;
// The EventSystem turns Input.touches into pointer events in its Update, so each scene that uses
// taps creates one first.
new GameObject("EventSystem", typeof(EventSystem));
GameObject cameraObject = new GameObject("Main Camera");
cameraObject.transform.rotation = Quaternion.Euler(60, 45, 0);
AutoSizeCamera view = cameraObject.AddComponent<AutoSizeCamera>();
// Four corners spanning x −4 to 3 and y −2 to 2, then six points on y = 0 for x from −3 to 2, ten
// points in all.
view.points = new List<Vector2> { new Vector2(-4, -2), new Vector2(3, -2), new Vector2(3, 2), new Vector2(-4, 2) };
for(int x = -3; x < 3; x++) view.points.Add(new Vector2(x, 0));
view.pointsAddedManually = new List<Vector2>();
(view.zoom, view.distance, view.scrollDuration, view.scrollSensitivity) = (1f, 30f, 0.25f, 0.1f);
(view.mouseMaximumTileWidthInches, view.mouseMaximumZoomedMultiplier) = (0.4f, 4f);
(view.touchMaximumTileWidthInches, view.touchMaximumZoomedTileWidthInches) = (0.3f, 0.6f);
// No Camera is added here directly; it is looked up on the object that the AutoSizeCamera was
// added to.
Camera camera = cameraObject.GetComponent<Camera>();
void Show(string job) {
    Console.WriteLine($"{job,-22} size {camera.orthographicSize:F3}  position {camera.transform.position}  scale {view.Scale:F3}  offset {view.Offset}");
}
// The first frame sends Start to every live behaviour before Update, so the first reading comes
// after start-up.
Host.Frame(frame);
Show("fit at start");

// One finger goes down at the screen centre, then moves 20 pixels right on each of ten frames,
// ending at x = 840.
Touches((new Vector2(640, 360), TouchPhase.Began));
for(int i = 1; i <= 10; i++) Touches((new Vector2(640 + 20 * i, 360), TouchPhase.Moved));
Show("one-finger drag");
Touches((new Vector2(840, 360), TouchPhase.Ended));
// Empties the list so the ended touch is not replayed on every frame that follows.
Input.touches = new Touch[0];
Run(0.1f);
Show("coasting");
Run(3f);
Show("at rest");

// Two fingers 100 pixels apart, then one frame later 300 pixels apart, with the midpoint still at
// x = 640.
Touches((new Vector2(590, 360), TouchPhase.Began), (new Vector2(690, 360), TouchPhase.Began));
Touches((new Vector2(490, 360), TouchPhase.Moved), (new Vector2(790, 360), TouchPhase.Moved));
Show("pinch to 3x apart");
// The second finger lifts while the first holds still; after that only finger 0 remains, and it
// slides down one pixel per frame for 30 frames, to y = 330.
Touches((new Vector2(490, 360), TouchPhase.Stationary), (new Vector2(790, 360), TouchPhase.Ended));
for(int i = 1; i <= 30; i++) Touches((new Vector2(490, 360 - i), TouchPhase.Moved));
Show("one finger lifted");
Touches((new Vector2(490, 330), TouchPhase.Ended));
Input.touches = new Touch[0];
Run(1f);
Show("let go");

// From here on the mouse counts as present; the scroll event with delta y = −3 reaches OnGUI on
// this frame only, because the later frames get a repaint event.
Input.mousePresent = true;
Input.mousePosition = new Vector3(900, 500, 0);
Host.Frame(frame, new Event { type = EventType.ScrollWheel, delta = new Vector2(0, -3) });
Run(0.5f);
Show("scroll in at (900,500)");
// The right button (index 1) is held, so the next frame reports it as newly pressed; on the frame
// after, it is still held and the pointer has moved 40 pixels left and 30 down.
Input.mouseButtonsHeld[1] = true;
Host.Frame(frame);
Input.mousePosition = new Vector3(860, 470, 0);
Host.Frame(frame);
Show("right-mouse drag");

// The level-select screen: icons with outer hitboxes in a container, on a phone.
Host.Reset();
// Reset put the screen back to 1920 by 1080 and the platform back to Linux, so Android is set
// again to make the platform count as mobile.
Application.platform = RuntimePlatform.Android;
new GameObject("EventSystem", typeof(EventSystem));
// The root sits at (640, 360) with a size of 1280 by 720, and its rect is centred on that point,
// so it covers the pixels from (0, 0) to (1280, 720).
GameObject screen = new GameObject("LevelSelect", typeof(RectTransform), typeof(ClickLevelIconOuterHitbox));
screen.transform.localPosition = new Vector3(640, 360, 0);
((RectTransform)screen.transform).sizeDelta = new Vector2(1280, 720);
GameObject container = new GameObject("Icons", typeof(RectTransform), typeof(AutoSizeRectTransform));
container.transform.SetParent(screen.transform, false);
container.GetComponent<AutoSizeRectTransform>().padding = new Vector2(20, 20);
for(int i = 0; i < 3; i++) {
    // Each icon is 100 pixels square but has a circle collider of radius 70, which reaches 20
    // pixels past the middle of each edge; the icons are on layer 11 at x = 200, 350 and 500.
    GameObject icon = new GameObject("Level " + i, typeof(RectTransform), typeof(Animator), typeof(Button), typeof(LevelIcon), typeof(CircleCollider2D));
    icon.layer = 11;
    icon.GetComponent<LevelIcon>().index = i;
    icon.GetComponent<CircleCollider2D>().radius = 70;
    ((RectTransform)icon.transform).sizeDelta = new Vector2(100, 100);
    icon.transform.SetParent(container.transform, false);
    icon.transform.localPosition = new Vector3(200 + 150 * i, 100, 0);
}
container.GetComponent<AutoSizeRectTransform>().AutoSizeContainer();
Console.WriteLine($"container size {((RectTransform)container.transform).sizeDelta}, first icon at {container.transform.GetChild(0).localPosition}");
// A tap takes two frames: the touch begins, then ends at the same spot.
Touches((new Vector2(805, 360), TouchPhase.Began));
Touches((new Vector2(805, 360), TouchPhase.Ended));
// The Animator of the third icon; every trigger name it receives is recorded, and those names are
// what get printed.
Animator animator = container.transform.GetChild(2).GetComponent<Animator>();
Console.WriteLine($"tap beside level 2: triggers {string.Join(", ", animator.triggers)}, scene loaded {UnityEngine.SceneManagement.SceneManager.requestedScene}");

// A beam and the full-screen fix, on a Mac.
Host.Reset();
Application.platform = RuntimePlatform.OSXPlayer;
GameObject beamObject = new GameObject("Beam");
GameObject ray = new GameObject("Ray", typeof(Renderer));
ray.transform.SetParent(beamObject.transform, false);
ray.transform.localScale = new Vector3(1, 4, 1);
// The object is inactive when Beam is added, so Beam gets only Awake at that point; OnEnable comes
// at SetActive(true), after its fields have been filled in.
beamObject.SetActive(false);
Beam beam = beamObject.AddComponent<Beam>();
(beam.beam, beam.beamRenderer, beam.duration, beam.initialScale) = (ray.transform, ray.GetComponent<Renderer>(), 0.5f, new Vector3(0, 0, 0));
beamObject.SetActive(true);
beam.AnimateIn();
Run(0.25f);
Console.WriteLine($"beam in, halfway: scale {ray.transform.localScale}");
Run(0.5f);
Console.WriteLine($"beam in, done: scale {ray.transform.localScale}");
beam.AnimateOut(0.5f);
Run(0.75f);
Console.WriteLine($"beam out, halfway: scale {ray.transform.localScale}, shown {ray.activeSelf}");
Run(0.5f);
Console.WriteLine($"beam out, done: shown {ray.activeSelf}");
beamObject.AddComponent<FixFullScreenResolution>();
// The screen is still 1920 by 1080 from the reset; the desktop resolution and the full-screen flag
// are changed, then one frame lets the new component start and update.
Screen.currentResolution = new Resolution { width = 2560, height = 1600 };
Screen.fullScreen = true;
Host.Frame(frame);
Console.WriteLine($"full screen on a Mac: {Screen.width}x{Screen.height}, full screen {Screen.fullScreen}");
