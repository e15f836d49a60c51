/*
 * Three camera orientations: up, left and right.
 */
namespace Jalvifen.CameraManagment
{
    public enum CameraOrientation
    {
        Up,
        Left,
        Right
    }
}
