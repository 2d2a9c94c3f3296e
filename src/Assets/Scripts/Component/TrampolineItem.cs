namespace Game.Component
{
    public class TrampolineItem : BaseItem
    {
    }
}
