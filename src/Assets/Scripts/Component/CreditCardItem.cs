namespace Game.Component
{
    public class CreditCardItem : BaseItem
    {
    }
}
