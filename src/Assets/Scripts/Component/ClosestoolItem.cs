namespace Game.Component
{
    public class ClosestoolItem : BaseItem
    {
    }
}
