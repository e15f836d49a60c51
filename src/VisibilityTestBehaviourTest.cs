/*
 * Editor gizmo that draws a blue unit cube over this object whenever the assigned camera cannot
 * see it. The test is created once with that camera and reused on later draws.
 */
using UnityEngine;

public class VisibilityTestBehaviourTest : MonoBehaviour
{
    public Camera m_MainCamera;

    VisibilityTest m_VisibilityTest;

    void OnDrawGizmos()
    {
        if (m_MainCamera == null)
        {
            return;
        }

        if (m_VisibilityTest == null)
        {
            m_VisibilityTest = new VisibilityTest(m_MainCamera, transform);
        }

        if (!m_VisibilityTest.isVisible)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawCube(transform.position, Vector3.one);
        }
    }
}
