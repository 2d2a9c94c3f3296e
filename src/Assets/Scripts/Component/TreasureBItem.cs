namespace Game.Component
{
    public class TreasureBItem : BaseItem
    {
    }
}
