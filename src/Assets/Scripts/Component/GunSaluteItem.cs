namespace Game.Component
{
    public class GunSaluteItem : BaseItem
    {
    }
}
