namespace Game.Component
{
    public class WeighingMachineItem : BaseItem
    {
    }
}
