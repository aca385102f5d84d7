// Stand-in for the LeanTween tween library, which no registry serves: a small working replacement with only
// the calls that the game's scripts make. Its first use makes a hidden object whose Update runs every tween.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    void Update()
    {
        foreach (var tween in tweens.ToArray()) {
            if (tween.done)
                continue;
            if (!(tween.obj is null) && tween.obj == null)
                tween.done = true;
            else
                tween.Advance(Time.deltaTime);
        }
        tweens.RemoveAll(t => t.done);
    }

    static LTDescr Add(GameObject obj, float time, Action begin, Action<float> step)
    {
        if (runner == null) {
            var host = new GameObject("LeanTween") { hidden = true };
            DontDestroyOnLoad(host);
            tweens.Clear();
            runner = host.AddComponent<LeanTween>();
        }
        var tween = new LTDescr { id = ++lastId, obj = obj, time = time, begin = begin, step = step };
        tweens.Add(tween);
        return tween;
    }

    static LTDescr Vector(GameObject obj, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
    {
        Vector3 from = Vector3.zero, to = Vector3.zero;
        return Add(obj, time, () => to = end(from = get()), r => set(from + (to - from) * r));
    }

    static LTDescr Float(GameObject obj, float time, Func<float> get, Action<float> set, float to)
    {
        float from = 0f;
        return Add(obj, time, () => from = get(), r => set(from + (to - from) * r));
    }

    public static LTDescr move(GameObject obj, Vector3 to, float time) =>
        Vector(obj, time, () => obj.transform.position, v => obj.transform.position = v, s => to);

    public static LTDescr moveY(GameObject obj, float to, float time) =>
        Vector(obj, time, () => obj.transform.position, v => obj.transform.position = v, s => new Vector3(s.x, to, s.z));

    public static LTDescr scale(GameObject obj, Vector3 to, float time) =>
        Vector(obj, time, () => obj.transform.localScale, v => obj.transform.localScale = v, s => to);

    public static LTDescr scale(RectTransform rect, Vector3 to, float time) => scale(rect.gameObject, to, time);

    public static LTDescr scaleX(GameObject obj, float to, float time) =>
        Vector(obj, time, () => obj.transform.localScale, v => obj.transform.localScale = v, s => new Vector3(to, s.y, s.z));

    public static LTDescr rotate(GameObject obj, Vector3 to, float time) =>
        Vector(obj, time, () => obj.transform.eulerAngles, v => obj.transform.eulerAngles = v, s => to);

    public static LTDescr color(RectTransform rect, Color to, float time)
    {
        var image = rect.GetComponent<Image>();
        Color from = to;
        return Add(rect.gameObject, time, () => from = image.color, r =>
            image.color = new Color(from.r + (to.r - from.r) * r, from.g + (to.g - from.g) * r, from.b + (to.b - from.b) * r, from.a + (to.a - from.a) * r));
    }

    public static LTDescr alphaCanvas(CanvasGroup group, float to, float time) =>
        Float(group.gameObject, time, () => group.alpha, a => group.alpha = a, to);

    public static LTDescr value(GameObject obj, float from, float to, float time)
    {
        LTDescr tween = null;
        return tween = Float(obj, time, () => from, v => tween.onUpdate?.Invoke(v), to);
    }

    public static LTDescr value(float from, float to, float time) => value(null, from, to, time);

    public static LTDescr delayedCall(float delay, Action callback) => Add(null, 0f, null, null).setDelay(delay).setOnComplete(callback);

    public static LTSeq sequence() => new LTSeq();

    public static void cancel(GameObject obj) => tweens.ForEach(t => t.done |= ReferenceEquals(t.obj, obj));

    public static void cancel(int id) => tweens.ForEach(t => t.done |= t.id == id);

    public static bool isTweening(int id) => tweens.Exists(t => t.id == id && !t.done);
}

public class LTDescr
{
    public int id;
    internal GameObject obj;
    internal float time, delay, passed;
    internal Action begin;
    internal Action<float> step, onUpdate;
    internal bool done;
    Action _onComplete;
    Func<float, float> _ease = r => r;
    float _period = .3f;
    int _loops;
    bool _started, _destroyOnComplete;

    internal float duration => _loops > 0 ? time * 2 * _loops : time;

    internal void Advance(float deltaTime)
    {
        passed += deltaTime;
        if (passed < delay)
            return;
        if (!_started) {
            _started = true;
            begin?.Invoke();
        }
        float t = passed - delay;
        bool end = t >= duration;
        float r = end ? (_loops > 0 ? 0f : 1f) : t / time;
        if (_loops > 0 && !end)
            r = (int)r % 2 == 0 ? r % 1f : 1f - r % 1f;
        step?.Invoke(r <= 0f ? 0f : r >= 1f ? 1f : _ease(r));
        if (!end || done)
            return;
        done = true;
        _onComplete?.Invoke();
        if (_destroyOnComplete && obj != null)
            UnityEngine.Object.Destroy(obj);
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    // The stand-in has no time scale to ignore.
    public LTDescr setIgnoreTimeScale(bool ignore) => this;

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        _onComplete = onComplete;
        return this;
    }

    public LTDescr setDestroyOnComplete(bool destroy)
    {
        _destroyOnComplete = destroy;
        return this;
    }

    public LTDescr setLoopPingPong(int loops)
    {
        _loops = loops;
        return this;
    }

    public LTDescr setPeriod(float period)
    {
        _period = period;
        return this;
    }

    LTDescr Ease(Func<float, float> ease)
    {
        _ease = ease;
        return this;
    }

    static float Pow(double x, double y) => (float)Math.Pow(x, y);

    public LTDescr setEaseOutSine() => Ease(r => (float)Math.Sin(r * Math.PI / 2));

    public LTDescr setEaseInOutExpo() => Ease(r => r < .5f ? Pow(2, 20 * r - 10) / 2 : 1 - Pow(2, 10 - 20 * r) / 2);

    public LTDescr setEaseOutBack() => Ease(r => 1 + 2.70158f * Pow(r - 1, 3) + 1.70158f * Pow(r - 1, 2));

    public LTDescr setEaseInBack() => Ease(r => 2.70158f * r * r * r - 1.70158f * r * r);

    public LTDescr setEaseInOutElastic() => Ease(r => {
        float t = 2 * r - 1, wave = (float)Math.Sin((t - _period / 4) * 2 * Math.PI / _period);
        return t < 0 ? -.5f * Pow(2, 10 * t) * wave : .5f * Pow(2, -10 * t) * wave + 1;
    });
}

public class LTSeq
{
    float _time;

    public LTSeq append(LTDescr tween)
    {
        tween.delay += _time;
        _time = tween.delay + tween.duration;
        return this;
    }

    public LTSeq append(Action callback) => append(LeanTween.delayedCall(0f, callback));

    public LTSeq append(float delay)
    {
        _time += delay;
        return this;
    }
}
