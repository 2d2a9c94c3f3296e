namespace Game.Component
{
    public class ShowerNozzleItem : BaseItem
    {
    }
}
