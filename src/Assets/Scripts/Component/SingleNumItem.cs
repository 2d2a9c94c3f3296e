namespace Game.Component
{
    public class SingleNumItem : BaseItem
    {
    }
}
