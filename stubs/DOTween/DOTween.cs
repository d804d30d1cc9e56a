// Replacement for DOTween (namespace DG.Tweening), which no registry here serves: only the tweens
// that the scripts start. A hidden runner object advances them in each frame's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    public enum Ease { Linear, OutCubic }

    public delegate void TweenCallback();

    public static class DOTween {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) {
            float start = 0f;
            return new Tweener(() => start = getter(), t => setter(t == 1f ? endValue : start + (endValue - start) * t), duration);
        }

        public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration) {
            Vector2 start = Vector2.zero;
            return new Tweener(() => start = getter(), t => setter(t == 1f ? endValue : start + (endValue - start) * t), duration);
        }
    }

    public class Tweener {
        private static TweenRunner runner;
        private readonly Action begin;
        private readonly Action<float> apply;
        private readonly float duration;
        private float elapsed = -1f;
        /// <summary>
        /// Starts as Linear, whereas DOTween's default ease is OutQuad, so a tween given no SetEase
        /// moves at a steady rate here.
        /// </summary>
        private Ease ease = Ease.Linear;
        private TweenCallback onComplete;

        internal Tweener(Action begin, Action<float> apply, float duration) {
            this.begin = begin;
            this.apply = apply;
            this.duration = duration;
            if(!runner) runner = new GameObject("[Tweens]").AddComponent<TweenRunner>();
            runner.tweens.Add(this);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        public void Kill(bool complete = false) {
            if(complete && runner.tweens.Contains(this)) Step(float.PositiveInfinity);
            runner.tweens.Remove(this);
        }

        internal void Step(float deltaTime) {
            if(elapsed < 0f) { elapsed = 0f; begin(); }
            elapsed += deltaTime;
            float t = elapsed >= duration ? 1f : elapsed / duration;
            apply(ease == Ease.OutCubic ? 1f - (1f - t) * (1f - t) * (1f - t) : t);
            if(t < 1f) return;
            runner.tweens.Remove(this);
            onComplete?.Invoke();
        }
    }

    internal class TweenRunner : MonoBehaviour {
        internal readonly List<Tweener> tweens = new List<Tweener>();
        void Update() {
            foreach(Tweener tween in tweens.ToArray()) {
                if(tweens.Contains(tween)) tween.Step(Time.deltaTime);
            }
        }
    }
}
