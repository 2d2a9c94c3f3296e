/*
 * Depth groups around an item; DepthSystem sorts them Back, Behind, Ahead, Front.
 */
namespace Game.Const
{
    /// <summary>
    /// 深度类型：由后到前为Back、Behind、物件本身、Ahead、Front
    /// </summary>
    public enum DepthType
    {
        Front,
        Ahead,
        Behind,
        Back
    }
}
