namespace Game.Component
{
    public class CatTeaserItem : BaseItem
    {
    }
}
