namespace Game.Component
{
    public class WaterVatItem : BaseItem
    {
    }
}
