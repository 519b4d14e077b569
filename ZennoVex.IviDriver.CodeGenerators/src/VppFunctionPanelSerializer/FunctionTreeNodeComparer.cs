using System.Collections;
using System.Collections.Generic;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// Orders tree nodes so that every node follows its parent and siblings follow one another by
    /// name (then by their place in the parent), which keeps a depth-first list loadable.
    /// </summary>
    public class FunctionTreeNodeComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            List<FunctionTreeNode> pathX = GetPath(x as FunctionTreeNode);
            List<FunctionTreeNode> pathY = GetPath(y as FunctionTreeNode);

            for (int i = 0; i < pathX.Count && i < pathY.Count; i++)
            {
                if (pathX[i] == pathY[i])
                    continue;
                int result = pathX[i].Name.CompareTo(pathY[i].Name);
                if (result != 0)
                    return result;
                FunctionTreeNode parent = pathX[i].ParentNode;
                return (parent == null) ? 0 : parent.ChildNodes.IndexOf(pathX[i]).CompareTo(parent.ChildNodes.IndexOf(pathY[i]));
            }
            // A node sorts before the nodes below it.
            return pathX.Count.CompareTo(pathY.Count);
        }

        private static List<FunctionTreeNode> GetPath(FunctionTreeNode node)
        {
            List<FunctionTreeNode> path = new List<FunctionTreeNode>();
            for (; node != null; node = node.ParentNode)
                path.Insert(0, node);
            return path;
        }
    }
}
