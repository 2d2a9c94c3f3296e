namespace Game.Component
{
    public class HadWheelItem : BaseItem
    {
    }
}
