namespace Game.Component
{
    public class StethoscopeBoxItem : BaseItem
    {
    }
}
