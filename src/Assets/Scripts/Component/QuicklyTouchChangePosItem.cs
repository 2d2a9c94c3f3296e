namespace Game.Component
{
    public class QuicklyTouchChangePosItem : BaseItem
    {
    }
}
