/*
 * Names the sound effects played for game events, in blocks with explicit starts at 10, 20, 30 and
 * 50. These starts keep each later block's numbers fixed when an earlier block gains entries: the
 * first block uses 0 to 7 and the cube block uses 20 to 24.
 */
using System;

namespace Jalvifen.Audio
{
    [Serializable]
    public enum SoundFxEvent
    {
        None,

        Jump,
        JumpWithColor,
        Afirmative,
        Negative,
        Fall,
        EnterPortal,
        TapPortal,

        GetSetColorSplash = 10,
        GetColorInstrument,
        SetColorInstrument,

        CubeMovementBegin = 20,
        CubeMovementEnd,
        CubeReverseMovementBegin,
        CubeMovementBlock,
        CubeInvisibleSides,

        /// <summary>
        /// This block runs from 30 to 43, leaving 44 to 49 free before the undo sounds at 50.
        /// </summary>
        MenuOpen = 30,
        MenuClose,
        ButtonUi,
        LockUi,
        PanelOpen,
        PanelClose,
        ButtonAccept,
        ButtonReject,
        ButtonClose,
        SelectKey,
        UnlockNextLevel,
        UnlockGroup,
        CaptureScreenshot,
        BetterSolution,

        UndoJump = 50,
        UndoJumpWithColor,
        UndoCubeMovement,
        UndoGetColor,
        UndoSetColor
    }
}
