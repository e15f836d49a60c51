/*
 * Interface for a converter that exposes its model Type and its fsAotVersionInfo.
 */
using System;

namespace FullSerializer {
    public interface fsIAotConverter {
        Type ModelType { get; }
        fsAotVersionInfo VersionInfo { get; }
    }
}
