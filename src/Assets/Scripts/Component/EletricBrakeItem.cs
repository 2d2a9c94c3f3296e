namespace Game.Component
{
    public class EletricBrakeItem : BaseItem
    {
    }
}
