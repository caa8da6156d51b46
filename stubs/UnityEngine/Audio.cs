// Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener (silent).
namespace UnityEngine
{
    public partial class AudioClip : Object { }
    public partial class AudioListener : Behaviour { }
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public float spread { get; set; }
        /// <summary>
        /// Plays nothing here, unlike Unity, which starts the clip.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { }
    }
}
