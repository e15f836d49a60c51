/*
 * Runs A* over the baked neighbour links, keeping the open and closed sets, the result path and
 * the search's nodes in static fields. This means one search runs at a time, and each call
 * overwrites the last one. Costs and parent links are written onto the nodes themselves. Call
 * FindPath, then read the result with GetPath or GetPathLength when it returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public static class WELVEREX_Pathfinding
{
    private static List<WELVEREX_NodeObject> openList = new List<WELVEREX_NodeObject>();
    private static HashSet<WELVEREX_NodeObject> closedList = new HashSet<WELVEREX_NodeObject>();
    private static List<WELVEREX_NodeObject> path = new List<WELVEREX_NodeObject>();

    private static WELVEREX_NodeObject startNode;
    private static WELVEREX_NodeObject goalNode;
    private static WELVEREX_NodeObject currentNode;

    public static bool FindPath(WELVEREX_NodeObject _startNode, WELVEREX_NodeObject _goalNode)
    {
        openList.Clear();
        closedList.Clear();

        startNode = _startNode;
        goalNode = _goalNode;
        currentNode = null;

        openList.Add(startNode);

        while (openList.Count > 0)
        {
            currentNode = GetNodeWithLowestFCost();

            openList.Remove(currentNode);

            closedList.Add(currentNode);

            if (retrievedCurrentNode())
            {
                RetractPath(startNode, goalNode);
                return true;
            }

            //exploringNeighbourCells

            foreach (WELVEREX_NodeObject nodeObject in currentNode.neighbourNodeArray)
            {
                if (nodeObject == null) continue;

                if (closedList.Contains(nodeObject)) continue;

                // Each step costs GetDistance between grid positions, so neighbours one cell apart
                // along x or z cost 10.
                int newPathLength = currentNode.gCost + GetDistance(currentNode, nodeObject);

                // A node not yet in the open list takes the new cost regardless of the gCost left
                // from an earlier search.
                if (newPathLength < nodeObject.gCost || !openList.Contains(nodeObject))
                {
                    nodeObject.gCost = newPathLength;
                    nodeObject.hCost = GetDistance(nodeObject, goalNode);
                    nodeObject.parentNode = currentNode;

                    if (!openList.Contains(nodeObject))
                    {
                        openList.Add(nodeObject);
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Octile distance: 14 per diagonal step and 10 per straight step. For dx 3 and dy 1 this gives
    /// 14*1 + 10*2 = 34.
    /// </summary>
    static int GetDistance(WELVEREX_NodeObject nodeA, WELVEREX_NodeObject nodeB)
    {
        int disX = Mathf.Abs(nodeA.gridX - nodeB.gridX);
        int disY = Mathf.Abs(nodeA.gridY - nodeB.gridY);

        if (disX > disY)
        {
            return 14 * disY + 10 * (disX - disY);
        }

        return 14 * disX + 10 * (disY - disX);
    }

    /// <summary>
    /// Follows parentNode from the goal back to the start, excluding the start and including the
    /// goal. The list is then reversed so it runs from the first step to the goal. If the start
    /// equals the goal, the path is empty.
    /// </summary>
    private static void RetractPath(WELVEREX_NodeObject _startNode, WELVEREX_NodeObject _endNode)
    {
        path.Clear();

        WELVEREX_NodeObject currentNode = _endNode;

        while (currentNode != _startNode)
        {
            path.Add(currentNode);
            currentNode = currentNode.parentNode;
        }

        path.Reverse();
    }

    /// <summary>
    /// Returns the shared list itself, which the next successful search overwrites; after a failed
    /// search it still holds the earlier result.
    /// </summary>
    public static List<WELVEREX_NodeObject> GetPath()
    {
        return path;
    }

    public static int GetPathLength()
    {
        return path.Count;
    }

    /// <summary>
    /// Does a linear scan in which ties on fCost go to the lower hCost, and on a full tie the
    /// earlier node stays. For f 40 with h 20 against f 40 with h 10, the second node wins.
    /// </summary>
    private static WELVEREX_NodeObject GetNodeWithLowestFCost()
    {
        WELVEREX_NodeObject currentNode = openList[0];

        for (int i = 1; i < openList.Count; i++)
        {
            if (openList[i].fCost <= currentNode.fCost)
            {
                if (openList[i].fCost < currentNode.fCost || openList[i].hCost < currentNode.hCost)
                {
                    currentNode = openList[i];
                }
            }
        }

        return currentNode;
    }

    private static bool retrievedCurrentNode() => currentNode == goalNode;
}
