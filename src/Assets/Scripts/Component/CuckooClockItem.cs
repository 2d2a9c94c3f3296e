namespace Game.Component
{
    public class CuckooClockItem : BaseItem
    {
    }
}
