/*
 * Animates a float from one value to another over a duration, advanced in Update with
 * Time.deltaTime: Lerp is linear, SmoothStep eases in and out. Callers read currentValue while
 * isAnimate is true; an optional callback runs when the value arrives.
 */
using System;
using UnityEngine;

public class LerpAnimation : MonoBehaviour
{
    public bool isAnimate { get; private set; }
    public float currentValue { get; private set; }

    private float m_From;
    private float m_To;
    private float m_Duration;
    private float m_Time;
    private bool m_Smooth;
    private Action m_Callback;

    public void Lerp(float from, float to, float duration)
    {
        Begin(from, to, duration, false, null);
    }

    public void Lerp(float from, float to, float duration, Action callback)
    {
        Begin(from, to, duration, false, callback);
    }

    public void SmoothStep(float from, float to, float duration)
    {
        Begin(from, to, duration, true, null);
    }

    private void Begin(float from, float to, float duration, bool smooth, Action callback)
    {
        m_From = from;
        m_To = to;
        m_Duration = duration;
        m_Time = 0f;
        m_Smooth = smooth;
        m_Callback = callback;
        currentValue = from;
        isAnimate = true;
    }

    void Update()
    {
        if (!isAnimate)
            return;

        m_Time += Time.deltaTime;
        float t = Mathf.Clamp01(m_Time / m_Duration);

        currentValue = m_Smooth ? Mathf.SmoothStep(m_From, m_To, t) : Mathf.Lerp(m_From, m_To, t);

        if (m_Time >= m_Duration)
        {
            isAnimate = false;

            Action callback = m_Callback;
            m_Callback = null;
            if (callback != null)
                callback();
        }
    }
}
