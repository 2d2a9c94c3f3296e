namespace Game.Component
{
    public class DoubleSlidingDoorItem : BaseItem
    {
    }
}
