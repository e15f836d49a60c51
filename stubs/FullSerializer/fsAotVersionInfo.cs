// Stand-in for the FullSerializer library's fsAotVersionInfo (namespace FullSerializer): the type that
// src/FullSerializer/fsIAotConverter.cs names; nothing in the game reads a member of it.
namespace FullSerializer
{
    public struct fsAotVersionInfo
    {
    }
}
