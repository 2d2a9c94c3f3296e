namespace Game.Component
{
    public class IncubatorBItem : BaseItem
    {
    }
}
