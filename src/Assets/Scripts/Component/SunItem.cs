/*
 * Flips between sun and moon on touch, saving the state name in stringParam and sending the scene
 * light 1 for sun or 0 for moon.
 */
using BasicScript;
using Game.Main.Event;
using Game.Main.View;

namespace Game.Component
{
    /// <summary>
    /// 太阳：点击切换太阳与月亮，状态存于stringParam
    /// </summary>
    public class SunItem : BaseItem
    {
        public enum State
        {
            Sun,
            Moon
        }

        public State state = State.Sun;

        public override void ResetState()
        {
            base.ResetState();
            // Only the exact text Moon restores the moon; null or any other value gives Sun.
            state = State.Moon.ToString().Equals(archiveData.stringParam) ? State.Moon : State.Sun;
        }

        public override void TouchUpOnSameItem(TouchEventData touchEvtData)
        {
            state = state == State.Sun ? State.Moon : State.Sun;
            archiveData.stringParam = state.ToString();
            Singleton<Scene>.Instance.ChangeSunLight(state == State.Sun ? 1 : 0);
            Singleton<Scene>.Instance.ChangeSunState(state == State.Sun);
        }
    }
}
