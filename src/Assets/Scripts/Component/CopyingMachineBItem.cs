namespace Game.Component
{
    public class CopyingMachineBItem : BaseItem
    {
    }
}
