/*
 * A serializable record of level data: a version number, an array of nodes and an
 * integer-to-integer Hierarchy map.
 */
using System;
using System.Collections.Generic;

namespace SelveLor{

[System.Serializable]
public class LevelData{
    public int Version;

    public NodeData[] Nodes;

    public Dictionary<int,int> Hierarchy;

    public LevelData() { }

    /// <summary>
    /// Nodes and Hierarchy stay null unless they are set later.
    /// </summary>
    public LevelData(int version) {
        Version = version;
    }
    
    public LevelData(int version,  NodeData[] nodes) {
        Version = version;
        Nodes = nodes;
    }

}

}
