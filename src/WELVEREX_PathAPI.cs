/*
 * Bakes the node graph in two passes: every node is initialised before any node explores.
 * Exploring needs the other nodes already on the node layer, and links made by one node must not
 * be wiped by a neighbour's later InitNode. ClearPath undoes the baking.
 */
using UnityEngine;

public static class WELVEREX_PathAPI
{
    private static RaycastHit hitInfo;

    public static void BakePath(WELVEREX_NodeObject[] nodeObjectArray)
    {
        foreach (var nodeObject in nodeObjectArray)
        {
            nodeObject.InitNode();
        }

        foreach (var nodeObject in nodeObjectArray)
        {
            nodeObject.ExploreNeighbourNodes(false);
        }
    }

    public static void ClearPath(WELVEREX_NodeObject[] nodeObjectArray)
    {
        foreach (var nodeObject in nodeObjectArray)
        {
            nodeObject.ResetNode();
            nodeObject.ClearAllConnections();
        }
    }

}
