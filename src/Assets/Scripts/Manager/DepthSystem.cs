/*
 * Each node keeps four child lists, one per group, and a step a tenth of its parent's. Add moves a
 * node under a new parent and group, and Sort writes local z values from those lists, recursing
 * when asked.
 */
using Game.Const;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Manager
{
    /// <summary>
    /// 深度系统：由后到前为Back、Behind、自身、Ahead、Front，同组中y越高越靠后；排序写入局部z（越靠前z越小）
    /// </summary>
    public class DepthSystem
    {
        private static readonly DepthType[] ORDER = { DepthType.Back, DepthType.Behind, DepthType.Ahead, DepthType.Front };

        private Transform owner;
        private DepthSystem parent;
        private float step = 0.01f;     //子节点之间的z间隔，每深一层缩小十倍
        private Dictionary<DepthType, List<DepthSystem>> children = new Dictionary<DepthType, List<DepthSystem>>();

        public DepthSystem(Transform owner)
        {
            this.owner = owner;
            foreach (DepthType type in ORDER)
            {
                children.Add(type, new List<DepthSystem>());
            }
        }

        public void Add(DepthSystem child, DepthType type)
        {
            // Removing first keeps a node in at most one list of one parent, even when it is
            // re-added to the same parent.
            child.Remove();
            child.parent = this;
            child.step = step / 10;
            children[type].Add(child);
        }

        public void Remove()
        {
            if (parent != null)
            {
                foreach (var list in parent.children)
                {
                    list.Value.Remove(this);
                }
                parent = null;
            }
        }

        public void Sort(bool isSortChild)
        {
            // Leaves z 0 free for the node's own content. For example, with two Back, one Behind
            // and step 0.01, they get 0.03, 0.02 and 0.01, then Ahead and Front run from -0.01
            // downward.
            float z = step * (children[DepthType.Back].Count + children[DepthType.Behind].Count);
            foreach (DepthType type in ORDER)
            {
                if (type == DepthType.Ahead)
                {
                    z = -step;
                }
                List<DepthSystem> list = children[type];
                // Sorts by world y in descending order, so within a group the highest item gets
                // the largest z and sits furthest back.
                list.Sort((a, b) => b.owner.position.y.CompareTo(a.owner.position.y));
                for (int i = 0; i < list.Count; i++)
                {
                    Vector3 pos = list[i].owner.localPosition;
                    list[i].owner.localPosition = new Vector3(pos.x, pos.y, z);
                    z -= step;
                    if (isSortChild)
                    {
                        list[i].Sort(true);
                    }
                }
            }
        }
    }
}
