/*
 * Projects a point onto a plane given by a normal and any point on it. The signed distance along
 * the normal is measured and negated, then applied as a vector of that length along the normalized
 * normal. Example: normal (0,1,0), plane point (0,2,0) and point (3,5,1) give a distance of 3 and
 * the projection (3,2,1).
 */
using beyond;
using System;
using UnityEngine;

namespace beyond.MathTools
{
    public static class Math3D
    {
        // Project a point onto a plane. Specify the Plane by the Plane's Normal and any Vector3 from the Plane.
        public static Vector3 ProjectPointOnPlane(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
        {
            // First calculate the distance from the point to the plane:
            float distance = SignedDistancePlanePoint(planeNormal, planePoint, point);


            // Reverse the sign of the distance
            distance *= -1;

            // Get a translation vector
            Vector3 translationVector = SetVectorLength(planeNormal, distance);

            // Translate the point to form a projection
            return point + translationVector;
        }


        /// <summary>
        /// The result is positive on the side the normal points to, negative behind and zero on the
        /// plane. It is multiplied by the normal's length.
        /// </summary>
        public static float SignedDistancePlanePoint(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
        {
            return Vector3.Dot(planeNormal, (point - planePoint));
        }

        // create a vector of direction "vector" with length "size"
        public static Vector3 SetVectorLength(Vector3 vector, float size)
        {

            //normalize the vector
            Vector3 vectorNormalized = Vector3.Normalize(vector);


            //scale the vector
            return vectorNormalized *= size;
        }
    }
}
