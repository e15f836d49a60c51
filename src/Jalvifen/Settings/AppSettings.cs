/*
 * Holds the game's tunable data as Unity serialized objects: an AppSettings asset gathers per-area
 * settings classes, and level group assets hold ordered level lists. Group queries read
 * completion, skip and lock state through Framework.Engine, so their answers change at runtime
 * while the assets stay fixed. LevelGroupCondition assets find their group through
 * Framework.Engine.Settings.Level.GetGroup. Groups match levels by ShortName while LevelSettings
 * uses list equality, and GetLevel and GetGroup take 1-based numbers.
 */
using System.Collections.Generic;
using System.Linq;
using Jalvifen.CameraManagment;
using Jalvifen.FX;
using Jalvifen.LevelManagment;
using UnityEngine;

namespace Jalvifen.Settings
{
	/// <summary>
	/// Root settings asset, created from Unity's Create menu; each field holds the tunables for one
	/// area of the game.
	/// </summary>
	[CreateAssetMenu(menuName = "Jalvifen/App Settings")]
	public class AppSettings : ScriptableObject
	{
		// TIME
		[Header("Global Time")]
		[Range(0.5f, 1f)]
		public float TimeScale = 1f;
		[Range(30, 60)]
		public int TargetFrameRate = 60;

		// Default values of all tweakable variables
		[Header("Default App Settings")]
		public string LocalisationDictionaryResourcesPath;
		public string DefaultLocalisationLanguageCulture;
		public int SaveFileVersion;

		[Header("Level Skipps")]
		public int MaxLevelSkipps = 5;
		public LevelGroupsSettings Level;
		public PlayerSettings Player;
		public InputSettings Input;
		/// <summary>
		/// Two unrelated CameraSettings types live here: this field uses the class declared below
		/// in this namespace, while the camera property returns the CameraManagment type.
		/// </summary>
		[Header("OBSOLETE")]
		public CameraSettings Camera;

		[SerializeField] private CameraManagment.CameraSettings m_CameraSettings;
		public CameraManagment.CameraSettings camera { get { return m_CameraSettings; } }
		public UISettings UI;
		public DynamicCubeSettings DynamicCubeSettings;
		public InventorySettings Inventory;
		public RotationSettings Rotation;
		
		public ScoreSettings Score;
		public SocialSettings Social;
	}

	/// <summary>
	/// Serialized inline in AppSettings; the private normalized zoom defaults are read only through
	/// the PerDeviceSize properties, which rescale them by screen size.
	/// </summary>
	[System.Serializable]
	public class CameraSettings
	{
		// GENERAL
		[Header("General")]
		public float WaitDurationBeforeCameraFunctionality;

		// FOLLOW CUBE CONTROL
		[Header("Folow")]
		public float FollowSmoothFactor;
		public float CameraSafeAreaPadding;

		// ZOOM CONTROL
		[Header("Zoom")]
		public float ZoomSmoothFactor;
		public float ZoomOrthoMin;
		public float ZoomOrthoMax;
		public float ZoomOrthoSpeedPinch;
		public float ZoomOrthoSpeedMouse;
		public AnimationCurve ZoomCurve;
		public float DefaultNormalizedZoomReferenceInches;

		[SerializeField, Range(0f, 1f)]
		private float DefaultNormalizedZoom;
		[SerializeField, Range(0f, 1f)]
		private float DefaultMinNormalizedZoom;
		[SerializeField, Range(0f, 1f)]
		private float DefaultMaxNormalizedZoom;
		[SerializeField, Range(0f, 1f)]
		private float InitNormalizedZoom;

		public CameraZoomType ZoomType;
		public enum CameraZoomType
		{
			Normal,
			RestoreOnPinchEnd,
			RestoreOnTap
		}

		// PAN CONTROL
		[Header("Panning")]
		public float PanMaxDistace;
		public float PanSmoothFactor;
		public float PanRestoreTime;
		[SerializeField] private float moveToCenterSmoothSpeedFactor;

