namespace Game.Component
{
    public class CharacterItem : BaseItem
    {
    }
}
