namespace Game.Component
{
    public class SpeakerItem : BaseItem
    {
    }
}
