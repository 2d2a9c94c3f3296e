namespace Game.Component
{
    public class KiddieRideBItem : BaseItem
    {
    }
}
