namespace Game.Component
{
    public class LiftPlatformBItem : BaseItem
    {
    }
}
