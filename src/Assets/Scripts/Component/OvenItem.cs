namespace Game.Component
{
    public class OvenItem : BaseItem
    {
    }
}
