/*
 * Bit masks for physics layers 8, 9 and 10; for example, ITEM is 256.
 */
namespace Game.Const
{
    /// <summary>
    /// 碰撞层的层遮罩（物件8，收纳箱9，收纳箱按钮10）
    /// </summary>
    public static class Layers
    {
        public const int ITEM = 1 << 8;
        public const int STORAGE_BOX = 1 << 9;
        public const int BTN_SB = 1 << 10;
    }
}
