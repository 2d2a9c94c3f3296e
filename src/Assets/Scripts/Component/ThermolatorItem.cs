namespace Game.Component
{
    public class ThermolatorItem : BaseItem
    {
    }
}
