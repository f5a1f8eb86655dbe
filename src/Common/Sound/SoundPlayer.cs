/*
 * Plays sounds on an object that survives scene loads, using one AudioSource per sound type, each
 * created on first use. Because each type has one source, a new sound cuts off the previous one of
 * the same type. Volumes come from SoundDto. The BGM's name is recorded there so that requesting
 * the same looping BGM again does not restart it. End callbacks run after the clip's length
 * through coroutines, which StopAll cancels.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Common.Delegate;
using UnityEngine;

namespace Game.Common.Sound
{
    /// <summary>
    /// BGM、SE、ボイスをそれぞれのAudioSourceで鳴らす
    /// </summary>
    public class SoundPlayer : MonoBehaviour
    {
        private static SoundPlayer SOUND_PLAYER;

        private Dictionary<SoundType, AudioSource> audioSources = new Dictionary<SoundType, AudioSource>();

        public static SoundPlayer GetInstance()
        {
            if (SOUND_PLAYER == null)
            {
                GameObject go = new GameObject("SoundPlayer");
                DontDestroyOnLoad(go);
                SOUND_PLAYER = go.AddComponent<SoundPlayer>();
            }
            return SOUND_PLAYER;
        }

        public void Play(SoundType soundType, string soundName, AudioClip clip, DelegateConstant.VoidDelegate callback)
        {
            SoundDto soundDto = SoundDto.GetInstance();
            AudioSource audioSource = GetAudioSource(soundType);

            // Only a looping BGM request for the track already playing is skipped; a request with
            // a callback always restarts it.
            if (soundType == SoundType.BGM && callback == null && soundName == soundDto.currentBgmName && audioSource.isPlaying)
            {
                return;
            }

            audioSource.Stop();
            audioSource.clip = clip;
            // BGM with a callback plays once so the callback can mark its end; SE and voice never
            // loop.
            audioSource.loop = soundType == SoundType.BGM && callback == null;
            audioSource.volume = soundDto.GetVolume(soundType);
            audioSource.Play();

            if (soundType == SoundType.BGM)
            {
                soundDto.currentBgmName = soundName;
            }

            if (callback != null)
            {
                // A null clip gives a length of 0, so the callback fires almost immediately.
                StartCoroutine(WaitForEnd(clip != null ? clip.length : 0f, callback));
            }
        }

        private IEnumerator WaitForEnd(float length, DelegateConstant.VoidDelegate callback)
        {
            yield return new WaitForSeconds(length);
            callback();
        }

        public void SetVolume(SoundType soundType, float volume)
        {
            GetAudioSource(soundType).volume = volume;
        }

        /// <summary>
        /// BGMを止めて忘れる
        /// </summary>
        public void ClearSound()
        {
            AudioSource audioSource = GetAudioSource(SoundType.BGM);
            audioSource.Stop();
            audioSource.clip = null;
            SoundDto.GetInstance().currentBgmName = null;
        }

        public void StopAll()
        {
            // Cancels pending end callbacks, so they never run.
            StopAllCoroutines();
            foreach (AudioSource audioSource in audioSources.Values)
            {
                audioSource.Stop();
                audioSource.clip = null;
            }
            SoundDto.GetInstance().currentBgmName = null;
        }

        private AudioSource GetAudioSource(SoundType soundType)
        {
            if (!audioSources.ContainsKey(soundType))
            {
                // Sources are added to this object, which survives scene loads, so they persist
                // too.
                audioSources.Add(soundType, gameObject.AddComponent<AudioSource>());
            }
            return audioSources[soundType];
        }
    }
}
