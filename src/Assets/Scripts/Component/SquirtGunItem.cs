namespace Game.Component
{
    public class SquirtGunItem : BaseItem
    {
    }
}
