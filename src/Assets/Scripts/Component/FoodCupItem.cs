namespace Game.Component
{
    public class FoodCupItem : BaseItem
    {
    }
}
