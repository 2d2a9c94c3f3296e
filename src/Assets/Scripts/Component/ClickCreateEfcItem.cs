namespace Game.Component
{
    public class ClickCreateEfcItem : BaseItem
    {
    }
}
