namespace Game.Component
{
    public class DoubleDoorCabinetItem : BaseItem
    {
    }
}
