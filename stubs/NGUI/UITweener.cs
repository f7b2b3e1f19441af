// Stand-in for the NGUI asset's UITweener: a factor from 0 to 1 played on unscaled time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear }
    public enum Style { Once, Loop, PingPong }

    public Method method;
    public Style style;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    float factor;
    float direction = 1;

    void Update()
    {
        factor += direction * (duration > 0 ? Time.unscaledDeltaTime / duration : 1);
        // Loop style never wraps the factor in this stub, so it keeps growing past 1, unlike NGUI,
        // where Loop starts again from 0.
        if (style == Style.PingPong && (factor > 1 || factor < 0))
        {
            factor = factor > 1 ? 2 - factor : -factor;
            direction = -direction;
        }
        else if (style == Style.Once && (factor >= 1 || factor <= 0))
        {
            factor = factor >= 1 ? 1 : 0;
            OnUpdate(factor);
            enabled = false;
            if (eventReceiver && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
            return;
        }
        OnUpdate(factor);
    }

    protected abstract void OnUpdate(float factor);

    public void Play(bool forward)
    {
        direction = forward ? 1 : -1;
        enabled = true;
    }

    public void Toggle() => Play(direction < 0);
}
