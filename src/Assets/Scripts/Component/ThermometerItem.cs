namespace Game.Component
{
    public class ThermometerItem : BaseItem
    {
    }
}