		// INERTIA CONTROL
		[Header("Inertia")]
		[SerializeField] private float inertiaMaxLimit;
		[SerializeField] private AnimationCurve inertiaDragSpeedCurve;
		[SerializeField] private AnimationCurve reboundSpeedCurve;
		[SerializeField] private float reboundSpeed = 1f;

		// EDGE DETECTION
		[Header("Edge Detection")] 
		public bool EdgeDetectionEnabled = true;

		// SHAKE ON COLLISION
		[Header("Shake On Rotation Collision")]
		[SerializeField] private float m_ShakeAmount = 1f;
		[SerializeField] private float m_ShakeDuration = 0.1f;
		public float ShakeAmount { get { return m_ShakeAmount; } }
		public float ShakeDuration { get { return m_ShakeDuration; } }

		// ON PRESS
		[Header("On Press Zoom")]
		[SerializeField] private float m_OnPressNormalizedZoom;
		[SerializeField] private float m_OnPressZoomDuration = 1f;

		public float OnPressNormalizedZoom { get { return m_OnPressNormalizedZoom; } }
		public float OnPressZoomDuration { get { return m_OnPressZoomDuration; } }

		// ZOOM PER DEVICE SIZE DEPENDANCE
		public float DefaultNormalizedZoomPerDeviceSize { get { return calculateNormalizedZoomValuePerDeviceSize(DefaultNormalizedZoom); } }
		/// <summary>
		/// Like the property above, these pass their field through the same screen-size scaling, so
		/// results can exceed the 0 to 1 inspector range on screens larger than the reference size.
		/// </summary>
		public float DefaultMinNormalizedZoomPerDeviceSize { get { return calculateNormalizedZoomValuePerDeviceSize(DefaultMinNormalizedZoom); } }
		public float DefaultMaxNormalizedZoomPerDeviceSize { get { return calculateNormalizedZoomValuePerDeviceSize(DefaultMaxNormalizedZoom); } }
		public float InitNormalizedZoomPerDeviceSize { get { return calculateNormalizedZoomValuePerDeviceSize(InitNormalizedZoom); } }

		public float MoveToCenterSmoothSpeedFactor { get { return moveToCenterSmoothSpeedFactor; } }
		public float InertiaMaxLimit { get { return inertiaMaxLimit; } }
		public AnimationCurve InertiaDragSpeedCurve { get { return inertiaDragSpeedCurve; } }

		/// <summary>
		/// Rebound speed at curve time t plus a constant 0.1: curve value 0.5 with reboundSpeed 1
		/// gives 0.6, and curve value 0 still gives 0.1.
		/// </summary>
		public float ReboundSpeed(float t) { return (reboundSpeedCurve.Evaluate(t) * reboundSpeed) + 0.1f; }

		/// <summary>
		/// Scales a normalized zoom by screenInches divided by
		/// DefaultNormalizedZoomReferenceInches: 0.5 with a reference of 5 on a 10-inch screen
		/// returns 1.0.
		/// </summary>
		private float calculateNormalizedZoomValuePerDeviceSize(float normalizedValue)
		{
			float screenSizeInches = Framework.Engine.screenInches;

			// Screen sizes below one inch leave the value unscaled.
			if (screenSizeInches < 1f)
				return normalizedValue;

			return (normalizedValue / DefaultNormalizedZoomReferenceInches) * screenSizeInches;
		}
	}

	/// <summary>
	/// Defaults written here apply only to newly serialized instances; existing assets keep their
	/// stored values.
	/// </summary>
	[System.Serializable]
	public class PlayerSettings
	{
		// COLLISION CONTROL
		public LayerMask NodeLayerMask;
		public float DistanceFromGround;

		// MATERIAL COLORS CONTROL
		public Material BlackMaterial;
		public Material ColoredMaterial;

		// FX VALUES
		public float InitMoveDuration = 0.3f;
		public float AttributeMoveDuration = 0.2f;
		public float MinMoveDuration = 0.2f;
		
		// GRAVITY
		public float GravityAcceleration = 2f;
		public float DeathZoneY = -20f;
	}

