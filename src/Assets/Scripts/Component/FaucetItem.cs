namespace Game.Component
{
    public class FaucetItem : BaseItem
    {
    }
}
