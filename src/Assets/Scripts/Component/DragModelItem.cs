namespace Game.Component
{
    public class DragModelItem : BaseItem
    {
    }
}
