/*
 * Read-only settings for a level group: its name, plus one sprite for the group's normal display
 * and another for its locked display.
 */
using UnityEngine;

namespace Jalvifen.Settings
{
    public interface ILevelGroupSettings
    {
        string GroupName
        {
            get;
        }

        Sprite groupSprite
        {
            get;
        }

        Sprite groupLockedSprite
        {
            get;
        }
    }
}
