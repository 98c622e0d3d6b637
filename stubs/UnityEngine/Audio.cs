// Stand-in for Unity's AudioSource, AudioClip and AudioListener: state only, no sound device.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float m_length;
        public float length { get { return m_length; } }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f;
        public bool mute, loop, playOnAwake = true, ignoreListenerVolume;
        public float time;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays and time stays put, so isPlaying holds until Stop; Unity clears it when a
        /// non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; time = 0; }
        public void Stop() { isPlaying = false; time = 0; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
