namespace Game.Component
{
    public class ClothingItem : BaseItem
    {
    }
}
