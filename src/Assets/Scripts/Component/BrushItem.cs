/*
 * Raises or lowers a brush's Body child by a state and, when a touch ends on the same item, makes
 * the scene switch to this brush's id.
 */
using BasicScript;
using Game.Main.Event;
using Game.Main.View;
using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 画笔：选中时抬起
    /// </summary>
    public class BrushItem : BaseItem
    {
        public enum State
        {
            Default,
            Up
        }

        private const float UP_HEIGHT = 0.5f;
        private State state = State.Default;

        public Color32 paintColor
        {
            get { return itemData.paintColor; }
        }

        public void SetState(State newState)
        {
            // Only a real change moves Body, by +0.5 for Up or -0.5 back, so repeated calls never
            // stack offsets.
            if (state != newState)
            {
                Transform body = transform.Find("Body");
                float y = newState == State.Up ? UP_HEIGHT : -UP_HEIGHT;
                body.localPosition = new Vector3(body.localPosition.x, body.localPosition.y + y, body.localPosition.z);
                state = newState;
            }
        }

        public override void TouchUpOnSameItem(TouchEventData touchEvtData)
        {
            Singleton<Scene>.Instance.ChangeBrush(itemData.id);
        }
    }
}
