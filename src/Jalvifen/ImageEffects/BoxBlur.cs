/*
 * A camera image effect that blurs the rendered frame. It shrinks the frame and then blits it
 * through a blur material several times. It stays disabled until an ActivateCameraBlur message
 * arrives. enableBlur then loads the iteration and downscale counts from Engine.Settings.UI and
 * turns the component on or off from the message's bool.
 */
using System;
using UnityEngine;
using Prime31.MessageKit;
using Jalvifen.Framework;

namespace Jalvifen.ImageEffects
{
    [ExecuteInEditMode]
    public class BoxBlur : MonoBehaviour
    {
        [SerializeField]
        private Material m_blurMaterial;

        [SerializeField]
        [Range( 0, 10 )]
        private int m_iterations;

        [SerializeField]
        [Range( 0, 4 )]
        private int m_downRes;

        private void Awake()
        {
            // Inspector values are cleared here. The counts used at render time come only from
            // settings, when the message arrives.
            m_iterations = 0;
            m_downRes = 0;
            MessageKit<bool>.addObserver( MessageType.ActivateCameraBlur, enableBlur );
            // Starting disabled keeps OnRenderImage from running until enableBlur(true) is
            // received.
            enabled = false;
        }

        private void OnDestroy()
        {
            MessageKit<bool>.removeObserver( MessageType.ActivateCameraBlur, enableBlur );
        }

        private void enableBlur( bool activate )
        {
            m_iterations = Engine.Settings.UI.BlurIteration;
            m_downRes = Engine.Settings.UI.BlurDownResolution;
            enabled = activate;
        }

        private void OnRenderImage( RenderTexture src, RenderTexture dst )
        {
            // Each step of m_downRes halves both sides. For example, a 1920x1080 source with
            // m_downRes 2 is blurred at 480x270.
            int width = src.width >> m_downRes;
            int height = src.height >> m_downRes;

            var rt = RenderTexture.GetTemporary( width, height );
            Graphics.Blit( src, rt );

            // Each pass renders into a fresh temporary texture and releases the previous one, so
            // only one texture is held after the loop. With zero iterations the frame is only
            // downscaled and copied back.
            for( int i = 0; i < m_iterations; i++ )
            {
                var rt2 = RenderTexture.GetTemporary( width, height );
                Graphics.Blit( rt, rt2, m_blurMaterial );
                RenderTexture.ReleaseTemporary( rt );
                rt = rt2;
            }

            Graphics.Blit( rt, dst );
            RenderTexture.ReleaseTemporary( rt );
        }
    }
}
