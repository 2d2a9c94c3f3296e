namespace Game.Component
{
    public class KettleItem : BaseItem
    {
    }
}
