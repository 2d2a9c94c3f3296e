namespace Game.Component
{
    public class RideItem : BaseItem
    {
    }
}
