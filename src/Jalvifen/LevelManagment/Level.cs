/*
 * Asset describing one level: its display name, the scene path it loads, inventory and hint
 * switches, difficulty and default background. Read-only properties expose these and derive the
 * minimum jump and trigger counts from the hint ActionList.
 */
using System;
using Jalvifen.HintSystem;
using UnityEngine;

namespace Jalvifen.LevelManagment
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Jalvifen/Level")]
    public class Level : ScriptableObject
    {
        [SerializeField] private string shortName = "L_";
        [SerializeField] private string assetPath = "Level_";
        
        [SerializeField] private bool disableInventory;
        
        [SerializeField] private bool disableHint;
        [SerializeField] private ActionList hintActionList;

        [Range(1, 10)] [SerializeField] private int difficulty = 1;
        
        [SerializeField] private BackgroundColor m_BackgroundColor;

        /// <summary>
        /// The main menu is recognised only by this exact short name.
        /// </summary>
        public bool IsMainMenu => shortName == "Main Menu";
        public string ShortName => shortName ?? name;
        public string AssetPath => assetPath;
        public bool HasInventory => !disableInventory;
        public bool HasHint => !disableHint && hintActionList != null;
        /// <summary>
        /// Without a hint list both minimums report 0.
        /// </summary>
        public int MinimumJumps => hintActionList == null ? 0 : hintActionList.JumpCount;
        public int MinimumTriggers => hintActionList == null ? 0 : hintActionList.TriggerCount;
        public int Difficulty => difficulty;
        public ActionList Hint => hintActionList;
        
        /// <summary>
        /// The index follows enum order, White 0 through Pink 4; Unity stores enum fields as
        /// numbers, so reordering the enum changes what saved assets mean.
        /// </summary>
        public int DefaultBackgroundColorIndex => (int)m_BackgroundColor;

        /// <summary>
        /// Loads on every access from Resources at "Icons/" plus the asset path, e.g.
        /// "Icons/Level_3"; Resources.Load returns null when no sprite is found.
        /// </summary>
        public Sprite MenuImage => Resources.Load<Sprite>(string.Format("Icons/{0}" , AssetPath));
        
        public enum BackgroundColor
        {
            White,
            Orange,
            Purple,
            Yellow,
            Pink
        }
    }
}
