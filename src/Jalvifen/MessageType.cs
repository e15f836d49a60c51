/*
 * Integer ids for MessageKit messages, grouped loosely by hundreds or thousands per feature (level
 * flow, camera, nodes, path, player, hints, undo, input, UI, help, sound, achievements, rendering
 * toggles). Posters and observers must use the same id and the same MessageKit payload type. For
 * example, BoxBlur listens on ActivateCameraBlur with a bool, and TutorialComponent posts
 * LocatePlayer with a Transform.
 */
namespace Jalvifen
{
    /// <summary>
    /// Types used to send and receive Prime31.MessageKit.MessageKit messages
    /// </summary>
    public class MessageType
    {
        /// <summary>
        /// The only negative id, kept apart from the runtime ranges.
        /// </summary>
        public const int SetLevelBackgroundEditor = -100;
        /// <summary>
        /// C# has no octal literals, so leading zeros are ignored: 000 is 0, 010 is 10 and 020 is
        /// 20.
        /// </summary>
        public const int SetLanguage = 000;
        public const int GoToLevel = 010;
        public const int GoToNextLevel = 011;
        public const int ReplayLevel = 012;
        public const int GoToFirstLevel = 013;
        public const int GoToMainMenu = 014;
        /// <summary>
        /// LevelLoadStarted, LevelLoadCompletedBeforeFadeIn and LevelLoadEnd use consecutive values
        /// 20 to 22, named in the order of a level load.
        /// </summary>
        public const int LevelLoadStarted = 020;
        public const int LevelLoadCompletedBeforeFadeIn = 021;
        public const int LevelLoadEnd = 022;
        public const int LevelGoupUnlocked = 023;
        public const int SetCameraPanning = 100;
        public const int SetCameraAnglePercentage = 101;
        public const int OnCameraZoomValueChanged = 102;
        public const int ActivateEnlargeSystem = 150;
        public const int DeactivateEnlargeSystem = 151;
        public const int TapOnEnlargeImage = 152;
        public const int GoToNode = 200;
        public const int TriggerNodeWithAttribute = 201;
        public const int ApplyAttributeToNode = 202;
        public const int GetAttributeFromNode = 203;
        /// <summary>
        /// 304 lies next to the validation ids 300 to 303 but does not collide with any of them.
        /// </summary>
        public const int OnDeathZone = 304;
        //Validations
        public const int GoToNodeValidation = 300;
        /// <summary>
        /// Each validation id is 300 plus the index of its action in the list above it.
        /// </summary>
        public const int ApplyAttributeToNodeValidation = 301;
        public const int GetAttributeFromNodeValidation = 302;
        public const int TriggerNodeWithAttributeValidation = 303;
        //Path
        public const int TryToFollowPath = 990;
        public const int OnStartFollowingPath = 991;
        public const int OnCompleteFollowingPath = 992;
        /// <summary>
        /// StopFollowPath closes the 990 to 999 path range, leaving 993 to 998 free.
        /// </summary>
        public const int StopFollowPath = 999;
        //Player
        public const int FollowPath = 1000;
        /// <summary>
        /// TutorialComponent.Init posts this with a Transform payload: the tutorial's start node.
        /// </summary>
        public const int LocatePlayer = 1001;
        public const int Teleport = 1002;
        public const int PlayerIsMoving = 1003;
        public const int PlayerArrivedOnCube = 1004;
        public const int PlayerCountJump = 1006;
        public const int AddMechanismToInventory = 1100;
        public const int ApplyMechanismFromInventory = 1101;
        public const int ClearInventroy = 1102;
        public const int TranspotationMechanismCollision = 1103;
        public const int RotationMechanismCollision = 1104;


        /// <summary>
        /// Sits alone between the player ids (1000s) and the hint ids (2000s).
        /// </summary>
        public const int CompleteLevel = 1501;

        //Hint
        public const int HintBegin = 2000;
        public const int Hint = 2001;
        public const int HintEnd = 2002;
        public const int HintActionBegin = 2003;
        public const int HintActionCompleted = 2004;

        //Undo
        public const int RecordReversibleAction = 3000;
        public const int UndoReversibleAction = 3001;
        public const int ClearReversibleAction = 3002;
        /// <summary>
        /// 3003 is not assigned. The undo record ids continue from 3005.
        /// </summary>
        public const int UndoEvent = 3004;

        public const int RecordUndoPathEvent = 3005;
        public const int RecordUndoCubeMovementEvent = 3006;
        public const int RecordUndoGetColorEvent = 3007;
        public const int RecordUndoSetColorEvent = 3008;

        //Input
        public const int StartInteraction = 3100;
        /// <summary>
        /// Because leading zeros are ignored, this value is 31001, not 3101, so it falls outside
        /// the 3100 input range.
        /// </summary>
        public const int EndInteraction = 031001;

        //Ui

        public const int ShowInstructionsPanel = 4000;
        public const int TapToGoAndFollowPath = 4001;
        public const int TapToGoAndPathNotFound = 4002;
        /// <summary>
        /// Observed by BoxBlur with a bool payload: true turns the blur on and false turns it off.
        /// </summary>
        public const int ActivateCameraBlur = 4003;
        public const int ShowGroupLevelPanel = 4004;
        public const int ShowGroupLevelPanelInstantly = 4005;
        public const int ShowGroupLevelPanelFirst = 4006;
        public const int OpenResetProgressPanel = 4007;
        public const int ShowLockedGroupLevel = 4008;
        public const int CloseGroupLevelPanel = 4009;
        public const int CloseGroupLevelPanelFirstTime = 4010;
        public const int TryToUseAnInactiveNode = 4011;
        public const int OpenLanguagePanel = 4012;
        public const int OnCameraPanningValueChange = 4013;
        public const int OnSkipPanelAnimationFinalState = 4015;
        public const int TeleportationExitObstacle = 4016;
        public const int OnJumpCountChanged = 4017;
        public const int FlashUi = 4018;

        //Help
        public const int ShowHelpPanel = 4100;
        public const int TutorialBegin = 4101;
        public const int TutorialEnd = 4102;
        /// <summary>
        /// Posted by the TutorialAnimatorState behaviour with a TutorialMessageAnimatorState
        /// payload, Hide or Show.
        /// </summary>
        public const int TutorialAnimatorState = 4103;

        //Sounds
        public const int PlaySoundFx = 5000;
        public const int MuteMusic = 5001;
        public const int MuteSoundFX = 5002;

        //Haptics
        public const int VibrationHeavy = 5100;

        //Achievements
        public const int HighScoreAchievement = 6000;
        public const int ClimbAchievement = 6001;
        public const int ExploreAchievement = 6002;

        //Antialiasing Methods
        public const int ToggleAntialiasing = 10001;
        /// <summary>
        /// Rendering toggles use the 10001 to 10003 range, well away from the gameplay ids.
        /// </summary>
        public const int ToggleEdgeDetection = 10002;
        public const int ToggleScreenOverlay = 10003;
    }
}
