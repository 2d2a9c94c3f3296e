namespace Game.Component
{
    public class ItemCreatorBItem : BaseItem
    {
    }
}
