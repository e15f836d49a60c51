/*
 * Serializable floor-button settings: mechanism kind, rotation direction, button type and target
 * node id.
 */
using System;

using UnityEngine;
using Jalvifen.Mechanics.Buttons;

namespace SelveLor
{
    [Serializable]
    public class ButtonData
    {
        public BUTTON_MECHANISM_TYPE mechanismType;
        public ROTATION_DIRECTION rotationDirection;
        public ButonType buttonType;
        /// <summary>
        /// NodeObject.Data writes -1 when no target node is set.
        /// </summary>
        public int nodeId;
    }
}