	[System.Serializable]
	public class DynamicCubeSettings
	{
		// INPUT SETTINGS
		[Header("Interaction")]
		[Range(-1f, 0f)]
		public float SideMovementThreshold;

		// ANIMATIONS CONTROL
		[Header("Animations")]
		public RuntimeAnimatorController AnimatorController;

		// FX
		[Header("Visual FX")]
		public CubeTrailFX CubeTrailFX;
		[SerializeField] private GameObject m_ExitLineFx;
		[SerializeField] private PortalFx m_PortalFx;

		// MATERIALS CONTROL
		[Header("Materials")]
		public Material SharedMaterial;

		// TEXTURE CONTROL
		[Header("Group Textures")]
		public Texture[] GroupTextures;

		public GameObject exitLineFx { get { return m_ExitLineFx; } }
		public PortalFx portalFx { get { return m_PortalFx; } }

		// TIME TO DO TRANSPOSTION ACTION
		[Header("Transposition Duration")]
		public float TranspositionDurationInitShift = 0.2f;
		public float TranspositionDurationPerDistance = 0.05f;
		public float TranspositionUndoDuration = 0.1f;
	}

	[System.Serializable]
	public class InventorySettings
	{
		public float Saturation;
		public float ValueColor;

		[System.Serializable]
		public class AttributeToColorMapping
		{
			public Attribute attribute;
			public Color color;
		}

		/// <summary>
		/// Inspector-edited table read by GetColor.
		/// </summary>
		[SerializeField] private AttributeToColorMapping[] attributeToColorMapping;

		// COLORS BY ATTRIBUTE
		public Color GetColor(Attribute attribute)
		{
			// Linear search: the first entry with a matching attribute wins when attributes
			// repeat, and white is returned when nothing matches or the array is empty.
			for (int i = 0; i < attributeToColorMapping.Length; i++)
			{
				if (attributeToColorMapping[i].attribute == attribute)
					return attributeToColorMapping[i].color;
			}

			return Color.white;
		}
	}

	/// <summary>
	/// Unlock rule asset tested by LevelGroupSettings.IsUnlocked; GroupId is 1-based, as GetGroup
	/// expects.
	/// </summary>
	[System.Serializable]
	[CreateAssetMenu(menuName = "Jalvifen/Level Group Condition")]
	public class LevelGroupCondition : ScriptableObject
	{
		public int GroupId;
		public int CompletedLevels;
		public bool m_AllLevelsCompleted;

		/// <summary>
		/// Evaluated on each read against live progress. With m_AllLevelsCompleted set,
		/// CompletedLevels is ignored and the group's leading run of completed or skipped levels
		/// must cover the whole group. Otherwise that run must reach CompletedLevels, so a value of
		/// 3 needs the first three levels done, not any three.
		/// </summary>
		public bool IsTrue
		{
			get
			{
				LevelGroupSettings group = Framework.Engine.Settings.Level.GetGroup(GroupId);

				if (m_AllLevelsCompleted)
					return group.CompletedAndSkippedLevelsCount == group.Count;

				return group.CompletedAndSkippedLevelsCount >= CompletedLevels;
			}
		}
	}

	/// <summary>
	/// Ordered levels of one group plus display data, unlock rules and a link to the next group;
	/// completion and lock state are read through Framework.Engine rather than stored here.
	/// </summary>
	[System.Serializable]
    [CreateAssetMenu(menuName = "Jalvifen/Level Group Settings")]
    public class LevelGroupSettings : ScriptableObject, ILevelGroupSettings
    {
       
		[HideInInspector] public List<Level> LevelsList = new List<Level>();
		[SerializeField] private int m_GroupId;
		[SerializeField] private string m_GroupName;
		[SerializeField] private Color m_GroupColor;
		[SerializeField] private LevelGroupSettings m_NextGroup;
		[SerializeField, Header("If size == 0 -> Group is always unlocked.")] private LevelGroupCondition[] m_GroupConditions;
		[SerializeField] private bool m_AlwaysLocked;
		[SerializeField] private bool m_Hidden;
		public Level DefaultLoadLevel;

