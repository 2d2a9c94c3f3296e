/*
 * Stores scene brightness, clamping any input into 0..1, so 1.4 becomes 1.
 */
using UnityEngine;

namespace Game.Manager
{
    /// <summary>
    /// 光照管理
    /// </summary>
    public class LightManager
    {
        public float sceneLight;    //场景亮度（0..1）

        public void SetSceneLight(float value)
        {
            sceneLight = Mathf.Clamp(value, 0, 1);
        }
    }
}
