namespace Game.Component
{
    public class WateringPotItem : BaseItem
    {
    }
}
