namespace Game.Component
{
    public class TrashcanItem : BaseItem
    {
    }
}
