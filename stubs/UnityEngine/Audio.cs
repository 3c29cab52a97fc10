// Stand-in of the Unity engine, not Unity itself: sound; nothing is heard, a source keeps what it
// last played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1.0f;
        public float volume = 1.0f;
        // Stand-in only: what it last played.
        public AudioClip lastPlayed;

        public void Play()
        {
            lastPlayed = clip;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastPlayed = clip;
        }
    }
}
