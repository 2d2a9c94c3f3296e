namespace Game.Component
{
    public class BeverageItem : BaseItem
    {
    }
}
