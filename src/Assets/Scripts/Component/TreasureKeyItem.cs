namespace Game.Component
{
    public class TreasureKeyItem : BaseItem
    {
    }
}
