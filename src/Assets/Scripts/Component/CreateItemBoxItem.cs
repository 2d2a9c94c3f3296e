namespace Game.Component
{
    public class CreateItemBoxItem : BaseItem
    {
    }
}
