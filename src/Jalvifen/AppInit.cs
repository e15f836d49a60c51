/*
 * Plays the logo animation two frames after startup, waits waitTime seconds (10 by default), then
 * calls Engine.StartGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalvifen.Framework;
using Jalvifen.UI;

namespace Jalvifen
{
    public class AppInit : MonoBehaviour
    {
        [SerializeField]
        private Animation logoAnimator;

        [SerializeField]
        private HelpPanel m_HelpPanel;

        [SerializeField]
        private float waitTime = 10f;


        IEnumerator Start()
        {

            yield return null;
            yield return null;
            logoAnimator.Play();
            yield return new WaitForSeconds(waitTime);
            Engine.StartGame();
        }

    }
}
