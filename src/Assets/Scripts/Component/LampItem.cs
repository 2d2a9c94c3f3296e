/*
 * Toggles a lamp on touch, keeping on or off in the archive's stringParam and asking the scene to
 * light or darken its index. A restore relights a lamp saved as on, and when changeIds is set the
 * lamp is swapped for changeIds[0] in the next Update.
 */
using BasicScript;
using Game.Main.Event;
using Game.Main.View;

namespace Game.Component
{
    /// <summary>
    /// 灯：点击开关灯，状态存于stringParam，有changeIds时换成开/关灯的物件
    /// </summary>
    public class LampItem : BaseItem
    {
        private const string ON = "On";
        private const float LIGHT = 0.3f;   //灯的亮度
        private bool isChange = false;      //点击后换成changeIds[0]

        public override void ResetState()
        {
            base.ResetState();
            if (ON.Equals(archiveData.stringParam))
            {
                Singleton<Scene>.Instance.OpenLamp(archiveData.index, LIGHT);
            }
        }

        public override void TouchUpOnSameItem(TouchEventData touchEvtData)
        {
            Scene scene = Singleton<Scene>.Instance;
            // Any value other than On counts as off, so null or an unknown string turns the lamp
            // on at 0.3 brightness.
            if (ON.Equals(archiveData.stringParam))
            {
                archiveData.stringParam = null;
                scene.CloseLamp(archiveData.index);
            }
            else
            {
                archiveData.stringParam = ON;
                scene.OpenLamp(archiveData.index, LIGHT);
            }
            isChange = itemData.changeIds != null && itemData.changeIds.Length > 0;
        }

        //点击处理完后再换物件，换下的物件不再被触摸引用
        private void Update()
        {
            if (isChange)
            {
                isChange = false;
                Singleton<Scene>.Instance.ChangeItem(this, itemData.changeIds[0]);
            }
        }
    }
}
