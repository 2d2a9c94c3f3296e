namespace Game.Component
{
    public class CottonCandyMakerItem : BaseItem
    {
    }
}
