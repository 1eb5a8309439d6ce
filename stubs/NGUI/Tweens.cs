// Stand-in for NGUI's tweeners: each moves its value toward `to` over `duration` of game time in Update.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f, delay;
    float mFactor, mWaited, mDirection = 1f;

    public void ResetToBeginning() { Restart(); OnUpdate(0f); }
    void Restart() { mFactor = 0f; mWaited = 0f; mDirection = 1f; }

    protected abstract void OnUpdate(float factor);

    void Update()
    {
        if (mWaited < delay) { mWaited += Time.deltaTime; return; }
        // The factor grows linearly with scaled game time; NGUI's tweener by default ignores the
        // time scale and shapes the factor with its animation curve.
        mFactor += duration > 0f ? mDirection * Time.deltaTime / duration : 1f;
        if (style == Style.Loop && mFactor > 1f) mFactor -= 1f;
        if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        OnUpdate(Mathf.Clamp01(mFactor));
        // A finished Once tween only disables itself here, whereas NGUI also calls its onFinished
        // delegates.
        if (style == Style.Once && mFactor >= 1f) enabled = false;
    }

    /// <summary>The tweener on go (added if missing), restarted; a zero duration ends it at once.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.style = Style.Once;
        tween.duration = duration;
        tween.Restart();
        tween.enabled = true;
        return tween;
    }

    protected void EndAtOnce()
    {
        if (duration > 0f) return;
        OnUpdate(1f);
        enabled = false;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override void OnUpdate(float factor) { value = Vector3.Lerp(from, to, factor); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = tween.value;
        tween.to = pos;
        tween.EndAtOnce();
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float factor) { value = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = tween.value;
        tween.to = scale;
        tween.EndAtOnce();
        return tween;
    }
}

/// <summary>Fades the widget on the object, or keeps the alpha itself when there is none (a panel).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    float mAlpha = 1f;

    public float value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : mAlpha; }
        // Without a widget only the stored alpha changes, so a panel does not visibly fade in this
        // stub, unlike NGUI, whose TweenAlpha sets the panel's alpha.
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; mAlpha = value; }
    }
    protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        tween.EndAtOnce();
        return tween;
    }
}

/// <summary>Tints the widget on the object, or its renderer's material.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    public Color value
    {
        get { UIWidget w = GetComponent<UIWidget>(); Renderer r = GetComponent<Renderer>(); return w != null ? w.color : r != null ? r.material.color : Color.white; }
        set { UIWidget w = GetComponent<UIWidget>(); Renderer r = GetComponent<Renderer>(); if (w != null) w.color = value; else if (r != null) r.material.color = value; }
    }
    protected override void OnUpdate(float factor) { value = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration);
        tween.from = tween.value;
        tween.to = color;
        tween.EndAtOnce();
        return tween;
    }
}
