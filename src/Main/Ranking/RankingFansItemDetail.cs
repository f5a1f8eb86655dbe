/*
 * Popup showing one other player's fan ranking entry, created by RankingThumb, which calls SetData
 * with the selected entry. SetData fills the name, the selected character's level and the total
 * and monthly fan counts, formatted with NumberThreeSprite, then starts a coroutine that builds
 * the avatar thumbnail. The close button destroys the popup.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.MyAvatarImage;
using Game.Util;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Ranking
{
    /// <summary>
    /// ファンランキング単位の詳細
    /// </summary>
    public class RankingFansItemDetail : MonoBehaviour
    {
        public Button closeBtn;
        public GameObject avatarContainer;

        public Text playerName;
        public Text characterLevel;
        public Text totalExpsValue;
        public Text currentFansValue;


        private GameObject avatarImageGameObject;
        /// <summary>
        /// Kept so the avatar coroutine can build its AvatarData from the same entry.
        /// </summary>
        private RankingInfo rankingInfo;
        private PlayerCharacter playerCharacter;
        private MCharacter mCharacter;

        #region DataフィールドInit
        void Start()
        {
            closeBtn.onClick.AddListener(CloseBtnClickHandler);
        }

        public void SetData(RankingInfo rankingInfo)
        {
            this.rankingInfo = rankingInfo;
            // Level comes from the character selected within the entry's character group, not from
            // the player.
            playerCharacter = rankingInfo.player_character_group.SelectedPlayerCharacter();
            mCharacter = playerCharacter.MCharacter;

            // プレイヤー名称
            playerName.text = rankingInfo.player.Name();

            // プレイヤーレベル
            characterLevel.text = NumberFormat.NumberThreeSprite(playerCharacter.level);

            // 総ファン数
            totalExpsValue.text = NumberFormat.NumberThreeSprite(rankingInfo.total_experience_point);

            // 今月のファン数
            currentFansValue.text = NumberFormat.NumberThreeSprite(rankingInfo.month_experience_point);



            StartCoroutine(GetAvatarImageSource());
        }

        /// <summary>
        /// アバター画像類を取得
        /// </summary>
        private IEnumerator GetAvatarImageSource()
        {
            // Thumbnail is placed under avatarContainer from the entry's own avatar data.
            avatarImageGameObject = AvatarImage.CreateThumbnail(new AvatarData(rankingInfo), avatarContainer);
            AvatarPhoto avatarPhoto = avatarImageGameObject.GetComponent<AvatarPhoto>();

            yield return 1;
        }
        #endregion

        #region ボタンイベント

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        private void CloseBtnClickHandler()
        {
            // The popup is removed by destroying its whole GameObject; OnDestroy then detaches the
            // listener.
            Destroy(gameObject);
        }
        #endregion

        #region システム
        void OnDestroy()
        {
            closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
        }
        #endregion
    }
}
