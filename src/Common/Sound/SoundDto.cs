/*
 * Holds the volume for each sound type and the name of the BGM playing now. The volumes are loaded
 * from PlayerPrefs on first access.
 */
using Game.Common.ConstDef;
using UnityEngine;

namespace Game.Common.Sound
{
    /// <summary>
    /// 音量と再生中のBGMを持つ
    /// </summary>
    public class SoundDto
    {
        private static SoundDto SOUND_DTO;

        public float bgmVolume;
        public float seVolume;
        public float voiceVolume;
        public string currentBgmName;

        public static SoundDto GetInstance()
        {
            if (SOUND_DTO == null)
            {
                SOUND_DTO = new SoundDto();
                // Stored volumes are integers scaled down, BGM by BGM_DENOMINATOR and SE and voice
                // by 100; e.g. a saved SE value of 80 gives 0.8.
                SOUND_DTO.bgmVolume = PlayerPrefs.GetInt("BGM_VOLUME", Constants.DEFAULT_BGM_VOLUME) / (float)Constants.BGM_DENOMINATOR;
                SOUND_DTO.seVolume = PlayerPrefs.GetInt("SE_VOLUME", Constants.DEFAULT_SE_VOLUME) / 100f;
                SOUND_DTO.voiceVolume = PlayerPrefs.GetInt("VOICE_VOLUME", Constants.DEFAULT_VOICE_VOLUME) / 100f;
            }
            return SOUND_DTO;
        }

        public static void DestroyInstance()
        {
            // The next GetInstance rereads PlayerPrefs and starts with no current BGM name.
            SOUND_DTO = null;
        }

        public float GetVolume(SoundType soundType)
        {
            switch (soundType)
            {
                case SoundType.BGM:
                    return bgmVolume;
                case SoundType.SE:
                    return seVolume;
                // VOICE and any other type share the voice volume.
                default:
                    return voiceVolume;
            }
        }

        public void SetVolume(SoundType soundType, float volume)
        {
            switch (soundType)
            {
                case SoundType.BGM:
                    bgmVolume = volume;
                    break;
                case SoundType.SE:
                    seVolume = volume;
                    break;
                default:
                    voiceVolume = volume;
                    break;
            }
        }
    }
}
