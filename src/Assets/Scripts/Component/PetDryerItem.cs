namespace Game.Component
{
    public class PetDryerItem : BaseItem
    {
    }
}
