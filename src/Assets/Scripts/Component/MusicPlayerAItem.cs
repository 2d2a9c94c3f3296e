namespace Game.Component
{
    public class MusicPlayerAItem : BaseItem
    {
    }
}
