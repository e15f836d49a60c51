using UnityEngine;

public static class WELVEREX_Tools
{
    /// <summary>
    /// Array of key values
    /// </summary>
    static readonly int[] angleValues = new int[] { -270, -180, -90, 0, 90, 180, 270 };

    /// <summary>
    /// Return closest value from array of key values ( <see cref="angleValues"/> )
    /// </summary>
    /// <param name="angle">The angle to quantize</param>
    /// <returns>The value from array with lowest distance (error) to input angle</returns>
    public static int AngleQuantization(float angle)
    {
        // workaround for comparing
        if (angle > 330) angle = 0;
        if (angle < -300) angle = 0;

        for (int i = 0; i < angleValues.Length; i++)
        {
            if (TryQuantization(angle, angleValues[i], 30))
            {
                return angleValues[i];
            }
        }

        // for when no angle in array is close to argument
        return 0;
    }

    /// <summary>
    /// Have try to step between these two angles
    /// </summary>
    /// <param name="input">The input angle</param>
    /// <param name="tryValue">The target angle</param>
    /// <param name="step">The closest difference margin</param>
    /// <returns>Will return <b>true</b> if input is in <see cref="tryValue"/> range (+/- <see cref="step"/>)</returns>
    static bool TryQuantization(float input, int tryValue, uint step)
    {
        if (input >= tryValue - step && input <= tryValue + step)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves the angle in range from 0 to 360
    /// </summary>
    /// <param name="angle">The angle</param>
    /// <returns>The zero-to-360 angle</returns>
    public static float AnglePositiveValue(float angle)
    {
        while (angle > 360)
        {
            angle -= 360;
        }
        while (angle < 0)
        {
            angle += 360;
        }
        return angle;
    }
}
