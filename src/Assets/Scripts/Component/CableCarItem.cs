namespace Game.Component
{
    /// <summary>
    /// 索道：与游览车一样开进来
    /// </summary>
    public class CableCarItem : EstateCarItem
    {
    }
}
