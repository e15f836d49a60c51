/// <summary>
/// Axis of a hit face; UNDEFINED is -1, so X, Y and Z take 0, 1 and 2.
/// </summary>
public enum HIT_SIDE
{
    UNDEFINED = -1,
    SIDE_X,
    SIDE_Y,
    SIDE_Z
}

public enum ROTATION_DIRECTION { CW, CCW };
public enum TRANSPOSE_DIRECTION { HORIZONTAL_X, HORIZONTAL_Z, VERTICAL };
