namespace Game.Component
{
    public class ClockAItem : BaseItem
    {
    }
}
