namespace Game.Component
{
    public class ClickSwingItem : BaseItem
    {
    }
}
