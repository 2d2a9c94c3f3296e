namespace Game.Component
{
    public class BurnItem : BaseItem
    {
    }
}
