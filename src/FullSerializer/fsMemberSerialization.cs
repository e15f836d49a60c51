/*
 * Three choices for how members are selected for serialization.
 */
namespace FullSerializer {
    public enum fsMemberSerialization {
        OptIn,
        OptOut,
        Default,
    }
}
