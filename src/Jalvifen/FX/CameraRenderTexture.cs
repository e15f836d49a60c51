/*
 * Captures the rendered screen as a square Texture2D on request. The static call stores a callback
 * and sets a flag on the single registered instance; the camera's next OnPostRender reads the
 * centred square of the frame, hands the new texture to the callback and clears the flag.
 */
using System;
using UnityEngine;

namespace Jalvifen.FX
{
    public class CameraRenderTexture: MonoBehaviour
    {
        private static CameraRenderTexture s_Instance;
        private bool m_GrabScreenTexture;
        private Action<Texture2D> m_Callback;
        private Texture2D m_Texture;

        void Start()
        {
            s_Instance = this;
        }
        
        public static void RenderScreenToTexture(Action<Texture2D> callback)
        {
            if (s_Instance == null) return;
            // Only one request is held: a second call before the next render replaces the earlier
            // callback.
            s_Instance.m_Callback = callback;
            s_Instance.m_GrabScreenTexture = true;
        }
        
        /// <summary>
        /// Unity calls OnPostRender only on scripts attached to a Camera, after it renders, so this
        /// component must sit on the camera.
        /// </summary>
        void OnPostRender()
        {     
            if (m_GrabScreenTexture)
            {
                int screenWidth = Screen.width;
                int screenHeight = Screen.height;

                // Crops to the shorter side, centred on the longer one: 1920×1080 gives minSize
                // 1080, x = 420, y = 0; 1080×1920 gives x = 0, y = 420.
                int minSize = Mathf.Min(screenWidth, screenHeight);

                int x = 0;
                int y = 0;
                if (screenWidth > screenHeight)
                {
                    x = (int)((screenWidth - screenHeight) * 0.5f);
                }
                else
                {
                    y = (int)((screenHeight - screenWidth) * 0.5f);
                }
                
                m_Texture = new Texture2D (minSize, minSize, TextureFormat.RGB24, false);
                m_Texture.ReadPixels(new Rect(x, y, minSize, minSize), 0, 0, false); 
                m_Texture.Apply();

                m_Callback(m_Texture);
                m_GrabScreenTexture = false;
            }
        }
    }
}
