namespace Game.Component
{
    public class ItemCreatorItem : BaseItem
    {
    }
}
