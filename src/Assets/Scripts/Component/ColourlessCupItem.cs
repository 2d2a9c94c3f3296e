namespace Game.Component
{
    public class ColourlessCupItem : BaseItem
    {
    }
}
