/*
 * BaseItem subtype that adds no behaviour of its own.
 */
namespace Game.Component
{
    public class BGWallItem : BaseItem
    {
    }
}
