namespace Game.Component
{
    public class CameraDItem : BaseItem
    {
    }
}
