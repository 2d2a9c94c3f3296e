/*
 * Clamps the main camera's x so its view stays inside the scene, and after each move tells the
 * scene a 0..1 scroll fraction. With border at its default 0, the camera stays at x 0.
 */
using BasicScript;
using Game.Main.View;
using UnityEngine;

namespace Game.Manager
{
    /// <summary>
    /// 相机管理：场景横向范围为-border到border
    /// </summary>
    public class CameraManager
    {
        private float border;

        public Camera camera
        {
            get { return Camera.main; }
        }

        public Transform cameraTrans
        {
            get { return camera.transform; }
        }

        //视野的世界宽度
        public float wSize
        {
            // Height is twice orthographicSize, scaled by the aspect ratio; for example, size 5 on
            // 1920x1080 gives about 17.8.
            get { return camera.orthographicSize * 2 * Screen.width / Screen.height; }
        }

        //每个屏幕像素的世界长度
        public float pixelWSize
        {
            get { return camera.orthographicSize * 2 / Screen.height; }
        }

        public void SetBorder(float border)
        {
            this.border = border;
        }

        //限制相机x，使视野不超出场景
        public float CalculateX(float x)
        {
            float maxX = GetMaxX();
            return Mathf.Clamp(x, -maxX, maxX);
        }

        public void SetPositionX(float x)
        {
            x = CalculateX(x);
            Vector3 pos = cameraTrans.position;
            cameraTrans.position = new Vector3(x, pos.y, pos.z);
            float maxX = GetMaxX();
            // Maps -maxX..maxX to 0..1, so maxX 4 and x 2 give 0.75. When the view is as wide as
            // or wider than the scene, it reports the middle, 0.5.
            Singleton<Scene>.Instance.OnCameraChange(maxX > 0 ? (x + maxX) / (maxX * 2) : 0.5f);
        }

        public void ResetPosition()
        {
            SetPositionX(0);
        }

        public Vector3 GetPosition()
        {
            return cameraTrans.position;
        }

        private float GetMaxX()
        {
            return Mathf.Max(border - wSize / 2, 0);
        }
    }
}
