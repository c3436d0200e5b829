// Stand-in for LeanTween (a tween library for Unity): a tween moves its target from its current value to the
// target value over its time, after its delay, advanced each frame by a hidden "~LeanTween" object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// This stub defines only these seven ease types, while LeanTween's own enum has many more.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad, easeOutSine, easeInOutCubic, easeOutCubic, easeOutElastic, easeOutBounce }

public class LTDescr
{
    internal Object target;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal int axis = -1;
    internal float time, delay, passed;
    internal bool begun;
    LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }
    public LTDescr setEaseOutSine() { return setEase(LeanTweenType.easeOutSine); }
    public LTDescr setEaseInOutCubic() { return setEase(LeanTweenType.easeInOutCubic); }
    public LTDescr setEaseOutCubic() { return setEase(LeanTweenType.easeOutCubic); }
    public LTDescr setEaseOutElastic() { return setEase(LeanTweenType.easeOutElastic); }
    public LTDescr setEaseOutBounce() { return setEase(LeanTweenType.easeOutBounce); }

    // true when the tween has landed
    internal bool advance(float dt)
    {
        if (!target) return true;
        delay -= dt;
        if (delay > 0) return false;
        if (!begun) { begun = true; from = get(); }
        else passed += dt;
        float t = time <= 0 ? 1 : Math.Min(1, passed / time);
        apply(Vector3.Lerp(from, to, eased(t)));
        return t >= 1;
    }

    void apply(Vector3 v)
    {
        if (axis >= 0) { Vector3 current = get(); current[axis] = v[axis]; v = current; }
        set(v);
    }

    float eased(float t)
    {
        // easeOutElastic and easeOutBounce fall to the linear default here, unlike LeanTween,
        // which gives them elastic and bounce curves.
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
            default: return t;
        }
    }
}

public class LeanTween : MonoBehaviour
{
    static List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
            if (d.advance(Time.deltaTime)) tweens.Remove(d);
    }

    static LTDescr add(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float time, int axis = -1)
    {
        LTDescr d = new LTDescr { target = target, get = get, set = set, to = to, time = time, axis = axis };
        if (time <= 0) { d.advance(0); return d; }
        if (!runner) { tweens.Clear(); runner = new GameObject("~LeanTween").AddComponent<LeanTween>(); }
        tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject g, Vector3 to, float time) { return add(g, () => g.transform.position, v => g.transform.position = v, to, time); }
    public static LTDescr move(RectTransform r, Vector3 to, float time) { return add(r, () => r.anchoredPosition3D, v => r.anchoredPosition3D = v, to, time); }
    public static LTDescr moveLocal(GameObject g, Vector3 to, float time) { return add(g, () => g.transform.localPosition, v => g.transform.localPosition = v, to, time); }
    public static LTDescr moveX(RectTransform r, float to, float time) { return add(r, () => r.anchoredPosition3D, v => r.anchoredPosition3D = v, new Vector3(to, 0, 0), time, 0); }
    public static LTDescr moveY(RectTransform r, float to, float time) { return add(r, () => r.anchoredPosition3D, v => r.anchoredPosition3D = v, new Vector3(0, to, 0), time, 1); }
    public static LTDescr moveLocalX(GameObject g, float to, float time) { return add(g, () => g.transform.localPosition, v => g.transform.localPosition = v, new Vector3(to, 0, 0), time, 0); }
    public static LTDescr scale(GameObject g, Vector3 to, float time) { return add(g, () => g.transform.localScale, v => g.transform.localScale = v, to, time); }
    public static LTDescr scale(RectTransform r, Vector3 to, float time) { return add(r, () => r.localScale, v => r.localScale = v, to, time); }
    public static LTDescr rotateLocal(GameObject g, Vector3 to, float time) { return add(g, () => g.transform.localEulerAngles, v => g.transform.localEulerAngles = v, to, time); }
}
