// Stand-in for DOTween (DG.Tweening): tweens change their target over simulated time and complete
// after their duration; sequences run their joined tweens together; Kill by id.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InOutQuad, OutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }

    public class Tween
    {
        internal float duration, elapsed;
        internal Action<float> apply;
        internal object id;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        public bool IsComplete { get; internal set; }
        internal bool killed;

        internal virtual void Update(float dt)
        {
            elapsed += dt;
            float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
            apply?.Invoke(Eased(t));
            if (elapsed >= duration)
            {
                if (loops < 0 || --loops > 0) { elapsed = 0; return; }
                Complete();
            }
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        internal void Complete()
        {
            if (IsComplete) return;
            IsComplete = true;
        }

        public CustomYieldInstruction WaitForCompletion() { return new WaitForTween(this); }

        class WaitForTween : CustomYieldInstruction
        {
            readonly Tween tween;
            public WaitForTween(Tween t) { tween = t; }
            public override bool keepWaiting { get { return !tween.killed && !tween.IsComplete; } }
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        readonly List<List<Tween>> steps = new List<List<Tween>>();

        internal Sequence() { apply = null; }

        public Sequence Append(Tween t) { DOTween.active.Remove(t); steps.Add(new List<Tween> { t }); return this; }

        public Sequence Join(Tween t)
        {
            DOTween.active.Remove(t);
            if (steps.Count == 0) steps.Add(new List<Tween>());
            steps[steps.Count - 1].Add(t);
            return this;
        }

        internal override void Update(float dt)
        {
            while (steps.Count > 0)
            {
                List<Tween> step = steps[0];
                foreach (Tween t in step.Where(t => !t.IsComplete)) t.Update(dt);
                if (step.Any(t => !t.IsComplete)) return;
                steps.RemoveAt(0);
                dt = 0;
            }
            Complete();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            PlayerLoop.onFrame += Update;
            PlayerLoop.onReset += () => active.Clear();
        }

        internal static T Add<T>(T t) where T : Tween { active.Add(t); return t; }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(Action<float> apply, float duration)
        {
            return Add(new Tweener { apply = apply, duration = duration });
        }

        public static int Kill(object id, bool complete = false)
        {
            List<Tween> hit = active.Where(t => Equals(t.id, id)).ToList();
            foreach (Tween t in hit)
            {
                active.Remove(t);
                if (complete) { t.apply?.Invoke(1f); t.Complete(); } else t.killed = true;
            }
            return hit.Count;
        }

        static void Update(float dt)
        {
            foreach (Tween t in active.ToList())
            {
                if (t.killed || t.IsComplete) { active.Remove(t); continue; }
                t.Update(dt);
                if (t.IsComplete) active.Remove(t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType type = LoopType.Restart) where T : Tween { t.loops = loops; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this UIWidget w, float endValue, float duration)
        {
            float from = w.alpha;
            return DOTween.To(p => w.alpha = from + (endValue - from) * p, duration);
        }

        public static Tweener DOFillAmount(this UISprite s, float endValue, float duration)
        {
            float from = s.fillAmount;
            return DOTween.To(p => s.fillAmount = from + (endValue - from) * p, duration);
        }

        public static Tweener DOLocalMove(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 from = tr.localPosition;
            return DOTween.To(p => { if (tr) tr.localPosition = from + (endValue - from) * p; }, duration);
        }

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 from = tr.localScale;
            return DOTween.To(p => { if (tr) tr.localScale = from + (endValue - from) * p; }, duration);
        }
    }
}
