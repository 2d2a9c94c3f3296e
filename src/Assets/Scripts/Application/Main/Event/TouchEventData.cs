/*
 * Per-finger touch state: the finger id, its world and last screen positions, the item it holds,
 * and flags about the storage box and the UI. Init resets the per-touch fields and keeps the id
 * and the positions.
 */
using Game.Component;
using UnityEngine;

namespace Game.Main.Event
{
    /// <summary>
    /// 一个手指的触摸数据
    /// </summary>
    public class TouchEventData
    {
        public int fingerId;
        public Vector3 curPos;              //当前世界坐标
        public Vector2 lastTouchPos;        //上次的屏幕坐标
        public BaseItem selectItem;
        public bool inSBArea = false;       //在收纳箱范围内
        public bool isClickSBBtn = false;   //点击了收纳箱按钮
        public bool isClickUI = false;
        public bool canClrCameraMove = false;

        public TouchEventData(int fingerId)
        {
            this.fingerId = fingerId;
        }

        public void Init(bool isClickUI)
        {
            this.isClickUI = isClickUI;
            selectItem = null;
            inSBArea = false;
            isClickSBBtn = false;
            canClrCameraMove = false;
        }
    }
}
