// Stand-in of the Unity engine, not Unity itself: UI text and images, kept, not drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
    }
}
