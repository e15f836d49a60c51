/*
 * Serializable set of UI tuning values edited in the inspector. Values are exposed through
 * read-only properties, public fields and index lookups. The color lookups return white for any
 * index at or past the end of their array.
 */
using UnityEngine;

namespace Jalvifen.Settings
{
    [System.Serializable]
    public class UISettings
    {
        [Header("Main Menu")]
        [SerializeField] private Color m_DefaultGroupColor = default(Color);
        [SerializeField] private Color m_BackgroundColor = default(Color);
        [SerializeField] private float m_GroupImageFadeDuration = default(float);
        public Color defaultGroupColor => m_DefaultGroupColor;
        public Color mainMenubackgroundColor => m_BackgroundColor;
        public float groupImageFadeDuration => m_GroupImageFadeDuration;

        [Header("Prefab")]
        [SerializeField] private GameObject m_InGameUIPrefab = default(GameObject);
        public GameObject InGameUIPrefab => m_InGameUIPrefab;


        [Header("Gameplay")]
        public bool UseAttributeStateLineUI;
        public UI.AttributeStateLine AttributeStateLinePrefab = default(UI.AttributeStateLine);


        [Header("InGame Info Panel")]
        public AnimationCurve AttributeInfoUIZoomCurve = default(AnimationCurve);
        public float ExitInfoItemRotationSpeed = default(float);

        [Header("Tap UI")]
        public Vector3 TapUiOffset = default(Vector3);
        public float TapUiDefaultFadeDuration = default(float);
        /// <summary>
        /// The inspector range keeps the alpha limit within 0..1.
        /// </summary>
        [Range(0f, 1f)] public float TapUiMaxAlphaValue = default(float);

        [Header("Score Blur Panel")]
        [Range(0, 10)] public int BlurIteration = default(int);
        [Range(0, 4)] public int BlurDownResolution = default(int);

        [Header("Score Fill Image")]
        [SerializeField] private float[] m_ScoreImageFillAmounts = default(float[]);

        [Header("Background colors")]
        [SerializeField]
        private float backgroundColorTransitionDuration = 1.0f;

        [Header("Score Animation Times")]
        [SerializeField] private float scoreValueAnimationTimeInSeconds = default;
        public float ScoreValueAnimationTimeInSeconds =>
            scoreValueAnimationTimeInSeconds;

        [SerializeField]
        private float circleAnimationTimeInSeconds = default;

        [SerializeField]
        private Color[] backgroundColors = default;

        [SerializeField]
        private Color[] m_ScorePackageBgColor = default(Color[]);

        [SerializeField]
        private Color[] m_StarColors = default(Color[]);

        [SerializeField]
        private Color m_EmptyStarColor = default(Color);

        
        /// <summary>
        /// The field initializers give defaults of 0.4, 0.6 and 5 for new settings; saved inspector
        /// values override them.
        /// </summary>
        [Header("Group Buttons fx")]
        [SerializeField] private float m_GroupButtonMinSize = 0.4F;
        [SerializeField] private float m_GroupButtonMaxSize = 0.6F;
        [SerializeField] private float m_GroupButtonMagnificationFactor = 5.0f;
        
        /// <summary>
        /// No bounds check here, so an index outside the array throws, unlike the color lookups
        /// below.
        /// </summary>
        public float GetScoreImageFillAmounts(int index)
        {
            return m_ScoreImageFillAmounts[index];
        }

        public float CircleAnimationTimeInSeconds =>
            circleAnimationTimeInSeconds;
        public float BackgroundColorTransitionDuration =>
            backgroundColorTransitionDuration;

        /// <summary>
        /// Lets callers keep BackgroundColor indexes within the configured colors.
        /// </summary>
        public int BackgroundColorsCount => backgroundColors.Length;

        /// <summary>
        /// Returns white for an index at or past the end, such as index 5 with 3 colors; a negative
        /// index still throws.
        /// </summary>
        public Color BackgroundColor(int index)
        {
            if (index < backgroundColors.Length)
            {
                return backgroundColors[index];
            }

            return Color.white;
        }

        /// <summary>
        /// Same white fallback as BackgroundColor, for score package backgrounds.
        /// </summary>
        public Color ScorePackageBackgroundColor(int index)
        {
            if (index < m_ScorePackageBgColor.Length)
            {
                return m_ScorePackageBgColor[index];
            }

            return Color.white;
        }

        /// <summary>
        /// An out-of-range index gives white here, not EmptyStarColor.
        /// </summary>
        public Color StarColor(int index)
        {
            if (index < m_StarColors.Length)
            {
                return m_StarColors[index];
            }

            return Color.white;
        }

        public Color EmptyStarColor => m_EmptyStarColor;
        
        public float GroupButtonMinSize => m_GroupButtonMinSize;
        public float GroupButtonMaxSize => m_GroupButtonMaxSize;
        public float GroupButtonMagnificationFactor => m_GroupButtonMagnificationFactor;
    }
}
