// Stand-in for the Unity engine: the camera, 2D colliders and point hits.
using System.Linq;

namespace UnityEngine
{
    // An orthographic camera: the screen's centre is the camera's place, its height 2 x orthographicSize.
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                return GameObject.scene.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>())
                    .FirstOrDefault(camera => camera != null && camera.enabled);
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x - Screen.width / 2f) * unit, center.y + (position.y - Screen.height / 2f) * unit, center.z + position.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        public Vector2 offset;

        internal bool Contains(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 center = transform.position + Vector3.Scale(scale, offset);
            return Mathf.Abs(point.x - center.x) <= Mathf.Abs(size.x * scale.x) / 2 && Mathf.Abs(point.y - center.y) <= Mathf.Abs(size.y * scale.y) / 2;
        }
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic
    }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    // With direction zero a ray is a point test, the only kind the game makes.
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }

        // The front collider (smallest world z) first.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return GameObject.scene.Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                .Select(go => go.GetComponent<BoxCollider2D>()).Where(box => box != null && box.enabled && box.Contains(origin))
                .OrderBy(box => box.transform.position.z).Select(box => new RaycastHit2D { collider = box }).ToArray();
        }
    }
}
