namespace Game.Component
{
    public class WaterItem : BaseItem
    {
    }
}