		/// <summary>
		/// Counts the unbroken run from the start of the list: for levels done, done, open, done
		/// the result is 2, because the scan stops at the first level that is neither completed nor
		/// skipped.
		/// </summary>
		public int CompletedAndSkippedLevelsCount
		{
			get
			{
				for (int i = 0; i < LevelsList.Count; i++)
				{
					if (!Framework.Engine.IsLevelCompletedOrSkipped(LevelsList[i]))
						return i;
				}

				return LevelsList.Count;
			}
		}

		/// <summary>
		/// Same leading-run count as above, except that skipped levels break the run.
		/// </summary>
		public int CompletedLevelsCount
		{
			get
			{
				for (int i = 0; i < LevelsList.Count; i++)
				{
					if (!Framework.Engine.IsLevelCompleted(LevelsList[i]))
						return i;
				}

				return LevelsList.Count;
			}
		}

		/// <summary>
		/// Per-level completion flags in list order; unlike the counts, every level is checked, and
		/// a new array is built on each read.
		/// </summary>
		public bool[] CompletedLevels
		{
			get
			{
				bool[] arr = new bool[LevelsList.Count];
				for (int i = 0; i < LevelsList.Count; i++)
				{
					arr[i] = Framework.Engine.IsLevelCompleted(LevelsList[i]);
				}
        
				return arr;
			}
		}

		public int GroupId { get { return m_GroupId; } }
		public string GroupName { get { return m_GroupName; } }
		public bool Hidden { get { return m_Hidden; } }

		#region Setting Things

		public Color GroupColor 
		{
			get { return m_GroupColor; }
		}

		/// <summary>
		/// Shared by GroupColorLight as a saturation factor and by GroupColorTransparent as the
		/// alpha.
		/// </summary>
		private const float ALPHA_VALUE = .45f;
		public Color GroupColorLight 
		{
			get 
			{
				// Keeps hue and value and scales saturation, so a fully saturated colour ends at
				// saturation 0.45, a paler tint.
				float h, s, v;
				Color.RGBToHSV(m_GroupColor, out h, out s, out v);
				s *= ALPHA_VALUE;
				return Color.HSVToRGB(h, s, v); 
			} 
		}
		
		public Color GroupColorTransparent 
		{
			get { return new Color(m_GroupColor.r, m_GroupColor.g, m_GroupColor.b, ALPHA_VALUE); } 
		}

		/// <summary>
		/// Requires at least one level; an empty list throws.
		/// </summary>
		public Level FirstLevel
		{
			get { return LevelsList[0]; }
		}

		#endregion

		#region Group Content Getters

		public int Count
		{
			get { return (LevelsList != null) ? LevelsList.Count: 0; }
		}

		#endregion
		#region AllGroup Managment

		/// <summary>
		/// Returns the level after the given one within this group, matched by ShortName. A null
		/// level, a level not in the group, or the last level all fall back to DefaultLoadLevel;
		/// nothing is taken from the next group.
		/// </summary>
		public Level GetNextAvailableLevel(Level level)
		{
			if (level == null)
				return DefaultLoadLevel;

			int index = GetLevelIndex(level);

			if (index == -1)
				return DefaultLoadLevel;

			index++;

			if (index < LevelsList.Count)
				return LevelsList[index];

			return DefaultLoadLevel;
		}

		/// <summary>
		/// Finds the level that finishing the given one would newly open: the following level in
		/// this group if it is still locked, or after the last level the next group's first level
		/// if that is locked, in which case nextGroup is set. Null means nothing to unlock, and
		/// nextGroup stays null for in-group results.
		/// </summary>
		public Level GetNextAvailableLevelToUnlock(Level level, out LevelGroupSettings nextGroup)
		{
			nextGroup = null;

			if (level == null)
				return null;

			int index = GetLevelIndex(level);

			if (index == -1)
				return null;

			index ++;

			// Inside the group, an already unlocked next level returns null without looking at the
			// next group.
			if (index < LevelsList.Count)
			{
				if (Framework.Engine.IsLevelLocked(LevelsList[index]))
					return LevelsList[index];

				return null;
			}

			if (m_NextGroup == null)
				return null;

			if (Framework.Engine.IsLevelLocked(m_NextGroup.FirstLevel))
			{
				nextGroup = m_NextGroup;
				return m_NextGroup.FirstLevel;
			}

			return null;
		}

