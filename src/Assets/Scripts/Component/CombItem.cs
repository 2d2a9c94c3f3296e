namespace Game.Component
{
    public class CombItem : BaseItem
    {
    }
}
