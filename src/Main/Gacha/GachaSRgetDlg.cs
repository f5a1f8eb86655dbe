/*
 * Bonus dialog that GachaGet creates for a bonus draw. SetData keeps the drawn material and sets
 * the title text. The use button plays the material's bonus scenario when it has a file name, and
 * PlayGachaBg switches the music to battle01 once that scenario completes. The close button only
 * plays a tap sound, and both buttons destroy the dialog.
 */
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Sound;
using Game.Common.Language;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Gacha
{
    public class GachaSRgetDlg : MonoBehaviour
    {

        [SerializeField]
        public Text itemGetText;

        [SerializeField]
        public Button useBtn;

        [SerializeField]
        public Button closeBtn;

        private BELGachaCollectionMeterial gachaCollectionMeterial;

        void Start()
        {
            useBtn.onClick.AddListener(UseBtnClickHandler);
            closeBtn.onClick.AddListener(CloseBtnClickHandler);
        }

        public void SetData(BELGachaCollectionMeterial gachaCollectionMeterial)
        {
            this.gachaCollectionMeterial = gachaCollectionMeterial;
            itemGetText.text = LanguageJP.GACHA_GACHAGET_BONUS_TITLE;
        }

        void UseBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap");
            // The dialog is destroyed right after PlaySingle is called, without waiting for the
            // scenario. The completion callback PlayGachaBg touches only the sound singleton.
            if (!string.IsNullOrEmpty(gachaCollectionMeterial.bonus_utage_file_name))
            {
                Game.Scenario.ScenarioController.GetInstance().PlaySingle(
                    gachaCollectionMeterial.bonus_scenario_type,
                    gachaCollectionMeterial.bonus_utage_file_path,
                    gachaCollectionMeterial.bonus_utage_file_name,
                    Game.Scenario.ScenarioEntrance.None,
                    PlayGachaBg,
                    true);
            }
            Object.Destroy(gameObject);
        }

        private void PlayGachaBg()
        {
            SoundControll.getInstance().CreateSound("battle01", AssetBundleName.Bgm.ToString());
        }

        void CloseBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap");
            Object.Destroy(gameObject);
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            useBtn.onClick.RemoveListener(UseBtnClickHandler);
            closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
        }
    }

}
