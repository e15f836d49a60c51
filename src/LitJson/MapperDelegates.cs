/*
 * Hooks for custom JSON mapping: exporters write an object through a JsonWriter, importers turn
 * input into a value, and factories create IJsonWrapper instances; the untyped forms are internal.
 */
namespace LitJson
{
    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    public delegate IJsonWrapper WrapperFactory();
}
