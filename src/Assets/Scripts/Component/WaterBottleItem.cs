namespace Game.Component
{
    public class WaterBottleItem : BaseItem
    {
    }
}
