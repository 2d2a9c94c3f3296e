namespace Game.Component
{
    public class MusicPlayerBItem : BaseItem
    {
    }
}
