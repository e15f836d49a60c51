/*
 * Moves a transform from one position to another over a duration, advanced in Update with
 * Time.deltaTime; with smooth set the motion eases in and out (smoothstep), otherwise it is linear.
 * isAnimate is true while a move runs. Locate places the transform at once and stops a running
 * move.
 */
using UnityEngine;

public class TransformLerpAnimation : MonoBehaviour
{
    public enum TRANSFORM_TYPE
    {
        POSITION
    }

    public Transform _transform;
    public bool smooth;
    public TRANSFORM_TYPE tranformType = TRANSFORM_TYPE.POSITION;

    public bool isAnimate { get; private set; }

    private Transform m_Target;
    private Vector3 m_From;
    private Vector3 m_To;
    private float m_Duration;
    private float m_Time;

    void Awake()
    {
        if (_transform == null)
            _transform = transform;
    }

    /// <summary>
    /// Moves _transform from 'from' to 'to'.
    /// </summary>
    public void Lerp(Vector3 from, Vector3 to, float duration)
    {
        Begin(_transform, from, to, duration);
    }

    /// <summary>
    /// Moves the given target from where it is now to 'to'.
    /// </summary>
    public void Lerp(Vector3 to, float duration, Transform target)
    {
        Begin(target, target.position, to, duration);
    }

    public void Locate(Vector3 position)
    {
        isAnimate = false;
        _transform.position = position;
    }

    /// <summary>
    /// Places _transform at the location, and turns it as the location when withRotation is set.
    /// </summary>
    public void Locate(Transform location, bool withRotation)
    {
        isAnimate = false;
        _transform.position = location.position;

        if (withRotation)
            _transform.rotation = location.rotation;
    }

    private void Begin(Transform target, Vector3 from, Vector3 to, float duration)
    {
        m_Target = target;
        m_From = from;
        m_To = to;
        m_Duration = duration;
        m_Time = 0f;
        m_Target.position = from;
        isAnimate = true;
    }

    void Update()
    {
        if (!isAnimate)
            return;

        m_Time += Time.deltaTime;
        float t = Mathf.Clamp01(m_Time / m_Duration);

        if (smooth)
            t = Mathf.SmoothStep(0f, 1f, t);

        m_Target.position = Vector3.Lerp(m_From, m_To, t);

        if (m_Time >= m_Duration)
            isAnimate = false;
    }
}
