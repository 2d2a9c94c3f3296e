namespace Game.Component
{
    public class LiftPlatformItem : BaseItem
    {
    }
}
