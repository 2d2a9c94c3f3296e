/*
 * Item entry of the config JSON: model, behaviour type, drag and placement rules, ids of items it
 * creates, changes into or packs, effects and paint colour. composeData is left out of
 * serialization.
 */
using Game.Const;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Main.Model
{
    /// <summary>
    /// 物件配置
    /// </summary>
    [Serializable]
    public class ItemData
    {
        public string id;
        public string model;
        public int scriptType;      //ItemType
        public bool canDrag;
        public bool lockCamera;     //拖动时不带动相机
        public int layer;
        public int type;
        public float scale = 1;
        public PlaceType placeType;
        public string[] createIds;  //点击生成的物件
        public string[] changeIds;
        public string[] packIds;
        public string effect;
        public string dragEfc;
        public Color32 paintColor;  //画笔颜色
        [NonSerialized]
        public List<ComposeData> composeData;   //运行时填入
    }
}
