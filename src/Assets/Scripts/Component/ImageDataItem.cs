namespace Game.Component
{
    public class ImageDataItem : BaseItem
    {
    }
}
