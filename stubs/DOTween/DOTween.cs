// Stand-in for DOTween (DG.Tweening) and DOTween Pro's DOTweenAnimation: the tweens the game
// calls, advanced by the frame loop (EngineHost.UpdateHook) on game time, or on unscaled time
// when SetUpdate(true). A tween whose target is destroyed stops. Cleared on EngineHost.Reset.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DG.Tweening.Ease, which also has the Flash, InFlash, OutFlash and InOutFlash eases
    /// and two internal values, this enum ends at InOutBounce.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>The tween manager: plays, restarts and rewinds tweens by target or id.</summary>
    public static class DOTween
    {
        static readonly List<Tween> gTweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.UpdateHook += Update;
            EngineHost.ResetHook += () => gTweens.Clear();
        }

        internal static void Add(Tween t) => gTweens.Add(t);
        internal static void Remove(Tween t) => gTweens.Remove(t);

        /// <summary>Plays the tweens whose target or id is targetOrId; returns how many.</summary>
        public static int Play(object targetOrId) => Each(targetOrId, t => t.Play());
        /// <summary>
        /// Internal here, while DOTween.Pause is public in the library, so only code in this
        /// assembly, such as DOTweenAnimation.DOPause, can pause by target or id.
        /// </summary>
        internal static int Pause(object targetOrId) => Each(targetOrId, t => t.Pause());
        /// <summary>Restarts the tweens whose target or id is targetOrId; returns how many.</summary>
        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1f) =>
            Each(targetOrId, t => t.Restart(includeDelay, changeDelayTo));
        /// <summary>Rewinds and pauses the tweens whose target or id is targetOrId; returns how many.</summary>
        public static int Rewind(object targetOrId, bool includeDelay = true) => Each(targetOrId, t => t.Rewind(includeDelay));

        static int Each(object targetOrId, Action<Tween> act)
        {
            int n = 0;
            foreach (Tween t in gTweens.ToArray())
                if (ReferenceEquals(t.target, targetOrId) || t.id != null && t.id.Equals(targetOrId)) { act(t); n++; }
            return n;
        }

        static void Update()
        {
            foreach (Tween t in gTweens.ToArray())
            {
                if (!gTweens.Contains(t)) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.Kill(); continue; }
                t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            // The Back overshoot is fixed at 1.70158, scaled by 1.525 for InOutBack. DOTween's
            // SetEase has overloads that pass an overshoot, or an amplitude and period for the
            // Elastic eases; this stub has no such overloads.
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
                case Ease.InQuart: return Mathf.Pow(t, 4f);
                case Ease.OutQuart: return 1f - Mathf.Pow(1f - t, 4f);
                case Ease.InOutQuart: return t < 0.5f ? 8f * Mathf.Pow(t, 4f) : 1f - Mathf.Pow(-2f * t + 2f, 4f) / 2f;
                case Ease.InQuint: return Mathf.Pow(t, 5f);
                case Ease.OutQuint: return 1f - Mathf.Pow(1f - t, 5f);
                case Ease.InOutQuint: return t < 0.5f ? 16f * Mathf.Pow(t, 5f) : 1f - Mathf.Pow(-2f * t + 2f, 5f) / 2f;
                case Ease.InExpo: return t == 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InOutExpo: return t == 0f || t == 1f ? t : t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - Mathf.Sqrt(1f - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc: return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - Mathf.Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
                case Ease.InElastic: return t == 0f || t == 1f ? t : -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * (2f * Mathf.PI / 3f));
                case Ease.OutElastic: return t == 0f || t == 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
                case Ease.InOutElastic:
                    return t == 0f || t == 1f ? t : t < 0.5f
                        ? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * Mathf.PI / 4.5f))) / 2f
                        : Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * Mathf.PI / 4.5f)) / 2f + 1f;
                case Ease.InBack: return (s + 1f) * t * t * t - s * t * t;
                case Ease.OutBack: return 1f + (s + 1f) * Mathf.Pow(t - 1f, 3f) + s * Mathf.Pow(t - 1f, 2f);
                case Ease.InOutBack:
                    return t < 0.5f ? Mathf.Pow(2f * t, 2f) * ((s2 + 1f) * 2f * t - s2) / 2f
                        : (Mathf.Pow(2f * t - 2f, 2f) * ((s2 + 1f) * (t * 2f - 2f) + s2) + 2f) / 2f;
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
                default: return 1f - (1f - t) * (1f - t);   // Unset: DOTween's default ease, OutQuad
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }
    }

    /// <summary>A running animation: delay, duration, ease, loops and the completion callback.</summary>
    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float duration, delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool isIndependentUpdate, autoKill = true;
        internal Action onComplete;

        float mDelayElapsed, mPosition;
        int mCompletedLoops;
        bool mPlaying = true, mStarted, mComplete, mKilled;

        internal Tween() { DOTween.Add(this); }

        /// <summary>Reads the start value (once, when the tween first runs).</summary>
        internal abstract void Startup();
        /// <summary>Sets the target to the value at eased progress e (0..1) of the current loop.</summary>
        internal abstract void Apply(float e);
        /// <summary>Moves start and end on by one change (LoopType.Incremental).</summary>
        internal abstract void Increment();

        public void Play() { if (!mKilled && !mComplete) mPlaying = true; }
        public void Pause() => mPlaying = false;

        /// <summary>Back to the start and paused.</summary>
        public void Rewind(bool includeDelay = true)
        {
            if (mKilled) return;
            mPlaying = false;
            mComplete = false;
            mPosition = 0f;
            mCompletedLoops = 0;
            mDelayElapsed = includeDelay ? 0f : delay;
            if (mStarted) Apply(0f);
        }

        /// <summary>Back to the start and playing.</summary>
        public void Restart(bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (mKilled) return;
            if (changeDelayTo >= 0f) delay = changeDelayTo;
            Rewind(includeDelay);
            mPlaying = true;
        }

        /// <summary>
        /// DOTween's Kill takes a complete flag that can first jump the tween to its end and fire
        /// OnComplete. This Kill has no such flag: it stops the tween where it is and calls
        /// nothing.
        /// </summary>
        public void Kill()
        {
            if (mKilled) return;
            mKilled = true;
            mPlaying = false;
            DOTween.Remove(this);
        }

        internal void Advance(float dt)
        {
            if (!mPlaying || mKilled || mComplete) return;
            if (mDelayElapsed < delay)
            {
                mDelayElapsed += dt;
                if (mDelayElapsed < delay) return;
                dt = mDelayElapsed - delay;
                mDelayElapsed = delay;
            }
            if (!mStarted) { mStarted = true; Startup(); }
            mPosition += dt;
            while (mPosition >= duration - 1e-5f)
            {
                if (loops >= 0 && mCompletedLoops + 1 >= loops) { mPosition = duration; Finish(); return; }
                if (duration <= 0f) { mPosition = 0f; break; }
                mPosition -= duration;
                mCompletedLoops++;
                if (loopType == LoopType.Incremental) Increment();
            }
            ApplyPosition();
        }

        void ApplyPosition()
        {
            float t = duration > 0f ? Mathf.Clamp01(mPosition / duration) : 1f;
            if (loopType == LoopType.Yoyo && mCompletedLoops % 2 == 1) t = 1f - t;
            Apply(DOTween.Evaluate(ease, t));
        }

        void Finish()
        {
            ApplyPosition();
            mComplete = true;
            mPlaying = false;
            onComplete?.Invoke();
            if (autoKill) Kill();
        }
    }

    /// <summary>A tween that changes one value.</summary>
    public abstract class Tweener : Tween { }

    /// <summary>Tweens a value from what the getter reads at startup to endValue.</summary>
    sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> mGetter;
        readonly Action<T> mSetter;
        readonly Func<T, T, float, T> mLerp;
        readonly Func<T, T, T> mAdd, mSub;
        T mStart, mEnd;

        internal ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> sub)
        {
            mGetter = getter; mSetter = setter; mEnd = endValue; mLerp = lerp; mAdd = add; mSub = sub;
            this.duration = duration;
        }

        internal override void Startup() => mStart = mGetter();
        internal override void Apply(float e) => mSetter(mLerp(mStart, mEnd, e));
        internal override void Increment() { T change = mSub(mEnd, mStart); mStart = mEnd; mEnd = mAdd(mEnd, change); }
    }

    /// <summary>Chain settings on a tween (each returns the tween).</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        /// <summary>True: the tween runs on unscaled time (on while Time.timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        /// <summary>
        /// Takes a plain Action, where DOTween's OnComplete takes its own TweenCallback delegate.
        /// </summary>
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }

    /// <summary>The shortcut tweens the game calls on engine and UI components.</summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOMoveX and DOMoveY take a snapping argument but never pass it here, so values are never
        /// rounded to whole numbers. In DOTween, snapping true rounds them.
        /// </summary>
        static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration) =>
            new ValueTweener<float>(get, set, end, duration, Mathf.LerpUnclamped, (a, b) => a + b, (a, b) => a - b) { target = target };
        static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            new ValueTweener<Vector3>(get, set, end, duration, Vector3.LerpUnclamped, (a, b) => a + b, (a, b) => a - b) { target = target };
        static Tweener Colour(object target, Func<Color> get, Action<Color> set, Color end, float duration) =>
            new ValueTweener<Color>(get, set, end, duration, (a, b, t) => a + (b + a * -1f) * t, (a, b) => a + b, (a, b) => a + b * -1f) { target = target };

        /// <summary>Moves the world x position to endValue.</summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration);
        /// <summary>Moves the world y position to endValue.</summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration);
        /// <summary>Changes a UI graphic's (or TextMesh Pro text's) color to endValue.</summary>
        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Colour(target, () => target.color, c => target.color = c, endValue, duration);

        // DOTweenAnimation's kinds; the game itself calls none of these.
        internal static Tweener Move(Transform t, Vector3 end, float duration, bool local) =>
            Vector(t, () => local ? t.localPosition : t.position, v => { if (local) t.localPosition = v; else t.position = v; }, end, duration);
        /// <summary>
        /// Euler angles are lerped component by component. The path never takes the shortest way
        /// round as DOTween's default RotateMode.Fast does. For example, 350 to 10 degrees turns
        /// back through 180.
        /// </summary>
        internal static Tweener Rotate(Transform t, Vector3 end, float duration, bool local) =>
            Vector(t, () => local ? t.localEulerAngles : t.eulerAngles, v => { if (local) t.localEulerAngles = v; else t.eulerAngles = v; }, end, duration);
        internal static Tweener Scale(Transform t, Vector3 end, float duration) => Vector(t, () => t.localScale, v => t.localScale = v, end, duration);
        internal static Tweener Color(Graphic g, Color end, float duration) => Colour(g, () => g.color, c => g.color = c, end, duration);
        internal static Tweener Fade(CanvasGroup g, float end, float duration) => Float(g, () => g.alpha, a => g.alpha = a, end, duration);
        internal static Tweener Fade(Graphic g, float end, float duration) =>
            Float(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, end, duration);
    }

    /// <summary>DOTween Pro's animation component: a tween described by its fields (as a scene
    /// sets them), created on Awake with the GameObject as target and played at once if autoPlay.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// A small subset of DOTween Pro's animation types, which also include punch, shake, text
        /// and camera tweens among others.
        /// </summary>
        public enum AnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade }

        public AnimationType animationType = AnimationType.Scale;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public string id = "";
        public bool isRelative;
        public bool isIndependentUpdate;
        public bool autoPlay = true;
        public bool autoKill = true;
        public float endValueFloat;
        public Vector3 endValueV3 = Vector3.one;
        public Color endValueColor = UnityEngine.Color.white;
        public UnityEngine.Events.UnityEvent onComplete;

        /// <summary>The tween made on Awake (null if the type has no target here).</summary>
        public Tween tween;

        void Awake() => CreateTween();

        void CreateTween()
        {
            Transform t = transform;
            switch (animationType)
            {
                case AnimationType.Move: tween = ShortcutExtensions.Move(t, isRelative ? t.position + endValueV3 : endValueV3, duration, false); break;
                case AnimationType.LocalMove: tween = ShortcutExtensions.Move(t, isRelative ? t.localPosition + endValueV3 : endValueV3, duration, true); break;
                case AnimationType.Rotate: tween = ShortcutExtensions.Rotate(t, isRelative ? t.eulerAngles + endValueV3 : endValueV3, duration, false); break;
                case AnimationType.LocalRotate: tween = ShortcutExtensions.Rotate(t, isRelative ? t.localEulerAngles + endValueV3 : endValueV3, duration, true); break;
                case AnimationType.Scale: tween = ShortcutExtensions.Scale(t, isRelative ? t.localScale + endValueV3 : endValueV3, duration); break;
                case AnimationType.Color:
                    // Only a Graphic is looked for. DOTween Pro also colours SpriteRenderer,
                    // Renderer and other components; those leave tween null here, and so does a
                    // Fade without a CanvasGroup or Graphic.
                    if (GetComponent<Graphic>() is Graphic g) tween = ShortcutExtensions.Color(g, endValueColor, duration);
                    break;
                case AnimationType.Fade:
                    if (GetComponent<CanvasGroup>() is CanvasGroup cg) tween = ShortcutExtensions.Fade(cg, endValueFloat, duration);
                    else if (GetComponent<Graphic>() is Graphic fg) tween = ShortcutExtensions.Fade(fg, endValueFloat, duration);
                    break;
            }
            if (tween == null) return;
            tween.target = gameObject;
            tween.id = string.IsNullOrEmpty(id) ? null : id;
            tween.SetEase(easeType).SetDelay(delay).SetLoops(loops, loopType).SetUpdate(isIndependentUpdate).SetAutoKill(autoKill)
                .OnComplete(() => onComplete?.Invoke());
            if (!autoPlay) tween.Pause();
        }

        /// <summary>Plays the tweens that target this GameObject.</summary>
        public void DOPlay() => DOTween.Play(gameObject);
        /// <summary>Pauses the tweens that target this GameObject.</summary>
        public void DOPause() => DOTween.Pause(gameObject);
    }
}
