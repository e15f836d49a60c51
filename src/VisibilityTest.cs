/*
 * Decides whether any of eight sample points around a transform can be seen from a camera. It
 * casts rays along the camera's forward axis from the camera plane towards each point and treats
 * any hit before the point as occlusion. The offset maths scales viewport positions by
 * orthographicSize, which matches an orthographic camera.
 */
using UnityEngine;

public class VisibilityTest
{
    Camera m_ReferenceCamera;
    Transform m_Transform;

    const float m_DistanceDiff = .1f;
    /// <summary>
    /// Every layer except layer 15 can block the view.
    /// </summary>
    const int m_LayerMask = ~(1 << 15);

    Vector3[] m_LocalPoints = new Vector3[] {
        new Vector3(.5f, -.1f, 0),      //right(up)
        new Vector3(.5f, -.9f, 0),      //right(down)
        new Vector3(.5f, -.5f, -.4f),   //right(back)
        new Vector3(.5f, -.5f, .4f),    //right(forward)
        new Vector3(0, -.1f, .5f),      //back(up)
        new Vector3(0, -.9f, .5f),      //back(down)
        new Vector3(.4f, -.5f, .5f),    //back(right)
        new Vector3(-.4f, -.5f, .5f)    //back(left)
    };

    public VisibilityTest(Camera referenceCamera, Transform transform)
    {
        m_ReferenceCamera = referenceCamera;
        m_Transform = transform;
    }

    /// <summary>
    /// Returns true at the first unblocked point, and false only when all eight are blocked.
    /// </summary>
    public bool isVisible
    {
        get
        {
            int len = m_LocalPoints.Length;
            for (int i = 0; i < len; i++)
            {
                if (IsPointVisible(m_LocalPoints[i] + m_Transform.position))
                {
                    return true;
                }
            }

            return false;
        }
    }

    bool IsPointVisible(Vector3 point)
    {
        if (m_ReferenceCamera == null) m_ReferenceCamera = Camera.main;
        Vector3 viewPort = m_ReferenceCamera.WorldToViewportPoint(point);

        // Viewport coordinates become an offset on the camera plane: with orthographicSize 5, a
        // viewport y of 0.75 gives (0.75*2-1)*5 = 2.5 units above the camera centre.
        float height = CalculateOffset(viewPort.y, m_ReferenceCamera.orthographicSize);
        float width = CalculateOffset(viewPort.x, m_ReferenceCamera.orthographicSize * m_ReferenceCamera.aspect);

        Vector3 origin = m_ReferenceCamera.transform.position + m_ReferenceCamera.transform.right * width + m_ReferenceCamera.transform.up * height;
        // The ray stops 0.1 short of the point, so a surface at the point itself does not count as
        // a blocker.
        float distance = Vector3.Distance(origin, point) - m_DistanceDiff;

        Debug.DrawRay(origin, m_ReferenceCamera.transform.forward * distance, Color.red, m_DistanceDiff);

        if (Physics.Raycast(origin, m_ReferenceCamera.transform.forward, distance, m_LayerMask))
        {
            return false;
        }

        return true;
    }

    float CalculateOffset(float viewportValue, float halfSize)
    {
        viewportValue = (viewportValue * 2) - 1;
        return viewportValue * halfSize;
    }
}
