namespace Game.Component
{
    public class PackingBoxItem : BaseItem
    {
    }
}
