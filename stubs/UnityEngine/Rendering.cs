// Stand-in of the Unity engine, not Unity itself: screen, camera and renderers, plain; nothing is
// drawn, renderers only keep what they would draw.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed here, whereas Unity reports the actual screen or window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5.0f;

        // The live camera tagged MainCamera.
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        internal bool Sees(Bounds bounds)
        {
            Vector3 center = transform.position;
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return Math.Abs(bounds.center.x - center.x) < bounds.extents.x + halfWidth
                && Math.Abs(bounds.center.y - center.y) < bounds.extents.y + orthographicSize;
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Vector2 size = new Vector2(1.0f, 1.0f);

        public Bounds bounds
        {
            get { return new Bounds { center = transform.position, extents = size * 0.5f }; }
        }

        public bool isVisible
        {
            // Checked on each read against the main camera's orthographic rectangle only, whereas
            // Unity reports whether any camera, scene view included, rendered the object.
            get { return enabled && gameObject.IsLive && Camera.main is Camera camera && camera.Sees(bounds); }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }
}
