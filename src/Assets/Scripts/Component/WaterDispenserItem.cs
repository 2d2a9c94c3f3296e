namespace Game.Component
{
    public class WaterDispenserItem : BaseItem
    {
    }
}
