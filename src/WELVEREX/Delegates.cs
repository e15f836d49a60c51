/*
 * Generic callback signatures: one taking a single item of any type, one taking nothing.
 */
namespace WELVEREX {
    public delegate void GenericDelegate<T>(T item);
    public delegate void GenericVoidDelegate();
}
