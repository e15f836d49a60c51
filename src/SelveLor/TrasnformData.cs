/*
 * Serializable position and euler rotation stored as six doubles. Setters take a Vector3 and
 * getters cast back to a float Vector3.
 */
using System;
using UnityEngine;

namespace SelveLor
{
    [Serializable]
    public class TrasnformData
    {
        public double positionX;
        public double positionY;
        public double positionZ;

        public double rotationX;
        public double rotationY;
        public double rotationZ;

        public TrasnformData()
        {
            positionX = 0;
            positionY = 0;
            positionZ = 0;

            rotationX = 0;
            rotationY = 0;
            rotationZ = 0;
        }

        /// <summary>
        /// With only a position given, the rotation fields keep their default of 0.
        /// </summary>
        public TrasnformData(Vector3 position)
        {
            SetPosition( position );
        }
        public TrasnformData( Vector3 position, Vector3 eulerRotation )
        {
            SetPosition( position );
            SetEulerRotation( eulerRotation );
        }

        public void SetPosition(Vector3 v)
        {
            positionX = v.x;
            positionY = v.y;
            positionZ = v.z;
        }
        public void SetEulerRotation( Vector3 v )
        {
            rotationX = v.x;
            rotationY = v.y;
            rotationZ = v.z;
        }

        public Vector3 GetPosition()
        {
            // Values pass back through float, so doubles set with more precision than a float
            // holds are rounded here.
            return new Vector3( (float)positionX, (float)positionY, (float)positionZ );
        }
        public Vector3 GetEulerRotation()
        {
            return new Vector3( (float)rotationX, (float)rotationY, (float)rotationZ );
        }

    }
}
