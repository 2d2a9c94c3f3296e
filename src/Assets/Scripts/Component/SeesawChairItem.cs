namespace Game.Component
{
    public class SeesawChairItem : BaseItem
    {
    }
}
