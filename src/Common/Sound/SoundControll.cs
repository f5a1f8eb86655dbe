/*
 * Single entry point for playing sounds. It picks the asset bundle, decides whether a clip is BGM,
 * voice or SE, fetches the clip and passes it to SoundPlayer. Volume changes go to both the stored
 * SoundDto value and the live audio source.
 */
using Game.Common.Assetbundle;
using Game.Common.Delegate;
using UnityEngine;

namespace Game.Common.Sound
{
    /// <summary>
    /// サウンドの窓口。クリップはアセットバンドルから取る
    /// </summary>
    public class SoundControll
    {
        private const string VOICE_PREFIX = "cv";

        private static SoundControll SOUND_CONTROLL;

        public static SoundControll getInstance()
        {
            if (SOUND_CONTROLL == null)
            {
                SOUND_CONTROLL = new SoundControll();
            }
            return SOUND_CONTROLL;
        }

        /// <summary>
        /// 音を鳴らす。Bgmバンドルの音はBGM、cvで始まる音はボイス、他はSE
        /// callbackは鳴り終わったときに呼ぶ
        /// </summary>
        public void CreateSound(string soundName, string assetBundleName = null, DelegateConstant.VoidDelegate callback = null)
        {
            if (string.IsNullOrEmpty(assetBundleName))
            {
                assetBundleName = AssetBundleName.Sound.ToString();
            }

            // When the bundle is not loaded nothing plays, but the callback still runs at once so
            // code waiting for the sound's end can go on.
            if (AssetBundlePool.Get(assetBundleName) == null)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }

            SoundType soundType = SoundType.SE;
            // The bundle decides BGM before the name is checked; e.g. a name starting with "cv" in
            // the Bgm bundle still plays as BGM.
            if (assetBundleName == AssetBundleName.Bgm.ToString())
            {
                soundType = SoundType.BGM;
            }
            else if (soundName.StartsWith(VOICE_PREFIX))
            {
                soundType = SoundType.VOICE;
            }

            AudioClip clip = AssetBundleAudioClipFetcher.GetInstance().GetAudioClip(soundName, assetBundleName);
            SoundPlayer.GetInstance().Play(soundType, soundName, clip, callback);
        }

        public void DeleteAllSounds()
        {
            SoundPlayer.GetInstance().StopAll();
        }

        public void SetVolume(SoundType soundType, float volume)
        {
            SoundDto.GetInstance().SetVolume(soundType, volume);
            // Neither call writes PlayerPrefs, so a new volume is not saved by this method.
            SoundPlayer.GetInstance().SetVolume(soundType, volume);
        }
    }
}
