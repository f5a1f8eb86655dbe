/*
 * Popup showing the local player's own fan ranking, opened by the ranking page's own-ranking
 * button. Start reads the player and the current ranking info from PlayerDataGetter, writes the
 * monthly and total fan counts, and shows ranks or a not-ranked text. It then builds an avatar
 * thumbnail from a parameterless AvatarData. Closing destroys the popup.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Util;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Ranking
{
    /// <summary>
    /// ファンの自分の詳細
    /// </summary>
    public class RankingFansOwnDetail : MonoBehaviour
    {
        public Button closeBtn;
        public GameObject avatarContainer;

        public Text playerName;
        public Text currentMonthFans;
        public Text currentMonthRanking;
        /// <summary>
        /// Unit label after the monthly rank; its text is replaced when the player has no monthly
        /// rank.
        /// </summary>
        public Text currentUnitText;
        public Text totalExps;
        public Text totalRanking;
        public Text totalUnitText;



        private GameObject avatarImageGameObject;

        #region DataフィールドInit
        void Start()
        {
            closeBtn.onClick.AddListener(CloseBtnClickHandler);

            // ユーザーデータ
            Player player = PlayerDataGetter.GetPlayer();
            // The name is built as first_name, a space, then last_name.
            playerName.text = player.first_name + " " + player.last_name;

            // ランキング情報
            CurrentGroupRankingInfo currentGroupRankingInfo = PlayerDataGetter.GetCurrentGroupRankingInfo();

            currentMonthFans.text = NumberFormat.NumberThreeSprite(currentGroupRankingInfo.month_experience_point);
            // A rank of 0 means unranked: the number is hidden and the unit label reads
            // RANKING_NOTRANKING. Example: month_rank 0 hides the number, while 1234 is shown in
            // NumberThreeSprite format.
            if (currentGroupRankingInfo.month_rank == 0)
            {
                currentMonthRanking.gameObject.SetActive(false);
                currentUnitText.text = LanguageJP.RANKING_NOTRANKING;
            }
            else
            {
                currentMonthRanking.text = NumberFormat.NumberThreeSprite(currentGroupRankingInfo.month_rank);
            }

            totalExps.text = NumberFormat.NumberThreeSprite(currentGroupRankingInfo.total_experience_point);
            // The same rule applies to the total rank and its own label.
            if (currentGroupRankingInfo.total_rank == 0)
            {
                totalRanking.gameObject.SetActive(false);
                totalUnitText.text = LanguageJP.RANKING_NOTRANKING;
            }
            else
            {
                totalRanking.text = NumberFormat.NumberThreeSprite(currentGroupRankingInfo.total_rank);
            }

            StartCoroutine(ShowAvatarImage());
        }

        /// <summary>
        /// アバター画像を表示
        /// </summary>
        private IEnumerator ShowAvatarImage()
        {
            // No ranking entry is passed here, unlike the detail for other players.
            avatarImageGameObject = AvatarImage.CreateThumbnail(new AvatarData(), avatarContainer);
            AvatarPhoto avatarPhoto = avatarImageGameObject.GetComponent<AvatarPhoto>();

            yield return 1;
        }
        #endregion

        #region クリック事象

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        private void CloseBtnClickHandler()
        {
            Destroy(gameObject);
        }

        void OnDestroy()
        {
            closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
        }
        #endregion
    }
}
