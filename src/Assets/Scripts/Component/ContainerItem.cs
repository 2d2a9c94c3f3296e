namespace Game.Component
{
    public class ContainerItem : BaseItem
    {
    }
}
