namespace Game.Component
{
    public class VidiconDisplayerItem : BaseItem
    {
    }
}
