namespace Game.Component
{
    public class ClockBItem : BaseItem
    {
    }
}
