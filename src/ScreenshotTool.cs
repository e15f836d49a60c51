/*
 * Captures a screenshot when the configured key goes down and ignores the key while a capture is
 * still running. The coroutine can turn scene fog off, then waits a frame and writes a PNG under
 * path, named by level name, screen size and current time and scaled by superSize. It waits one
 * more frame, puts the scene fog back as it was and clears the busy flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenshotTool : MonoBehaviour
{
    [SerializeField] private bool fog;

    [SerializeField] private string path = "Screenshots";

    [SerializeField] private int superSize = 1;
    [SerializeField] private KeyCode m_KeyCode;

    bool m_InProgress;

    IEnumerator GetScreenshot()
    {
        m_InProgress = true;
        bool sceneFog = RenderSettings.fog;

        if (!fog)
        {
            RenderSettings.fog = false;
        }

        yield return null;

        ScreenCapture.CaptureScreenshot(string.Format("{0}/{1}_{2}x{3}_{4}.png", path, Jalvifen.LevelManagment.LevelManager.CurrentLevelName,
            Screen.width, Screen.height, System.DateTime.Now.ToString("yyMMdd-HHmmss")), superSize);

        yield return null;

        RenderSettings.fog = sceneFog;
        m_InProgress = false;
    }

    private void Update()
    {
        if (m_InProgress)
        {
            return;
        }

        if (Input.GetKeyDown(m_KeyCode))
        {
            m_InProgress = true;
            StartCoroutine(GetScreenshot());
        }
    }
}
