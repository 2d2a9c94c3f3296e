namespace Game.Component
{
    public class VidiconItem : BaseItem
    {
    }
}
