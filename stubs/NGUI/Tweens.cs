// Stand-in for NGUI's tweens: a factor runs 0..1 on scaled time and moves the transform.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;
    public int tweenGroup;
    public float duration = 1f;
    public float tweenFactor;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool forward = true;

    public void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void ResetToBeginning()
    {
        tweenFactor = forward ? 0f : 1f;
        OnUpdate(tweenFactor);
    }

    protected void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        tweenFactor = Mathf.Clamp01(tweenFactor + (forward ? step : -step));
        OnUpdate(tweenFactor);
        if (tweenFactor != (forward ? 1f : 0f))
            return;
        // Disabled first, so that a finish callback may play it again.
        enabled = false;
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
