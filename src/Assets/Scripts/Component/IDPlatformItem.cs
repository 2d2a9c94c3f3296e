namespace Game.Component
{
    public class IDPlatformItem : BaseItem
    {
    }
}
