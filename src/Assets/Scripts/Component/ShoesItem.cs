namespace Game.Component
{
    public class ShoesItem : BaseItem
    {
    }
}
