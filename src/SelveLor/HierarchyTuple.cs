/*
 * Serializable pair of child and parent node ids, with an empty constructor and a two-value one.
 */
using System;

namespace SelveLor
{
    [Serializable]
    public class HierarchyTuple
    {
        public int childId;
        public int parentId;

        public HierarchyTuple() { }
        public HierarchyTuple(int childId, int parentId )
        {
            this.childId = childId;
            this.parentId = parentId;
        }
        
    }
}
