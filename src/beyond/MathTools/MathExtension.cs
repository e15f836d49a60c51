/*
 * Adds float extensions for percentage growth, where 200 with 15 gives 230, and for equality
 * within an epsilon.
 */
using UnityEngine;

namespace beyond.MathTools
{
    public static class MathExtension
    {
        /// <summary>
        /// Augmantation du nombre de pourcentage
        /// </summary>
        public static float PercentAddition(this float value, float percent)
        {
            return value + value * percent / 100;
        }

        public static bool IsEqual(this float value, float compareValue, float epsilon = float.Epsilon)
        {
            // The comparison is strict, so a difference exactly equal to epsilon counts as
            // unequal.
            return Mathf.Abs(value - compareValue) < epsilon;
        }
    }
}
