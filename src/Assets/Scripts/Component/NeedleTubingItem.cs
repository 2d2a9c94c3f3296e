namespace Game.Component
{
    public class NeedleTubingItem : BaseItem
    {
    }
}
