/*
 * In-game overlay that shows the current level title and a slide-out menu bar. The menu button and
 * the Escape key both toggle the bar, playing the open or close sound and driving the animator's
 * MenuIsHidden flag; blur messages fade the whole group out while blur is on and back in when it
 * ends.
 */
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Jalvifen.Audio;
using Jalvifen.Framework;
using Jalvifen.LevelManagment;
using TMPro;

namespace Jalvifen.UI
{
    public class InGameMenuUI : MonoBehaviour
    {
        public static InGameMenuUI Instance;
        [SerializeField] FadeCanvasGroupUI inGameMenuGroup;
        [SerializeField] TextMeshProUGUI levelLabel;
        [SerializeField] Animator barAnimator;
        [SerializeField] Button menuButton;
        [SerializeField] private CurrentJumpsUi m_CurrentJumpsUi;

        readonly int MENU_IS_HIDDEN_BOOL_ANIM_ID = Animator.StringToHash("MenuIsHidden");
        /// <summary>
        /// Starts true, so the first toggle opens the bar: it flips to false, plays MenuOpen and
        /// sets MenuIsHidden to false.
        /// </summary>
        bool barIsHidden = true;

        void Start()
        {
            // Only the first instance to start is stored; later ones still run but are not kept
            // here.
            if (Instance == null)
                Instance = this;

            MessageKit<bool>.addObserver(MessageType.ActivateCameraBlur, menuVisibility);

            menuButton.onClick.AddListener(toggleBar);

            levelLabel.text = LevelManager.CurrentLevel.LevelTitleFormatted();
        }

        void OnDestroy()
        {
            MessageKit<bool>.removeObserver(MessageType.ActivateCameraBlur, menuVisibility);
            menuButton.onClick.RemoveListener(toggleBar);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                toggleBar();
        }

        void toggleBar()
        {
            barIsHidden = !barIsHidden;
            this.PlaySoundFx(barIsHidden ? SoundFxEvent.MenuClose : SoundFxEvent.MenuOpen);
            barAnimator.SetBool(MENU_IS_HIDDEN_BOOL_ANIM_ID, barIsHidden);
        }

        void menuVisibility(bool blurActivation)
        {
            if (blurActivation)
                inGameMenuGroup.FadeOut();
            else
                inGameMenuGroup.FadeIn();
        }
    }
}
