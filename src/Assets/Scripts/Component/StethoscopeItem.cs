namespace Game.Component
{
    public class StethoscopeItem : BaseItem
    {
    }
}
