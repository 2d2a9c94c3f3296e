/*
 * Saved state of one placed item: its index, config id, layer, owning map or vehicle, world and
 * local positions, child links for each depth, and the links to the items it created or was
 * created by. itemData is not serialized and is filled from the config after loading.
 */
using System;
using System.Collections.Generic;

namespace Game.Main.Model
{
    /// <summary>
    /// 物件存档数据
    /// </summary>
    [Serializable]
    public class ItemArchiveData
    {
        public uint index;
        public string id;           //存档只保存物件ID
        [NonSerialized]
        public ItemData itemData;
        public int layer;           //0=场景层，1=远景层，9=收纳箱
        public int mapId;           //101=电梯，102=游览车，103=索道，收纳箱中不属于地图的为0
        public float x;
        public float y;
        public float localX;
        public float localY;
        public string stringParam;
        public List<ChildNodeData> frontNodes;
        public List<ChildNodeData> aheadNodes;
        public List<ChildNodeData> behindNodes;
        public List<ChildNodeData> backNodes;
        public uint createParentIndex;      //生成该物件的物件
        public List<uint> createIndexs = new List<uint>();     //该物件生成的物件
    }
}
