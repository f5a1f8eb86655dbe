// Stand-in for the Unity engine's AudioSource: play state on the virtual clock (nothing is heard).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        private bool playing;
        private bool paused;
        private double startedAt;
        private float pausedAt;
        private double oneShotEnd;

        private float Elapsed
        {
            get { return paused ? pausedAt : (float)((Engine.unscaledTime - startedAt) * pitch); }
        }

        public float time
        {
            get
            {
                if (!playing || clip == null)
                {
                    return 0f;
                }
                return loop && clip.length > 0f ? Elapsed % clip.length : Mathf.Min(Elapsed, clip.length);
            }
            set
            {
                startedAt = Engine.unscaledTime - value / (pitch == 0f ? 1f : pitch);
                pausedAt = value;
            }
        }

        // Plays until the clip's length has passed on the clock (always, when looping).
        public bool isPlaying
        {
            get
            {
                if (!paused && Engine.unscaledTime < oneShotEnd)
                {
                    return true;
                }
                return playing && !paused && clip != null && (loop || Elapsed < clip.length);
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Engine.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            oneShotEnd = 0;
        }

        public void Pause()
        {
            if (playing && !paused)
            {
                pausedAt = Elapsed;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                startedAt = Engine.unscaledTime - pausedAt / (pitch == 0f ? 1f : pitch);
            }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayOneShot(oneShot, 1f);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null)
            {
                // volumeScale is ignored in this stub. The shot only keeps isPlaying true until
                // its clip length has passed on the unscaled clock, and it leaves time untouched.
                oneShotEnd = System.Math.Max(oneShotEnd, Engine.unscaledTime + oneShot.length);
            }
        }
    }
}
