// Stand-in for the DOTween plug-in (DG.Tweening): the tweens the game's scripts start
// (Transform.DOMoveY, Slider.DOValue) with SetEase and OnComplete. As in DOTween, a tween takes its
// start value on its first update, runs on the engine's frame loop with Time.deltaTime, reaches its
// end value after its duration, then calls OnComplete; a tween whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only these three eases; DOTween itself defines many more, such as InOutSine
    /// and OutBack.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutCirc,
    }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;   // DOTween's default ease
        internal TweenCallback onComplete;
        internal abstract bool Step(float deltaTime);
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<float> getter;
        readonly Action<float> setter;
        readonly float endValue;
        readonly float duration;
        float startValue;
        float elapsed;
        bool started;

        internal Tweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            DOTweenComponent.Add(this);
        }

        /// <summary>Advances the tween; true when it is over (completed or its target is gone).</summary>
        internal override bool Step(float deltaTime)
        {
            if (target == null)
            {
                return true;
            }
            if (!started)
            {
                started = true;
                startValue = getter();
            }
            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1f);
            setter(startValue + (endValue - startValue) * Evaluate(ease, t));
            if (t < 1)
            {
                return false;
            }
            onComplete?.Invoke();
            return true;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.OutQuad:
                    return -t * (t - 2);
                default:
                    return t;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target,
                () => target.position.y,
                y =>
                {
                    Vector3 p = target.position;
                    p.y = snapping ? (float)Math.Round(y) : y;
                    target.position = p;
                },
                endValue, duration);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.value, v => target.value = snapping ? (float)Math.Round(v) : v, endValue, duration);
        }
    }

    /// <summary>The hidden object that runs every tween each frame, made with the first tween.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (var tween in tweens.ToArray())
            {
                if (tween.Step(dt))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
