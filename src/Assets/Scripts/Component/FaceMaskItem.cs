namespace Game.Component
{
    public class FaceMaskItem : BaseItem
    {
    }
}
