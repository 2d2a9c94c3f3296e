namespace Game.Component
{
    public class PetDryerBtnItem : BaseItem
    {
    }
}
