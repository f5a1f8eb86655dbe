/*
 * Settings page for the BGM, SE and voice volumes. Start reads each volume from PlayerPrefs,
 * falling back to a constant default, and shows it on its slider and number label. The three
 * public ValueChange methods take a float volume, truncate it to an int for the label and
 * PlayerPrefs, and pass a scaled float to SoundControll. The PlayerPrefs keys must match between
 * Start and these methods.
 */
using Game.Common.ConstDef;
using Game.Common.Language;
using Game.Common.Sound;
using Game.Common.View;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Menu
{
    public class Option : MonoBehaviour
    {
        public Button backBtn;
        public Text voiceText;
        public Text BGMValue;
        public Text SEValue;
        public Text VoiceValue;
        public Slider BGMSlider;
        public Slider SESlider;
        public Slider VoiceSlider;

        private int BGM_NUM;
        private int SE_NUM;
        private int VOICE_NUM;

        // Use this for initialization
        void Start()
        {
            BGM_NUM = PlayerPrefs.GetInt("BGM_VOLUME", Constants.DEFAULT_BGM_VOLUME);
            // Assigning Slider.value raises the slider's onValueChanged event when the value
            // changes, so any handler wired to that event runs with the stored volume.
            BGMSlider.value = BGM_NUM;
            BGMValue.text = BGM_NUM.ToString();

            SE_NUM = PlayerPrefs.GetInt("SE_VOLUME", Constants.DEFAULT_SE_VOLUME);
            SESlider.value = SE_NUM;
            SEValue.text = SE_NUM.ToString();

            VOICE_NUM = PlayerPrefs.GetInt("VOICE_VOLUME", Constants.DEFAULT_VOICE_VOLUME);
            VoiceSlider.value = VOICE_NUM;
            VoiceValue.text = VOICE_NUM.ToString();

            SetStaticText();

            backBtn.onClick.AddListener(BackBtnOnClickHandler);
        }

        void SetStaticText()
        {
            voiceText.text = LanguageJP.MENU_OPTION_VOICE_TEXT;
        }

        void BackBtnOnClickHandler()
        {
            ViewController.GetInstance().Back(null, true);
        }

        void OnDestroy()
        {
            backBtn.onClick.RemoveListener(BackBtnOnClickHandler);
        }

        public void BGMValueChange(float single)
        {
            // The cast truncates toward zero. A slider value of 45.7 shows and saves as 45, while
            // SoundControll still receives 45.7 divided by the denominator.
            BGMValue.text = ((int)single).ToString();
            BGM_NUM = (int)single;
            PlayerPrefs.SetInt("BGM_VOLUME", BGM_NUM);
            SoundControll.getInstance().SetVolume(SoundType.BGM, single / Constants.BGM_DENOMINATOR);
        }
        public void SEValueChange(float single)
        {
            SEValue.text = ((int)single).ToString();
            SE_NUM = (int)single;
            PlayerPrefs.SetInt("SE_VOLUME", SE_NUM);
            // SE and voice are scaled by 100, so a value of 50 becomes 0.5. BGM uses
            // Constants.BGM_DENOMINATOR instead.
            SoundControll.getInstance().SetVolume(SoundType.SE, single / 100);
        }
        public void VoiceValueChange(float single)
        {
            VoiceValue.text = ((int)single).ToString();
            VOICE_NUM = (int)single;
            PlayerPrefs.SetInt("VOICE_VOLUME", VOICE_NUM);
            SoundControll.getInstance().SetVolume(SoundType.VOICE, single / 100);
        }
    }
}
