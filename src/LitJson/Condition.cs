/*
 * Internal states telling whether the position is inside an array or object, at a property, or at
 * a value.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
