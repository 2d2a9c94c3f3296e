namespace Game.Component
{
    public class ClickChangerItem : BaseItem
    {
    }
}
