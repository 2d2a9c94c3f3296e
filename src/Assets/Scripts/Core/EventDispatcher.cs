/*
 * Maps each event type to a combined delegate; Dispatch sends one new event, with this dispatcher
 * as sender, to every handler bound to that type.
 */
using System;
using System.Collections.Generic;

namespace Game.Core
{
    /// <summary>
    /// 事件派发器
    /// </summary>
    public class EventDispatcher
    {
        private Dictionary<string, Action<BaseEvent>> handlers = new Dictionary<string, Action<BaseEvent>>();

        public void Bind(string type, Action<BaseEvent> handler)
        {
            handlers.TryGetValue(type, out Action<BaseEvent> list);
            // A missing key yields null, and null plus a handler is just that handler; binding the
            // same handler twice makes it fire twice.
            handlers[type] = list + handler;
        }

        public void UnBind(string type, Action<BaseEvent> handler)
        {
            if (handlers.ContainsKey(type))
            {
                handlers[type] -= handler;
            }
        }

        public void Dispatch(string type)
        {
            if (handlers.TryGetValue(type, out Action<BaseEvent> list) && list != null)
            {
                list(new BaseEvent(type, this));
            }
        }
    }
}
