// Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener (play state kept, silent).
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; set; } = 1;
        public int samples => 44100;
        public int frequency => 44100;
        public int channels => 2;
    }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public partial class AudioSource : Behaviour
    {
        float start = -1, startAt;
        bool paused;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float spread { get; set; }
        public float dopplerLevel { get; set; } = 1;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool isPlaying => start >= 0 && !paused && clip != null && (loop || Time.time - start < (clip.length - startAt) / System.Math.Max(pitch, 0.01f));
        public float time { get => start < 0 ? 0 : startAt + (Time.time - start) * pitch; set { startAt = value; if (start >= 0) start = Time.time; } }
        public void Play() { start = Time.time; startAt = 0; paused = false; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) { start = Time.time + delay; startAt = 0; paused = false; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { }
        public void Stop() { start = -1; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float volume = 1) { }
    }
    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }
}
