namespace Game.Component
{
    public class ContainerBItem : BaseItem
    {
    }
}
