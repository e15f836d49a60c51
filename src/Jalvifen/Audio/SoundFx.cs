/*
 * ScriptableObject type with no members of its own.
 */
using UnityEngine;

namespace Jalvifen.Audio
{
    public class SoundFx : ScriptableObject
    {
        
    }
}
