namespace Game.Component
{
    public class HairDryerItem : BaseItem
    {
    }
}
