// Stand-in for NGUI's tweens: a factor runs 0..1 on scaled time and moves the transform.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public int tweenGroup;
    public float duration = 1f;
    public float tweenFactor;
    bool forward = true;

    public void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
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
        // Plays once and stops; NGUI's tweens can also loop or ping-pong, and notify listeners
        // when finished.
        if (tweenFactor == (forward ? 1f : 0f))
            enabled = false;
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
