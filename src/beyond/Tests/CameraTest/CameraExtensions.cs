/*
 * Extension methods giving the full height and width and the half sizes of an orthographic
 * camera's view in world units, from orthographicSize and aspect.
 */
using UnityEngine;

namespace   beyond.Tests.CameraTest
{
 public static class CameraExtensions
 {
     public static float OrthoCameraHeight(this Camera camera)
     {
         return (camera.orthographicSize * 2.0f);
     }
 
     public static float OrthoCameraWidth(this Camera camera)
     {
         // Example: size 5 and aspect 0.5 give a width of 5.
         return (camera.orthographicSize *2.0f) * camera.aspect;
     }

     public static float OrthoVerticalSize(this Camera camera)
     {
         return camera.orthographicSize;
     }
     
     public static float OrthoHorizontalSize(this Camera camera)
     {
         return camera.orthographicSize * camera.aspect;
     }
 }
}
