namespace Game.Component
{
    public class RopeItem : BaseItem
    {
    }
}
