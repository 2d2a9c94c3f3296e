namespace Game.Component
{
    public class BushItem : BaseItem
    {
    }
}
