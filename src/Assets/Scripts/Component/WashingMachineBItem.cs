namespace Game.Component
{
    public class WashingMachineBItem : BaseItem
    {
    }
}
