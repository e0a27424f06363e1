// Stand-in for UnityEngine.AudioClip and AudioSource (plain, for running the scripts off-device): nothing is heard;
// a source only keeps whether it is playing.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        // A WAV file's length comes from its header (byte rate at offset 28, 44-byte header).
        internal static AudioClip FromBytes(string name, byte[] data)
        {
            var clip = new AudioClip { name = name };
            if (data.Length > 44 && data[0] == 'R' && data[8] == 'W') clip.length = (data.Length - 44) / (float)BitConverter.ToInt32(data, 28);
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
}
