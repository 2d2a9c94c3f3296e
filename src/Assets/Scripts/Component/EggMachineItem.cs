namespace Game.Component
{
    public class EggMachineItem : BaseItem
    {
    }
}
