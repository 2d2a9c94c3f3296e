namespace Game.Component
{
    public class GrowPlantItem : BaseItem
    {
    }
}
