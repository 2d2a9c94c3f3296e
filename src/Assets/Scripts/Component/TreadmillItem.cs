namespace Game.Component
{
    public class TreadmillItem : BaseItem
    {
    }
}
