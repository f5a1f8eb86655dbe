/*
 * Shows one ending sheet entry. SetData hides the lock overlays and enables the title and button
 * only when the entry is opened. For character entries in the last personal chapter it replaces
 * the lock with a label showing a preparing notice, the title or an unlock hint. A click passes
 * this thumb to the callback set by the chapter list.
 */
namespace Game.Main.Album
{
    using Game.Api.Model;
    using Game.Api.Model.PlayerSignIn;
    using Game.Common.Data;
    using Game.Common.GlobalData;
    using UnityEngine;
    using UnityEngine.UI;
    using Game.Common.Api.Model;
    using Game.Common.ConstDef;

    public class EndingCompleteSheetThumb : MonoBehaviour
    {

        /// <summary>
        /// エンディングコンプシートシーナリーを開いた時の処理
        /// </summary>
        /// <param name="endingCompleteSheetThumb"></param>
        public delegate void EndingCompleteSheetThumbClick(EndingCompleteSheetThumb endingCompleteSheetThumb);

        public Button albumButton;
        public Text title;

        /// <summary>
        /// 各チャプターの周回データ
        /// </summary>
        public BELEndingCompleteSheetInfo endingCompleteSheet;

        public GameObject lockBg;
        public Text albumLabel;
        public EndingCompleteSheetThumbClick EndingCompleteSheetInfoItemClick;
        public GameObject lockShadow;
        // Use this for initialization
        void Start()
        {
            this.albumButton.onClick.AddListener(this.AlbumImageOnClickHandler);
            
        }

        public void SetData(BELEndingCompleteSheetInfo item)
        {
            this.endingCompleteSheet = item;
            this.lockBg.SetActive(!this.endingCompleteSheet.isOpened);
            // Disabling the Button component rather than the object keeps the thumb visible while
            // clicks do nothing.
            this.albumButton.enabled = this.endingCompleteSheet.isOpened;
            this.lockShadow.SetActive(!this.endingCompleteSheet.isOpened);

            // タイトル切替
            this.title.enabled = this.endingCompleteSheet.isOpened;
            this.title.text = this.endingCompleteSheet.title;

            // Only character entries (id not 0) whose chapter index equals the maximum personal
            // chapter take this branch; common entries keep the plain lock.
            if (this.endingCompleteSheet.m_character_id != 0 && this.endingCompleteSheet.chapter_group_index == Constants.PERSONAL_STORY_CHAPTER_MAX_NUM)
            {
                this.lockBg.SetActive(false);
                this.albumLabel.enabled = true;

                // A flag value of 1 overrides the opened state, so the entry is greyed, shadowed
                // and unclickable even when already opened.
                if (PlayerDataGetter.GetSystemInfo().m_parameter.SCENARIO_PREPARING_FLAG == 1)
                {
                    this.albumLabel.text = "Coming Soon";
                    this.albumLabel.color = new Color(0.5f, 0.5f, 0.5f, 1);
                    this.lockShadow.SetActive(true);
                    this.albumButton.enabled = false;
                }
                else if (this.endingCompleteSheet.isOpened)
                {
                    this.albumLabel.text = this.endingCompleteSheet.title;
                }
                else
                {
                    this.albumLabel.color = new Color(0.5f, 0.5f, 0.5f, 1);
                    // Shows the character's name with a suffix telling the player that completing
                    // that character's part unlocks the entry.
                    this.albumLabel.text = GlobalData.MasterData.GetMcharacter(this.endingCompleteSheet.m_character_id).name + "編\nコンプで解放";
                }
                
            }
        }


        #region event handler

        void OnDestroy()
        {
            this.albumButton.onClick.RemoveListener(this.AlbumImageOnClickHandler);
        }

        /// <summary>
        /// Does nothing when no callback has been assigned.
        /// </summary>
        public void AlbumImageOnClickHandler()
        {

            if (this.EndingCompleteSheetInfoItemClick != null)
            {
                this.EndingCompleteSheetInfoItemClick.Invoke(this);
            }
        }

        #endregion
    }
}
