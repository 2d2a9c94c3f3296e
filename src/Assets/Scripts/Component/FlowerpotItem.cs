namespace Game.Component
{
    public class FlowerpotItem : BaseItem
    {
    }
}
