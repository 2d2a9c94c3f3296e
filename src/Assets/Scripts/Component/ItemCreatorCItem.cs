namespace Game.Component
{
    public class ItemCreatorCItem : BaseItem
    {
    }
}
