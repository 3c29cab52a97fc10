// Stand-in of the Unity engine, not Unity itself: touches and time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static List<Touch> touches = new List<Touch>(), nextTouches = new List<Touch>();

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        // Stand-in only: the example sets the touches of the next frame.
        public static void AddTouch(Touch touch)
        {
            nextTouches.Add(touch);
        }

        internal static void NextFrame()
        {
            touches = nextTouches;
            nextTouches = new List<Touch>();
        }
    }

    public static class Time
    {
        public const float deltaTime = 1.0f / 60.0f;
    }
}
