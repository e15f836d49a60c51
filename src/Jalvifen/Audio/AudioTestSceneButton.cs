/*
 * Hooks the attached Button's click so it plays the UI button sound effect and then loads the
 * scene named AudioTestScene.
 */
using Jalvifen.Audio;
using Jalvifen.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.Audio
{
    public class AudioTestSceneButton : MonoBehaviour
    {
        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(LoadTestSfxScene);
        }

        void LoadTestSfxScene()
        {
            this.PlaySoundFx(SoundFxEvent.ButtonUi);
            this.GoToLevel("AudioTestScene");
        }
    }
}
