namespace Game.Component
{
    public class DishItem : BaseItem
    {
    }
}
