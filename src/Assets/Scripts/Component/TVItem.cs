namespace Game.Component
{
    public class TVItem : BaseItem
    {
    }
}
