/*
 * Tests drive Beam and FixFullScreenResolution through Host, which advances simulated frames by a
 * given time step. The constructor builds a beam object with a child ray and runs one frame before
 * each test. Each test then calls AnimateIn or AnimateOut and checks the ray's height and active
 * state frame by frame. The last test switches the simulated Screen into and out of full screen to
 * check the resolution fix.
 */
using UnityEngine;
using Xunit;

// A beam whose ray rests at scale (1, 4, 1) and grows from zero over half a second, in frames of
// an eighth of a second.
public class BeamTests {
    const float Frame = 0.125f;
    readonly Transform ray;
    readonly Beam beam;

    public BeamTests() {
        Host.Reset();
        GameObject beamObject = new GameObject("Beam");
        ray = new GameObject("Ray", typeof(Renderer)).transform;
        ray.SetParent(beamObject.transform, false);
        ray.localScale = new Vector3(1, 4, 1);
        // The object stays inactive while Beam is added and its fields are set, so they are in
        // place before it is enabled again.
        beamObject.SetActive(false);
        beam = beamObject.AddComponent<Beam>();
        (beam.beam, beam.beamRenderer, beam.duration, beam.initialScale) = (ray, ray.GetComponent<Renderer>(), 0.5f, Vector3.zero);
        beamObject.SetActive(true);
        Host.Frame(Frame);
    }

    void Run(int frames) {
        for(int i = 0; i < frames; i++) Host.Frame(Frame);
    }

    [Fact]
    public void AnimateInShowsTheBeamAndBouncesItUpToItsRestScale() {
        // Hiding first makes AnimateIn start from a hidden ray rather than the rest scale.
        beam.Hide();
        beam.AnimateIn();
        Run(1);
        Assert.True(ray.gameObject.activeSelf);
        // A quarter of the way through the half-second, the ray stands at 0.234375 of its rest
        // height: 4 × 0.234375 = 0.9375.
        Assert.Equal(4f * 0.234375f, ray.localScale.y, 5);
        Run(3);
        // Four frames make exactly the 0.5 s duration, so the ray ends at its rest height.
        Assert.Equal(4f, ray.localScale.y);
    }

    [Fact]
    public void AnimateOutWaitsItsDelayThenShrinksAndHides() {
        beam.AnimateOut(0.25f);
        Run(1);
        // The 0.25 s delay lasts two frames, so one frame in, the ray is untouched.
        Assert.Equal(4f, ray.localScale.y);
        Run(2);
        // Three frames in, one frame has gone to shrinking: 3.5 of 4, and still shown.
        Assert.Equal(3.5f, ray.localScale.y, 5);
        Assert.True(ray.gameObject.activeSelf);
        Run(3);
        // Six frames make 0.25 s of delay plus 0.5 s of shrinking, so the ray is at zero and
        // deactivated.
        Assert.Equal(0f, ray.localScale.y);
        Assert.False(ray.gameObject.activeSelf);
    }

    [Fact]
    public void ANewTransitionCancelsTheRunningOneAndDisablingStopsIt() {
        beam.AnimateOut();
        Run(2);
        beam.AnimateIn();
        // Eight frames is twice the duration, enough for the cancelled AnimateOut to hide the ray
        // had it kept running.
        Run(8);
        Assert.True(ray.gameObject.activeSelf);
        Assert.Equal(4f, ray.localScale.y);
        beam.AnimateOut();
        // Disabling the component right after AnimateOut freezes the ray where it stands and
        // leaves it shown.
        beam.enabled = false;
        float stopped = ray.localScale.y;
        Run(8);
        Assert.Equal(stopped, ray.localScale.y);
        Assert.True(ray.gameObject.activeSelf);
    }

    [Fact]
    public void FullScreenFixSetsTheDisplaysResolutionOncePerSwitchOnlyOnMac() {
        // A fix created before the platform is set to Mac leaves the width at 1920 instead of the
        // display's 2560.
        new GameObject("Elsewhere", typeof(FixFullScreenResolution));
        Screen.currentResolution = new Resolution { width = 2560, height = 1600 };
        Screen.fullScreen = true;
        Run(1);
        Assert.Equal(1920, Screen.width);
        Application.platform = RuntimePlatform.OSXPlayer;
        Screen.fullScreen = false;
        new GameObject("Mac", typeof(FixFullScreenResolution));
        Screen.fullScreen = true;
        Run(1);
        Assert.Equal((2560, 1600, true), (Screen.width, Screen.height, Screen.fullScreen));
        // Changing the resolution while staying in full screen is not undone, because the fix acts
        // once per switch.
        Screen.SetResolution(1280, 800, true);
        Run(1);
        Assert.Equal(1280, Screen.width);
        Screen.fullScreen = false;
        Run(1);
        // Leaving and re-entering full screen applies the display resolution again.
        Screen.fullScreen = true;
        Run(1);
        Assert.Equal(2560, Screen.width);
    }
}
