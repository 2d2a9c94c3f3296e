namespace Game.Component
{
    public class ClickAnimChangerItem : BaseItem
    {
    }
}
