/*
 * Carries an event's type string and the object that sent it to each handler.
 */
namespace Game.Core
{
    /// <summary>
    /// 事件
    /// </summary>
    public class BaseEvent
    {
        public string type;
        public object sender;

        public BaseEvent(string type, object sender)
        {
            this.type = type;
            this.sender = sender;
        }
    }
}
