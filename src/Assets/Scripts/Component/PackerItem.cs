namespace Game.Component
{
    public class PackerItem : BaseItem
    {
    }
}
