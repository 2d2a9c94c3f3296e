namespace Game.Component
{
    public class IncubatorItem : BaseItem
    {
    }
}
