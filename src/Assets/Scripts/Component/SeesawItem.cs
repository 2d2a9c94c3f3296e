namespace Game.Component
{
    public class SeesawItem : BaseItem
    {
    }
}
