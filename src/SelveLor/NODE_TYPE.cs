/*
 * Serializable level-editor enums for node kinds, mechanism axes and button mechanism types. The
 * last two start with NULL, so their default value 0 means none.
 */
using System;

namespace SelveLor
{
    [Serializable]
    public enum NODE_TYPE
    { 
        MOVABLE, 
        STATIC, 
        EXIT, 
        TELEPORTATION 
    }
    [Serializable]
    public enum MECHANISM_TYPE
    {
        NULL,
        VERTICAL,
        HORIZONTAL_X,
        HORIZONTAL_Z
    }



    [Serializable]
    public enum BUTTON_MECHANISM_TYPE
    {
        NULL,
        ROTATION,
    }
}
