using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动作节点图: holds the ActionNodes of one flow, found by their id, and the offset the editor
/// draws them at.
/// </summary>
[Serializable]
public class ActionGraph
{
    //所有动作节点
    public List<ActionNode> nodes = new List<ActionNode>();

    /// <summary>
    /// Panning offset of the view; ActionNode adds it to its stored position when drawing and
    /// takes it off again when saving, so the saved positions do not depend on it.
    /// </summary>
    public Vector2 DrawOffset = Vector2.zero;

    /// <summary>
    /// Returns the node with the given id, or null when the graph holds none. If two nodes share
    /// an id, the first one added wins.
    /// </summary>
    public ActionNode GetNode(int id)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            if (nodes[i] != null && nodes[i].id == id)
            {
                return nodes[i];
            }
        }

        return null;
    }
}
