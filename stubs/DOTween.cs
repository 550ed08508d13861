// Stand-in for DOTween (DG.Tweening), which can't be had here: a small working replacement written from the
// scripts' calls. The host's frame step advances the tweens; one whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening;

public enum Ease { Linear, OutSine, InOutSine, InBounce }
public enum LoopType { Restart, Yoyo, Incremental }
public enum LogBehaviour { ErrorsOnly }

public class Tween
{
    internal Transform target;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 end, from, to;
    internal float duration, elapsed, start;
    internal int loops = 1;
    internal LoopType loopType;
    internal Ease ease;
    internal bool relative, begun, paused;
    internal Action onComplete;

    public Tween SetEase(Ease ease) { this.ease = ease; return this; }
    public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
    public Tween SetRelative() { relative = true; return this; }
    public Tween OnComplete(Action action) { onComplete = action; return this; }

    internal float Total => loops < 0 ? float.PositiveInfinity : duration * loops;

    // Sets the value at t seconds, taking the start value the first time; true once the last loop ended.
    internal bool Goto(float t)
    {
        if (!begun && get != null)
        {
            from = get();
            to = relative ? from + end : end;
        }
        begun = true;
        bool over = t >= Total;
        int loop = over ? loops - 1 : (int)(t / duration);
        float p = over ? 1 : t / duration - loop;
        if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
        Apply(p, loopType == LoopType.Incremental ? loop : 0);
        return over;
    }

    internal virtual void Apply(float p, int loop) => set(from + (to - from) * (Eased(p) + loop));

    float Eased(float p) => ease switch
    {
        Ease.OutSine => MathF.Sin(p * MathF.PI / 2),
        Ease.InOutSine => (1 - MathF.Cos(p * MathF.PI)) / 2,
        Ease.InBounce => 1 - OutBounce(1 - p),
        _ => p,
    };

    static float OutBounce(float p) =>
        p < 1 / 2.75f ? 7.5625f * p * p
        : p < 2 / 2.75f ? 7.5625f * (p -= 1.5f / 2.75f) * p + 0.75f
        : p < 2.5f / 2.75f ? 7.5625f * (p -= 2.25f / 2.75f) * p + 0.9375f
        : 7.5625f * (p -= 2.625f / 2.75f) * p + 0.984375f;
}

public class Sequence : Tween
{
    readonly List<Tween> tweens = new();
    float lastStart;

    public Sequence Append(Tween t) => Insert(lastStart = duration, t);
    public Sequence Join(Tween t) => Insert(lastStart, t);

    public Sequence Insert(float atPosition, Tween t)
    {
        DOTween.tweens.Remove(t);
        t.start = atPosition;
        tweens.Add(t);
        target ??= t.target;
        duration = Math.Max(duration, atPosition + t.Total);
        return this;
    }

    public float Duration() => duration;

    internal override void Apply(float p, int loop)
    {
        foreach (var t in tweens)
            if (t.begun || p * duration >= t.start) t.Goto(Math.Clamp(p * duration - t.start, 0, t.Total));
    }
}

// Random offsets that die away, ending where it began.
class Shake : Tween
{
    internal float strength;

    internal override void Apply(float p, int loop)
    {
        float angle = UnityEngine.Random.Range(0, 2 * MathF.PI);
        set(from + new Vector3(MathF.Cos(angle), MathF.Sin(angle), 0) * strength * (1 - p));
    }
}

public static class DOTween
{
    internal static readonly List<Tween> tweens = new();

    /// <summary>
    /// Does nothing in this stub, unlike DOTween, whose Init sets up recycling, safe mode and
    /// logging from these arguments.
    /// </summary>
    public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

    public static Sequence Sequence() => Add(new Sequence());

    public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
        Add(new Tween { get = getter, set = setter, end = endValue, duration = duration });

    internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

    internal static void Tick(float dt)
    {
        foreach (var t in tweens.ToList())
        {
            if (t.target != null && t.target.gameObject.gone) tweens.Remove(t);
            else if (!t.paused && t.Goto(t.elapsed += dt))
            {
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }
}

public static class ShortcutExtensions
{
    static Tween Add(Transform t, Vector3 end, float duration, Func<Vector3> get, Action<Vector3> set) =>
        DOTween.Add(new Tween { target = t, end = end, duration = duration, get = get, set = set });

    public static Tween DOMove(this Transform t, Vector3 end, float duration) => Add(t, end, duration, () => t.position, v => t.position = v);
    public static Tween DOMoveX(this Transform t, float x, float duration) => Add(t, new Vector3(x, 0, 0), duration, () => t.position, v => t.position.x = v.x);
    public static Tween DOMoveY(this Transform t, float y, float duration) => Add(t, new Vector3(0, y, 0), duration, () => t.position, v => t.position.y = v.y);
    public static Tween DORotate(this Transform t, Vector3 end, float duration) => Add(t, end, duration, () => t.eulerAngles, v => t.eulerAngles = v);
    public static Tween DOScaleY(this Transform t, float y, float duration) => Add(t, new Vector3(0, y, 0), duration, () => t.localScale, v => t.localScale.y = v.y);

    /// <summary>
    /// vibrato, randomness and snapping are ignored here: each frame takes a new random direction
    /// in x and y, with an offset that falls linearly to zero, while DOTween shapes the shake with
    /// vibrato and randomness.
    /// </summary>
    public static Tween DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping) =>
        DOTween.Add(new Shake { target = t, duration = duration, strength = strength, get = () => t.position, set = v => t.position = v });

    /// <summary>
    /// complete is ignored and the tweens are only removed, so they stop where they are; DOTween
    /// with complete true first moves them to their end values and runs OnComplete.
    /// </summary>
    public static void DOKill(this Transform t, bool complete) => DOTween.tweens.RemoveAll(x => x.target == t);

    public static void DOPause(this Transform t) => DOTween.tweens.FindAll(x => x.target == t).ForEach(x => x.paused = true);
}
