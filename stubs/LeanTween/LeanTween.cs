// A small working replacement of the LeanTween tween library, written from its callers in src/:
// tweens advance over the engine stand-in's frames, on scaled time unless told to ignore it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    static int lastId;

    public readonly int id = ++lastId;
    public float time;

    internal float delay, passed;
    internal bool started, ignoreTimeScale, destroyOnComplete;
    internal int legs = 1;
    internal GameObject target;
    internal Func<float[]> read;
    internal Action<float[]> apply;
    internal float[] from, to;

    Func<float, float> ease = t => t;
    float overshoot = 1f, period = 0.3f;
    Action onStart, onComplete;
    Action<float> onUpdate;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }
    public LTDescr setDestroyOnComplete(bool destroy) { destroyOnComplete = destroy; return this; }
    /// <summary>
    /// The count is doubled as given, so 0 or -1 yields no legs here, unlike LeanTween, where those
    /// counts loop the ping-pong without end.
    /// </summary>
    public LTDescr setLoopPingPong(int loops) { legs = 2 * loops; return this; }
    public LTDescr setOnStart(Action action) { onStart = action; return this; }
    public LTDescr setOnUpdate(Action<float> action) { onUpdate = action; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setOvershoot(float overshoot) { this.overshoot = overshoot; return this; }
    public LTDescr setPeriod(float period) { this.period = period; return this; }

    public LTDescr setEaseOutSine() { ease = t => Mathf.Sin(t * Mathf.PI / 2); return this; }
    public LTDescr setEaseInBack() { ease = InBack; return this; }
    public LTDescr setEaseOutBack() { ease = t => 1 - InBack(1 - t); return this; }
    public LTDescr setEaseOutElastic() { ease = OutElastic; return this; }
    public LTDescr setEaseInOutElastic() { ease = t => InOut(OutElastic, t); return this; }
    public LTDescr setEaseInOutExpo() { ease = t => InOut(x => x >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * x), t); return this; }
    // A spring that overshoots and settles: a cosine dying away with the square of the time left.
    public LTDescr setEaseSpring() { ease = t => 1 - Mathf.Cos(2.5f * Mathf.PI * t) * (1 - t) * (1 - t); return this; }

    float InBack(float t)
    {
        float s = 1.70158f * overshoot;
        return t * t * ((s + 1) * t - s);
    }

    float OutElastic(float t)
    {
        if (t <= 0 || t >= 1) return t;
        return 1 + overshoot * Mathf.Pow(2, -10 * t) * Mathf.Sin((t - period / 4) * 2 * Mathf.PI / period);
    }

    static float InOut(Func<float, float> outEase, float t)
    {
        return t < 0.5f ? (1 - outEase(1 - 2 * t)) / 2 : (1 + outEase(2 * t - 1)) / 2;
    }

    /// <summary>The time from the start to the end of the last leg, delay included.</summary>
    internal float total { get { return delay + time * legs; } }

    // Advances by one frame; true once finished.
    internal bool Step(float scaled, float unscaled)
    {
        if (!(target is null) && !target) return true;
        float dt = ignoreTimeScale ? unscaled : scaled;
        if (!started)
        {
            delay -= dt;
            if (delay > 0) return false;
            dt = -delay;
            started = true;
            if (read != null) from = read();
            onStart?.Invoke();
        }
        passed += dt;
        bool done = passed >= time * legs;
        float leg = time <= 0 ? legs : Mathf.Min(passed / time, legs);
        int whole = Mathf.Min((int)leg, legs - 1);
        float ratio = leg - whole;
        Set(ease(whole % 2 == 0 ? ratio : 1 - ratio));
        if (!done) return false;
        onComplete?.Invoke();
        if (destroyOnComplete && target) UnityEngine.Object.Destroy(target);
        return true;
    }

    void Set(float ratio)
    {
        if (from == null) return;
        var v = new float[from.Length];
        for (int i = 0; i < v.Length; i++) v[i] = from[i] + (to[i] - from[i]) * ratio;
        apply?.Invoke(v);
        onUpdate?.Invoke(v[0]);
    }
}

public class LTSeq
{
    static int lastId = -1;

    public readonly int id = lastId--;
    internal readonly List<LTDescr> parts = new List<LTDescr>();
    float end;

    public LTSeq append(float delay)
    {
        end += delay;
        return this;
    }

    public LTSeq append(Action callback)
    {
        return append(LeanTween.delayedCall(0, callback));
    }

