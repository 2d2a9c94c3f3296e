namespace Game.Component
{
    public class LampItem : BaseItem
    {
    }
}
