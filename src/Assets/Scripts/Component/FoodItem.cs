namespace Game.Component
{
    public class FoodItem : BaseItem
    {
    }
}
