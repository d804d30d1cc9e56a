/*
 * Tests build a level-select screen centred at (640, 360), with an AutoSizeRectTransform container
 * under it. Helper methods add children and level icons to the container. The tests check how the
 * container sizes and centres itself around its active icons. They also feed simulated taps,
 * relative to the screen centre, to a ClickLevelIconOuterHitbox on the screen. The results are
 * read back as animator triggers and the scene that SceneManager was asked to load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// A full-screen level-select object with the outer hitbox, and a container of icons under it.
public class LevelSelectTests {
    readonly GameObject screen;
    readonly Transform container;

    public LevelSelectTests() {
        Host.Reset();
        Application.platform = RuntimePlatform.Android;
        new GameObject("EventSystem", typeof(EventSystem));
        screen = new GameObject("LevelSelect", typeof(RectTransform));
        screen.transform.localPosition = new Vector3(640, 360, 0);
        ((RectTransform)screen.transform).sizeDelta = new Vector2(1280, 720);
        container = new GameObject("Icons", typeof(RectTransform), typeof(AutoSizeRectTransform)).transform;
        container.SetParent(screen.transform, false);
    }

    /// <summary>
    /// Every child is 100 × 100 before scaling and sits at the given local position in the
    /// container.
    /// </summary>
    GameObject Child(float x, float y, float scale, params System.Type[] components) {
        GameObject child = new GameObject("Child", components);
        ((RectTransform)child.transform).sizeDelta = new Vector2(100, 100);
        child.transform.SetParent(container, false);
        child.transform.localPosition = new Vector3(x, y, 0);
        child.transform.localScale = new Vector3(scale, scale, 1);
        return child;
    }

    Animator Icon(int index, float x, float scale = 1f) {
        // Icons go on layer 11, with a 100-radius circle collider.
        GameObject icon = Child(x, 0, scale, typeof(RectTransform), typeof(Animator), typeof(Button), typeof(LevelIcon), typeof(CircleCollider2D));
        icon.layer = 11;
        icon.GetComponent<LevelIcon>().index = index;
        icon.GetComponent<CircleCollider2D>().radius = 100;
        return icon.GetComponent<Animator>();
    }

    void Tap(params (float x, TouchPhase phase)[] touches) {
        // x is measured from the screen centre, and every tap is on the centre row.
        Input.touches = touches.Select((t, i) => new Touch { fingerId = i, position = new Vector2(640 + t.x, 360), phase = t.phase }).ToArray();
        Host.Frame(1f / 60f);
    }

    [Fact]
    public void ContainerFitsItsActiveIconsAndCentresThem() {
        AutoSizeRectTransform autoSize = container.GetComponent<AutoSizeRectTransform>();
        autoSize.padding = new Vector2(10, 20);
        autoSize.AutoSizeContainer();
        // With no children, the size is twice the padding.
        Assert.Equal(new Vector2(20, 40), ((RectTransform)container).sizeDelta);
        Icon(0, 100);
        Icon(1, 300, 2f);
        Icon(2, 900).gameObject.SetActive(false);
        GameObject other = Child(-500, 0, 1f, typeof(RectTransform));
        autoSize.AutoSizeContainer();
        // The active icons span 50 to 150 and 200 to 400, which is 350 wide plus 20 of padding.
        // The scale-2 icon is 200 tall, plus 40. The inactive icon and the plain child are left
        // out of the bounds.
        Assert.Equal(new Vector2(370, 240), ((RectTransform)container).sizeDelta);
        // The bounds' centre, 225, is subtracted from every child, inactive and non-icon ones
        // included: 100 → −125, 300 → 75, 900 → 675, −500 → −725.
        Assert.Equal(-125f, container.GetChild(0).localPosition.x);
        Assert.Equal(75f, container.GetChild(1).localPosition.x);
        Assert.Equal(675f, container.GetChild(2).localPosition.x);
        Assert.Equal(-725f, other.transform.localPosition.x);
    }

    [Fact]
    public void TapPressesReleasesAndPlaysTheNearestInteractableIcon() {
        screen.AddComponent<ClickLevelIconOuterHitbox>();
        Animator near = Icon(1, 0);
        Animator far = Icon(2, 150, 2f);
        Animator locked = Icon(3, 60);
        locked.GetComponent<Button>().interactable = false;
        Tap((70, TouchPhase.Began), (500, TouchPhase.Began));
        Tap((70, TouchPhase.Stationary), (500, TouchPhase.Ended));
        // The finger at 70 presses the scale-2 icon, though its centre is 80 away against 70 for
        // the icon at 0. The locked icon at 60 is passed over. The second finger ending does not
        // release it.
        Assert.Equal(new[] { "Pressed" }, far.triggers);
        Assert.Null(SceneManager.requestedScene);
        Tap((70, TouchPhase.Ended));
        Assert.Equal(new[] { "Pressed", "Normal" }, far.triggers);
        Assert.Empty(near.triggers);
        Assert.Empty(locked.triggers);
        // Releasing the pressing finger returns the icon to Normal and requests the scene for its
        // index, 2.
        Assert.Equal("Level2", SceneManager.requestedScene);
    }

    [Fact]
    public void OffMobileTheHitboxIsDisabledAndATapPlaysNothing() {
        // On a desktop platform the hitbox turns itself off, so taps reach no icon.
        Application.platform = RuntimePlatform.LinuxPlayer;
        screen.AddComponent<ClickLevelIconOuterHitbox>();
        Animator icon = Icon(1, 0);
        Tap((0, TouchPhase.Began));
        Tap((0, TouchPhase.Ended));
        Assert.Empty(icon.triggers);
        Assert.Null(SceneManager.requestedScene);
    }
}
