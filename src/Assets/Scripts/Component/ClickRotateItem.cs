namespace Game.Component
{
    public class ClickRotateItem : BaseItem
    {
    }
}
