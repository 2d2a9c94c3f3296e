namespace Game.Component
{
    public class SuitcaseItem : BaseItem
    {
    }
}
