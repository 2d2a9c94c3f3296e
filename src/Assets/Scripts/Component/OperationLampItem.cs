namespace Game.Component
{
    public class OperationLampItem : BaseItem
    {
    }
}
