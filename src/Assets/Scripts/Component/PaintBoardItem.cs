using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 画板
    /// </summary>
    public class PaintBoardItem : BaseItem
    {
        public Color32 paintColor;
    }
}