    public LTSeq append(LTDescr tween)
    {
        tween.delay += end;
        end = tween.total;
        parts.Add(tween);
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static readonly List<LTSeq> sequences = new List<LTSeq>();

    static LeanTween()
    {
        EngineHost.frame += Update;
        EngineHost.cleared += () => { tweens.Clear(); sequences.Clear(); };
    }

    static void Update(float scaled, float unscaled)
    {
        foreach (var t in tweens.ToList())
            if (tweens.Contains(t) && t.Step(scaled, unscaled)) tweens.Remove(t);
        sequences.RemoveAll(s => !s.parts.Any(tweens.Contains));
    }

    static LTDescr Add(GameObject target, float time, float[] to, Func<float[]> read, Action<float[]> apply)
    {
        var t = new LTDescr { target = target, time = time, to = to, read = read, apply = apply };
        tweens.Add(t);
        return t;
    }

    static float[] V(Vector3 v) { return new[] { v.x, v.y, v.z }; }
    static float[] C(Color c) { return new[] { c.r, c.g, c.b, c.a }; }
    static Color C(float[] v) { return new Color(v[0], v[1], v[2], v[3]); }

    static LTDescr Alpha(GameObject target, float to, float time, Func<Color> get, Action<Color> set)
    {
        return Add(target, time, new[] { to }, () => new[] { get().a }, v => { var c = get(); c.a = v[0]; set(c); });
    }

    public static LTSeq sequence(bool initSequence = true)
    {
        var s = new LTSeq();
        sequences.Add(s);
        return s;
    }

    public static LTDescr value(float from, float to, float time) { return value(null, from, to, time); }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, new[] { to }, () => new[] { from }, null);
    }

    public static LTDescr delayedCall(float delay, Action callback)
    {
        return Add(null, 0, new float[0], null, null).setDelay(delay).setOnComplete(callback);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Add(gameObject, time, V(to), () => V(t.localScale), v => t.localScale = new Vector3(v[0], v[1], v[2]));
    }

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) { return scale(rectTransform.gameObject, to, time); }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        return Add(gameObject, time, new[] { to }, () => new[] { t.localScale.x }, v => t.localScale = new Vector3(v[0], t.localScale.y, t.localScale.z));
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        return Add(gameObject, time, new[] { to }, () => new[] { t.localScale.y }, v => t.localScale = new Vector3(t.localScale.x, v[0], t.localScale.z));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Add(gameObject, time, V(to), () => V(t.position), v => t.position = new Vector3(v[0], v[1], v[2]));
    }

    /// <summary>A UI element moves in its parent's space.</summary>
    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        var t = rectTransform;
        // Tweens localPosition here, whereas LeanTween's RectTransform move tweens the anchored
        // position.
        return Add(t.gameObject, time, V(to), () => V(t.localPosition), v => t.localPosition = new Vector3(v[0], v[1], v[2]));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        return Add(gameObject, time, new[] { to }, () => new[] { t.position.y }, v => t.position = new Vector3(t.position.x, v[0], t.position.z));
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        // Only the z angle is tweened and x and y are forced to 0, unlike LeanTween, which tweens
        // all three Euler angles toward the given vector.
        return Add(gameObject, time, new[] { to.z }, () => new[] { t.eulerAngles.z }, v => t.eulerAngles = new Vector3(0, 0, v[0]));
    }

    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        var r = gameObject.GetComponent<SpriteRenderer>();
        return Add(gameObject, time, C(to), () => C(r.color), v => r.color = C(v));
    }

    public static LTDescr color(RectTransform rectTransform, Color to, float time)
    {
        var g = rectTransform.GetComponent<Graphic>();
        return Add(rectTransform.gameObject, time, C(to), () => C(g.color), v => g.color = C(v));
    }

    public static LTDescr colorText(RectTransform rectTransform, Color to, float time) { return color(rectTransform, to, time); }

    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        var g = rectTransform.GetComponent<Graphic>();
        return Alpha(rectTransform.gameObject, to, time, () => g.color, c => g.color = c);
    }

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time) { return alpha(rectTransform, to, time); }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Add(canvasGroup.gameObject, time, new[] { to }, () => new[] { canvasGroup.alpha }, v => canvasGroup.alpha = v[0]);
    }

    public static bool isTweening(int id) { return tweens.Any(t => t.id == id); }

    public static void cancel(int id)
    {
        var seq = sequences.Find(s => s.id == id);
        tweens.RemoveAll(t => t.id == id || (seq != null && seq.parts.Contains(t)));
        sequences.Remove(seq);
    }

    public static void cancel(GameObject gameObject) { tweens.RemoveAll(t => ReferenceEquals(t.target, gameObject)); }

    public static void cancel(RectTransform rectTransform) { cancel(rectTransform.gameObject); }
}
