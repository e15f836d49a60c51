/*
 * Snaps values to steps of 1/division, and angles to the same fraction of a full turn.
 */
using UnityEngine;

namespace SelveLor
{
    public static class MathTools
    {
        /// <summary>
        /// Tries floor + i/division for i from 0 to division and keeps the nearest; on a tie the
        /// lower candidate wins because the comparison is strict. For example, 2.6 with division 4
        /// tries 2, 2.25, 2.5, 2.75 and 3, and returns 2.5 (distance 0.1).
        /// </summary>
        public static float Quantization( float rawValue, int division )
        {
            if( division < 1 )
            {
                Debug.LogError( "Division cannot be < 1" );
                return rawValue;
            }

            float divisionValue = 1f / division;
            float floor = Mathf.Floor( rawValue );
            int outValue = 0;
            float min = Mathf.Abs( rawValue - floor );

            for( int i = 1; i <= division; i++ )
            {
                float candidate = Mathf.Abs( rawValue - ( floor + divisionValue * i ) );

                if( min > candidate )
                {
                    outValue = i;
                    min = candidate;
                }
            }

            return floor + divisionValue * outValue;
        }

        public static float AngleQuantization( float rawValue, int division )
        {
            if( division < 1 )
            {
                Debug.LogError( "Division cannot be < 1" );
                return rawValue;
            }

            // Brings the angle into 0 to 360; for example, -90 becomes 270.
            while( rawValue < 0f )
                rawValue += 360f;

            while( rawValue > 360 )
                rawValue -= 360f;

            // Quantizes the angle as a fraction of 360. For example, 100 degrees with division 4
            // gives t ≈ 0.278, which snaps to 0.25 and returns 90.
            var t = Mathf.InverseLerp( 0f, 360f, rawValue );
            t = Quantization( t, division );
            return Mathf.Lerp( 0f, 360f, t );
        }
    }
}
