namespace Game.Component
{
    public class CupItem : BaseItem
    {
    }
}
