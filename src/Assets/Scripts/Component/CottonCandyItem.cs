namespace Game.Component
{
    public class CottonCandyItem : BaseItem
    {
    }
}
