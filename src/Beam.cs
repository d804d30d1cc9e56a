/*
 * Animates a beam's scale with one coroutine at a time, growing from initialScale to the scale it
 * had on enable and shrinking back, then hiding it once the out animation ends.
 */
using UnityEngine;
using System.Collections;

public class Beam : MonoBehaviour {
    public Transform beam;
    public Renderer beamRenderer;
    public float duration;
    public Vector3 initialScale;

    private Vector3 idealScale;
    private IEnumerator transition;

    /// <summary>
    /// idealScale is re-captured on every enable, taking whatever scale the beam has then.
    /// </summary>
    void OnEnable() { idealScale = beam.localScale; }
    void OnDisable() { StopTransition(); }

    public void SetMaterial(Material material) {
        beamRenderer.sharedMaterial = material;
    }

    public void  AnimateIn() {
        Show();
        StartTransition(AnimateInTransition());
    }

    public void AnimateOut(float delay = 0) {
        StartTransition(AnimateOutTransition(delay));
    }

    public void Show() {
        beam.gameObject.SetActive(true);
        ResetToIdealScale();
    }

    public void Hide() {
        beam.gameObject.SetActive(false);
    }

    void ResetToIdealScale() {
        beam.localScale = idealScale;
    }

    IEnumerator AnimateInTransition() {
        float elapsed = 0f;
        // Uses scaled Time.deltaTime, so a zero time scale stalls it; the final assignment lands
        // on the end scale even when duration is zero.
        while(elapsed < duration) {
            elapsed += Time.deltaTime;
            float t = elapsed / duration;
            beam.localScale = Vector3.Lerp(initialScale, idealScale, Easing.Bounce.In(t));
            yield return null;
        }
        beam.localScale = idealScale;
    }

    IEnumerator AnimateOutTransition(float delay) {
        // The optional delay runs inside the coroutine, so a newer transition cancels it too.
        if(delay > 0) yield return new WaitForSeconds(delay);
        float elapsed = 0f;
        while(elapsed < duration) {
            elapsed += Time.deltaTime;
            float t = elapsed / duration;
            beam.localScale = Vector3.Lerp(idealScale, initialScale, Easing.Cubic.In(t));
            yield return null;
        }
        beam.localScale = initialScale;
        Hide();
    }

    void StartTransition(IEnumerator coroutine) {
        // Stopping first keeps two transitions from writing the scale at once.
        StopTransition();
        StartCoroutine(transition = coroutine);
    }

    void StopTransition() {
        if(transition != null) StopCoroutine(transition);
        transition = null;
    }
}
