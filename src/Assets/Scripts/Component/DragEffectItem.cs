namespace Game.Component
{
    public class DragEffectItem : BaseItem
    {
    }
}