		/// <summary>
		/// Checks run in a fixed order: m_AlwaysLocked overrides everything, god mode included; an
		/// empty condition array unlocks before god mode is consulted; otherwise every condition
		/// must hold, and the loop stops at the first false one.
		/// </summary>
		public bool IsUnlocked
		{
			get
			{
				if (m_AlwaysLocked)
					return false;

				if (m_GroupConditions.Length == 0)
					return true;

				if (Framework.Engine.godModeEnabled)
					return true;

				for (int i = 0; i < m_GroupConditions.Length; i++)
				{
					if (!m_GroupConditions[i].IsTrue)
						return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Matches by ShortName, so a different Level object with the same ShortName counts as
		/// present.
		/// </summary>
		public bool HasLevel(Level level)
		{
			if (level == null || LevelsList == null)
				return false;

			for (int i = 0; i < LevelsList.Count; i++)
			{
				if (LevelsList[i].ShortName == level.ShortName)
					return true;
			}

			return false;
		}

		public int GetLevelIndex(Level level)
		{
			if (level == null)
				return -1;

			for (int i = 0; i < LevelsList.Count; i++)
			{
				if (LevelsList[i].ShortName == level.ShortName)
					return i;
			}

			return -1;
		}

		/// <summary>
		/// String form of the lookup above; returns the zero-based index, or -1 when no level has
		/// that ShortName.
		/// </summary>
		public int GetLevelIndex(string shortName)
		{
			if (shortName == null)
				return -1;

			for (int i = 0; i < LevelsList.Count; i++)
			{
				if (LevelsList[i].ShortName == shortName)
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Takes a 1-based index: 1 returns the first level, while 0, negatives and values above
		/// Count return null.
		/// </summary>
		public Level GetLevel(int levelIndex)
		{
			if (LevelsList == null)
				return null;

			if (levelIndex < 1)
				return null;

			if (levelIndex > LevelsList.Count)
				return null;

			return LevelsList[levelIndex - 1];
		}

		#endregion
		#region Custom Editator

		/// <summary>
		/// Loaded from Resources on every read and keyed by group name: a group named Forest loads
		/// Groups/Forest, and the locked variant Groups/ForestL. A missing sprite yields null.
		/// </summary>
		public Sprite groupSprite
		{
			get { return Resources.Load<Sprite>(string.Format("Groups/{0}", m_GroupName)); }
		}

		public Sprite groupLockedSprite
		{
			get { return Resources.Load<Sprite>(string.Format("Groups/{0}L", m_GroupName)); }
		}

		/// <summary>
		/// Reduces an asset path to its scene name by taking the last segment and removing .unity,
		/// then compares it with each level's AssetPath: Assets/Scenes/L01.unity matches a level
		/// whose AssetPath is L01.
		/// </summary>
		public bool HasLevel(string assetPath)
		{
			if (LevelsList == null)
				return false;

			if (string.IsNullOrEmpty(assetPath))
				return false;

			string[] s = assetPath.Split('/');
			string sceneName = s[s.Length - 1].Replace(".unity", "");

			return LevelsList.FirstOrDefault(x => x.AssetPath == sceneName) != null;
		}

		#endregion
    }

	/// <summary>
	/// Level groups held inline in AppSettings; array order decides FirstGroup, FirstLevel and the
	/// order of AllLevels.
	/// </summary>
	[System.Serializable]
	public class LevelGroupsSettings
	{
		public Level DefaultLoadLevel;
		public Level TutorialLevel;
		public LevelGroupSettings[] LevelGroupSettings;

		/// <summary>
		/// Needs a non-empty array whose first group has at least one level; otherwise it throws.
		/// </summary>
		public Level FirstLevel { get { return LevelGroupSettings[0].LevelsList[0]; } }
		public LevelGroupSettings FirstGroup { get { return LevelGroupSettings[0]; }}
		public int GroupCount { get { return LevelGroupSettings.Length; } }

		/// <summary>
		/// Joins every group's levels in group order into a new list on each read.
		/// </summary>
		public List<Level> AllLevels
		{
			get
			{
				List<Level> allLevels = new List<Level>();
				foreach (LevelGroupSettings group in LevelGroupSettings)
				{
					allLevels.AddRange(group.LevelsList);
				}

				return allLevels;
			}
		}

		/// <summary>
		/// groupId is 1-based: id 1 returns element 0, and any id below 1 or past the array length
		/// returns null.
		/// </summary>
		public LevelGroupSettings GetGroup(int groupId)
		{
			int id = groupId - 1;
			if (id < 0 || LevelGroupSettings.Length <= id)
				return null;

			return LevelGroupSettings[id];
		}
	}

	/// <summary>
	/// Flat level list with fixed-size groups derived from LevelsPerGroup, kept apart from the
	/// group assets above.
	/// </summary>
	[System.Serializable]
	[CreateAssetMenu(menuName = "Jalvifen/Level Settings")]
	public class LevelSettings : ScriptableObject 
	{
		public Level DefaultLoadLevel;
		public Level TutorialLevel;
		public int LevelsPerGroup;
		[HideInInspector] public List<Level> LevelsList = new List<Level>();

		#region Group Content Getters

		/// <summary>
		/// Rounds up so that a partial last group counts: 25 levels at 10 per group give 3.
		/// </summary>
		public int LevelGroupCount
		{
			get { return Mathf.CeilToInt((float)Count / LevelsPerGroup); }
		}
        
		public int Count
		{
			get { return (LevelsList != null) ? LevelsList.Count : 0; }
		}

		public Level FirstLevel
		{
			get { return LevelsList[0]; }
		}

		/// <summary>
		/// Uses the list's own equality through IndexOf, not the ShortName matching of
		/// LevelGroupSettings.
		/// </summary>
		public int GetLevelIndex(Level level)
		{
			if (level == null)
				return -1;

			return LevelsList.IndexOf(level);
		}

		public Level GetLevel(int levelIndex)
		{
			if (LevelsList == null)
				return null;

			if (levelIndex < 1)
				return null;

			if (levelIndex > LevelsList.Count)
				return null;

			return LevelsList[levelIndex - 1];
		}

		/// <summary>
		/// Walks forward from the current level and skips null slots: in A, null, C the level after
		/// A is C. Reaching the end, or a current level that is not in the list, returns
		/// DefaultLoadLevel.
		/// </summary>
		public Level GetNextAvailableLevel(Level currentLevel)
		{
			if (LevelsList == null)
				return DefaultLoadLevel;

			int index = LevelsList.IndexOf(currentLevel);

			if (index < 0)
				return DefaultLoadLevel;

			do
			{
				index++;

				if (index == LevelsList.Count)
					return DefaultLoadLevel;

			} while (LevelsList[index] == null);

			return LevelsList[index];
		}

		/// <summary>
		/// Same path-to-scene-name matching as LevelGroupSettings.HasLevel(string).
		/// </summary>
		public bool HasLevel(string assetPath)
		{
			if (LevelsList == null)
				return false;

			if (string.IsNullOrEmpty(assetPath))
				return false;

			string[] s = assetPath.Split('/');
			string sceneName = s[s.Length - 1].Replace(".unity", "");

			return LevelsList.FirstOrDefault(x => x.AssetPath == sceneName) != null;
		}

		#endregion
	}

	[System.Serializable]
	public class RotationSettings
	{
		[SerializeField] private float m_RotationDuration = 0.5f;
		public float RotationDuration { get { return m_RotationDuration; } }

		public enum GhostColliderType { Box, Sphere }
		[SerializeField] private GhostColliderType m_GhostColliderType = GhostColliderType.Sphere;

		[SerializeField, Header("Used when Ghost Collider Type is Box")]
		private float m_GhostColliderBoxSize = 0.9f;
		/// <summary>
		/// Returns the sphere range field declared below, not the box size declared above it.
		/// </summary>
		public float GhostColliderRange { get { return m_GhostColliderRange; } }

		[SerializeField, Header("Used when Ghost Collider Type is Sphere")]
		private float m_GhostColliderRange = 0.4f;
		public float GhostColliderBoxSize { get { return m_GhostColliderBoxSize; } }
		public GhostColliderType GhostCollider { get { return m_GhostColliderType; } }
	}

	[System.Serializable]
	public class ScoreSettings
	{
		public const int MIN_LEVEL_DIFFICULTY_VALUE = 1;
		public const int MAX_LEVEL_DIFFICULTY_VALUE = 10;

		[SerializeField] private int m_jumpsMultiplier;
		public int JumpsMultiplier { get { return m_jumpsMultiplier; } }

		[SerializeField] private int m_triggersMultiplier;
		public int TriggersMultiplier { get { return m_triggersMultiplier; } }

		[SerializeField] private float m_minDifficultyFactor;
		[SerializeField] private float m_maxDifficultyFactor;
		/// <summary>
		/// Maps difficulty into the factor range, with InverseLerp clamping difficulty to 1 through
		/// 10: with factors 1 and 2, difficulty 5.5 gives 1.5, and 0 or 15 give 1 or 2.
		/// </summary>
		public float GetDifficultyFactor(int difficulty)
		{
			return Mathf.Lerp(m_minDifficultyFactor, m_maxDifficultyFactor, Mathf.InverseLerp(MIN_LEVEL_DIFFICULTY_VALUE, MAX_LEVEL_DIFFICULTY_VALUE, difficulty));
		}
		/// <summary>
		/// Jump multiplier scaled by the difficulty factor and rounded: a multiplier of 100 at
		/// factor 1.5 gives 150.
		/// </summary>
		public int GetMaxScore(int difficulty)
		{
			return Mathf.RoundToInt(JumpsMultiplier * GetDifficultyFactor(difficulty));
		}

		public float[] QuantizationSteps;
	}

	[System.Serializable]
	public class SocialSettings
	{
		[Header("Links")]
		[SerializeField] private string m_ProductWebsite;
		[SerializeField] private string m_CompanyWebsite;
		[SerializeField] private string m_Twitter;
		[SerializeField] private string m_Facebook;
		[SerializeField] private string m_TheMinimsIOSAppStore;
		[SerializeField] private string m_TheMinimsSteam;
		[SerializeField] private string m_JalvifenSteam;

		[Header("Screenshot Share: use [level] for level tag.")]
		[SerializeField, TextArea] private string m_ScreenshotShareText;

		[Header("Review")]
		[SerializeField] private Level m_iOSRequestReviewOnCompleteLevel;
		[SerializeField] private string m_WriteReviewUrl;

		/// <summary>
		/// Each LinkType maps to one serialized string; the write-review type returns the URL from
		/// the Review section, and any unmapped type returns an empty string.
		/// </summary>
		public string GetLink(LinkType type)
		{
			switch (type)
			{
				case LinkType.ProductWebsite:
					return m_ProductWebsite;
				case LinkType.CompanyWebsite:
					return m_CompanyWebsite;
				case LinkType.Twitter:
					return m_Twitter;
				case LinkType.Facebook:
					return m_Facebook;
				case LinkType.TheMinims_iOSAppStore:
					return m_TheMinimsIOSAppStore;
				case LinkType.JalvifenWriteReview:
					return m_WriteReviewUrl;
				case LinkType.TheMinims_Steam:
					return m_TheMinimsSteam;
				case LinkType.jalvifen_Steam:
					return m_JalvifenSteam;
			}

			return string.Empty;
		}

		/// <summary>
		/// Replaces every [level] token in the share text with the level's title from
		/// Framework.Extensions.LevelTitle; text without the token is returned unchanged.
		/// </summary>
		public string GetScreenshotShareText(Level level)
		{
			return m_ScreenshotShareText.Replace("[level]", Framework.Extensions.LevelTitle(level, true));
		}

		public Level iOSRequestReviewOnCompleteLevel { get { return m_iOSRequestReviewOnCompleteLevel; } }
	}
}
