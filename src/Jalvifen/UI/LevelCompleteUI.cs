/*
 * The level-complete panel: Engine posts the finished level's ScoreManager on 1501; the panel,
 * inactive until then, is shown with the score. It holds the continue button (ContinueButtonUI).
 */
using Prime31.MessageKit;
using Jalvifen.Framework;
using TMPro;
using UnityEngine;

namespace Jalvifen.UI
{
    public class LevelCompleteUI : MonoBehaviour
    {
        [SerializeField] private GameObject m_Panel;
        [SerializeField] private TextMeshProUGUI m_ScoreTMPro;

        private void Awake()
        {
            MessageKit<ScoreManager>.addObserver(MessageType.CompleteLevel, Show);
        }

        private void OnDestroy()
        {
            MessageKit<ScoreManager>.removeObserver(MessageType.CompleteLevel, Show);
        }

        private void Show(ScoreManager scoreManager)
        {
            m_ScoreTMPro.text = scoreManager.CurrentScore.ToString();
            m_Panel.SetActive(true);
        }
    }
}
