/*
 * Shows the Door child only while the elevator's state is Close and hides it for Open.
 */
namespace Game.Component
{
    /// <summary>
    /// 电梯：关门时显示Door
    /// </summary>
    public class ElevatorItem : BaseItem
    {
        public enum State
        {
            Close,
            Open
        }

        public void SetState(State state)
        {
            transform.Find("Door").gameObject.SetActive(state == State.Close);
        }
    }
}
