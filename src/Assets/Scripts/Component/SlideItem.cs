namespace Game.Component
{
    public class SlideItem : BaseItem
    {
    }
}
