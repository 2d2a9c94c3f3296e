namespace Game.Component
{
    public class ToothBrushItem : BaseItem
    {
    }
}
