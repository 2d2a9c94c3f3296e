namespace Game.Component
{
    public class TissueBoxBItem : BaseItem
    {
    }
}
