namespace Game.Component
{
    public class ClickShowItem : BaseItem
    {
    }
}
