namespace Game.Component
{
    public class GasStoveItem : BaseItem
    {
    }
}
