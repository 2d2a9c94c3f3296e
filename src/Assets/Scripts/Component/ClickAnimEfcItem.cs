namespace Game.Component
{
    public class ClickAnimEfcItem : BaseItem
    {
    }
}
