namespace Game.Component
{
    public class SpriteIdItem : BaseItem
    {
    }
}
