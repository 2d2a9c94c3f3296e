namespace Game.Component
{
    public class PushPullCabinetItem : BaseItem
    {
    }
}
