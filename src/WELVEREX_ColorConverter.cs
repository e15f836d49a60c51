using UnityEngine;

/// <summary>
/// HSV <-> RGB converter utility
/// </summary>
public static class WELVEREX_ColorConverter
{
    /// <summary>
    /// Converts from HSV alues to <see cref="UnityEngine.Color"/> object
    /// </summary>
    /// <param name="h">The H(ue) value</param>
    /// <param name="s">The S(saturation) value</param>
    /// <param name="v">The V(alue) value</param>
    /// <param name="a">The A(lpha) value</param>
    /// <returns>A color in RGBA</returns>
    public static Color ColorFromHSV(int h, int s, int v, int a = 255)
    {
        return ColorFromHSVFloat(h, s / 255f, v / 255f, a / 255f);
    }

    /// <summary>
    /// Converts from HSV alues to <see cref="UnityEngine.Color"/> object
    /// </summary>
    /// <param name="h">The H(ue) value</param>
    /// <param name="s">The S(saturation) value</param>
    /// <param name="v">The V(alue) value</param>
    /// <param name="a">The A(lpha) value</param>
    /// <returns>A color in RGBA</returns>
    public static Color ColorFromHSVFloat(float h, float s, float v, float a = 1)
    {
        // if s is 0, then it's a gray
        if (s == 0)
        {
            return new Color(v, v, v, a);
        }

        float sectorPos = (h % 360f) / 60.0f;
        int sectorNumber = (int)(sectorPos);
        // get the fractional part of the sector
        float fractionalSector = sectorPos - sectorNumber;

        // calculate values for the three axes of the color. 
        float p = v * (1.0f - s);
        float q = v * (1.0f - (s * fractionalSector));
        float t = v * (1.0f - (s * (1 - fractionalSector)));


        Color color = new Color(0, 0, 0, a);


        // assign to i:th axis.
        switch (sectorNumber)
        {
            case 0:
                color.r = v;
                color.g = t;
                color.b = p;
                break;
            case 1:
                // green is the middle axis
                color.r = q;
                color.g = v;
                color.b = p;
                break;
            case 2:
                color.r = p;
                color.g = v;
                color.b = t;
                break;
            case 3:
                color.r = p;
                color.g = q;
                color.b = v;
                break;
            case 4:
                color.r = t;
                color.g = p;
                color.b = v;
                break;
            default:            // last sector.
                color.r = v;
                color.g = p;
                color.b = q;
                break;
        }
        return color;
    }

    /// <summary>
    /// Converts from <see cref="UnityEngine.Color"/> to HSV values
    /// </summary>
    /// <param name="color">The input color</param>
    /// <param name="h">The H(ue) value</param>
    /// <param name="s">The S(saturation) value</param>
    /// <param name="v">The V(alue) value</param>
    public static void ColorToHSV(Color color, out float h, out float s, out float v)
    {
        float min = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
        float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
        float delta = max - min;

        // Value
        v = max;

        // Saturation
        if (!Mathf.Approximately(max, 0))
        {
            s = delta / max;
        }
        else
        {
            // All colors are zero, no saturation and hue is undefined
            s = 0;
            h = -1;
            return;
        }

        // Hue
        // No difference among colors
        if (Mathf.Approximately(min, max))
        {
            v = max;
            s = 0;
            h = -1;
            return;
        }

        if (color.r == max)
        {
            h = (color.g - color.b) / delta; // between yellow & magenta
        }
        else if (color.g == max)
        {
            h = 2 + (color.b - color.r) / delta; // between cyan & yellow
        }
        else
        {
            h = 4 + (color.r - color.g) / delta; // between magenta & cyan
        }
        h = h * 60f;
        if (h < 0)
        {
            h = h + 360f;
        }
    }
}
