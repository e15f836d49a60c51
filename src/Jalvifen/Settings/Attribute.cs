/*
 * Six directions: plus and minus along horizontal Z and X, and up or down vertically.
 */
namespace Jalvifen.Settings
{
    public enum Attribute
    {
        HORIZONTAL_Z,
        HORIZONTAL_Z_MINUS,
        HORIZONTAL_X,
        HORIZONTAL_X_MINUS,
        VERTICAL_UP,
        VERTICAL_DOWN
    }
}
