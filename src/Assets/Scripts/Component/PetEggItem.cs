namespace Game.Component
{
    public class PetEggItem : BaseItem
    {
    }
}
