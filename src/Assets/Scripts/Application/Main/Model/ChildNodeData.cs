/*
 * Saved link from a parent item to one child: the child's item index and its AttachType as an int.
 */
using System;

namespace Game.Main.Model
{
    /// <summary>
    /// 子节点数据
    /// </summary>
    [Serializable]
    public class ChildNodeData
    {
        public uint index;
        public int attachType;

        public ChildNodeData(uint index, int attachType)
        {
            this.index = index;
            this.attachType = attachType;
        }
    }
}
