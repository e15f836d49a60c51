/*
 * Serializable snapshot of a design node, written by NodeObject.Data and read back by
 * NodeObject.Init; buttonData is null when the node has no button.
 */
using System;

namespace SelveLor
{

    [Serializable]
    public class NodeData 
    {
        public int id;
        public TrasnformData trasformData;
        public NODE_TYPE nodeType;
        public MECHANISM_TYPE mechanismType;
        public double mechanismTransposition;
        public bool isStartingNode;
        public bool isTeleportationEnd;
        public int teleportaionExitNodeId;
        public ButtonData buttonData;
    }
}
