namespace Game.Component
{
    public class RotateItem : BaseItem
    {
    }
}
