/*
 * Fills one ranking-list row from either fan-ranking data or talent-vote data, and opens a
 * matching detail modal when the avatar is tapped. SetRankingData and SetVoteData, also reached
 * through UpdateItem and UpdateVoteItem, store the entry and its ranking type, write the name,
 * formatted score and rank, choose a background sprite by rank and rebuild the avatar thumbnail
 * under avatarContainer. On click, the stored rankingType decides whether the stored RankingInfo
 * or VoteRanking is handed to a newly created detail prefab. The click listener is added in Start
 * and removed in OnDestroy, so a row can be refilled with new data without registering handlers
 * again.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api.Model;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Common.Scene;
using Game.Common.View;
using Game.Main.Avatar;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Ranking
{
    /// <summary>
    /// ランキングサム
    /// </summary>
    public class RankingThumb : MonoBehaviour
    {
        /// <summary>
        /// Receives the avatar thumbnail as its children and must carry a Button component, because
        /// Start and OnDestroy look that Button up to attach and detach the click handler.
        /// </summary>
        public GameObject avatarContainer;
        public Image rankingBgImage;
        public Text palyerName;
        public Text playerRankingValue;
        /// <summary>
        /// Visible only for ranks other than 1 to 3, because SetRankingNumBg hides it for those
        /// ranks.
        /// </summary>
        public Text rankingNumValue;
        public Text playerRankingText;


        /// <summary>
        /// Thumbnail built by the fan-ranking path, kept so the next SetRankingData call can
        /// destroy it before creating a new one.
        /// </summary>
        private GameObject avatarImageGameObject;
        /// <summary>
        /// Each fill method overwrites only its own field, and OnPointerClick picks whichever one
        /// matches rankingType to pass to the detail modal.
        /// </summary>
        private RankingInfo rankingInfo;
        private VoteRanking voteRanking;

        private RankingDataType rankingType;

        #region DataフィールドInit
        void Start()
        {
            // Registered once here rather than in the fill methods, so refilling the row does not
            // stack duplicate handlers.
            avatarContainer.GetComponent<Button>().onClick.AddListener(OnPointerClick);
        }

        /// <summary>
        /// ランキングデーターを設定
        /// </summary>
        /// <param name="rankingType"></param>
        /// <param name="rankingInfo"></param>
        public void SetRankingData(RankingDataType rankingType, RankingInfo rankingInfo)
        {
            // Stored before any UI update because the parameterless ShowAvatarImage builds the
            // thumbnail from this field, and OnPointerClick later passes it to the fans detail.
            this.rankingInfo = rankingInfo;
            this.rankingType = rankingType;

            // プレイヤー名称
            palyerName.text = rankingInfo.player.Name();

            // ランキングの値 = ファン数
            playerRankingValue.text = NumberFormat.NumberThreeSprite(rankingType == RankingDataType.MonthlyRankingData ? rankingInfo.month_experience_point : rankingInfo.total_experience_point);

            // ランキグ
            rankingNumValue.text = rankingInfo.rank.ToString();

            // ランキングのバックグラウンド
            SetRankingNumBg(rankingInfo.rank);

            // ランキングのテキスト
            playerRankingText.text = LanguageJP.RANKING_RANKINGLIST_FANSNUMTEXT;

            // プレイヤーアバター画像を表示取得
            ShowAvatarImage();
        }

        /// <summary>
        /// タレント投票ラービングデーターを設定
        /// </summary>
        /// <param name="rankingType"></param>
        /// <param name="voteRanking"></param>
        public void SetVoteData(RankingDataType rankingType, VoteRanking voteRanking)
        {
            // The type must be stored so OnPointerClick takes the vote branch and reads
            // voteRanking instead of rankingInfo.
            this.rankingType = rankingType;
            this.voteRanking = voteRanking;

            // プレイヤー名称
            palyerName.text = voteRanking.player_name;

            // ランキングの値 = タレント投票票数
            playerRankingValue.text = NumberFormat.NumberThreeSprite(voteRanking.vote_num);

            // ランキグ
            rankingNumValue.text = voteRanking.rank.ToString();

            // ランキングのバックグラウンド
            SetRankingNumBg(voteRanking.rank);

            // ランキングのテキスト
            playerRankingText.text = LanguageJP.RANKING_VOTERESULT_VOTENUMTEXT;

            // Copies the vote entry's avatar ids into a BELRankingAvatarImage so the
            // ShowAvatarImage overload can resolve them to image names through master data.
            BELRankingAvatarImage bELRankingAvatarImage = new BELRankingAvatarImage();
            bELRankingAvatarImage.m_character_group_id = voteRanking.m_character_group_id;
            bELRankingAvatarImage.selected_m_character_id = voteRanking.selected_m_character_id;
            bELRankingAvatarImage.character_1_body_m_avatar_material_id = voteRanking.character_1_body_m_avatar_material_id;
            bELRankingAvatarImage.character_1_face_m_avatar_material_id = voteRanking.character_1_face_m_avatar_material_id;
            bELRankingAvatarImage.character_1_making_m_avatar_material_id = voteRanking.character_1_making_m_avatar_material_id;
            bELRankingAvatarImage.background_m_avatar_material_id = voteRanking.background_m_avatar_material_id;
            bELRankingAvatarImage.effect_m_avatar_material_id = voteRanking.effect_m_avatar_material_id;
            bELRankingAvatarImage.logo_m_avatar_material_id = voteRanking.logo_m_avatar_material_id;

            // アバター表示画像を取得
            ShowAvatarImage(bELRankingAvatarImage);
        }

        /// <summary>
        /// ランキングのバックグラウンドを設定
        /// </summary>
        private void SetRankingNumBg(int renkNum)
        {
            // Ranks 1, 2 and 3 each get their own sprite and hide the numeric label, while any
            // other value, including 0 or a negative one, gets the default sprite with the label
            // shown. For example, rank 2 loads ranking_num_area_2 and hides rankingNumValue, and
            // rank 4 loads ranking_num_area_default and shows "4".
            switch (renkNum)
            {
                case 1:
                    rankingBgImage.sprite = PrefabImage.Get("Game/Main/Ranking/Prefab/Image/ranking_num_area_1");
                    rankingNumValue.gameObject.SetActive(false);
                    break;
                case 2:
                    rankingBgImage.sprite = PrefabImage.Get("Game/Main/Ranking/Prefab/Image/ranking_num_area_2");
                    rankingNumValue.gameObject.SetActive(false);
                    break;
                case 3:
                    rankingBgImage.sprite = PrefabImage.Get("Game/Main/Ranking/Prefab/Image/ranking_num_area_3");
                    rankingNumValue.gameObject.SetActive(false);
                    break;
                default:
                    rankingBgImage.sprite = PrefabImage.Get("Game/Main/Ranking/Prefab/Image/ranking_num_area_default");
                    // Re-enabled explicitly because an earlier fill of the same row with a
                    // top-three rank would have left the label hidden.
                    rankingNumValue.gameObject.SetActive(true);
                    break;
            }
            // Resizes the image to the pixel size of whichever sprite was just chosen.
            rankingBgImage.SetNativeSize();
        }
        #endregion

        #region クリック処理

        void OnPointerClick()
        {
            switch(rankingType)
            {
                case RankingDataType.MonthlyRankingData:
                case RankingDataType.TotalRankingData:
                    // ファンランキングモーダル状態へ
                    Transform pageTransform = SceneConstant.sceneContainer.pageContainer.FindChild("Ranking");
                    // The click is ignored only when a Ranking page is found and its canClick is
                    // false. If no such page exists, the modal opens anyway.
                    if (pageTransform != null)
                    {
                        if (pageTransform.GetComponent<Ranking>().canClick == false)
                        {
                            // Leaves the switch before the modal is created, so nothing opens.
                            break;
                        }
                    }
                    // Parented to the shared UI container rather than to this row, so the modal's
                    // lifetime does not depend on the list item.
                    GameObject rankingFansItemDetailObj = GameObjectFactory.Create("Game/Main/Ranking/Prefab/RankingFansItemDetail", SceneConstant.UIContainer.transform);
                    RankingFansItemDetail rankingFansItemDetail = rankingFansItemDetailObj.GetComponent<RankingFansItemDetail>();
                    rankingFansItemDetail.SetData(rankingInfo);
                    break;
                case RankingDataType.VoteRankingData:
                    // タレント投票ランキングモーダル状態へ
                    GameObject rankingVoteItemDetailObj = GameObjectFactory.Create("Game/Main/Ranking/Prefab/RankingVoteItemDetail", SceneConstant.UIContainer.transform);
                    RankingVoteItemDetail rankingVoteItemDetail = rankingVoteItemDetailObj.GetComponent<RankingVoteItemDetail>();
                    rankingVoteItemDetail.SetData(voteRanking);
                    break;
            }
        }
        #endregion

        #region アバター画像

        /// <summary>
        /// アバター画像を表示
        /// </summary>
        /// <param name="rankingAvatarImage"></param>
        private void ShowAvatarImage(BELRankingAvatarImage rankingAvatarImage)
        {
            // アバターキャラの画像
            string characterBodyImage = AvatarCharacterData.GetImageName(
                rankingAvatarImage.selected_m_character_id,
                MasterData.GetMAvatarMaterialImage(rankingAvatarImage.character_1_body_m_avatar_material_id));

            // Body, face and making names are each built from the selected character id combined
            // with the material's image list from master data.
            string characterFaceImage = AvatarCharacterData.GetImageName(
                rankingAvatarImage.selected_m_character_id,
                MasterData.GetMAvatarMaterialImage(rankingAvatarImage.character_1_face_m_avatar_material_id));

            string characterMakingImage = AvatarCharacterData.GetImageName(
                rankingAvatarImage.selected_m_character_id,
                MasterData.GetMAvatarMaterialImage(rankingAvatarImage.character_1_making_m_avatar_material_id));

            // 背景画像
            string backgroundImage;
            // An id of 0 stands for no material and yields an empty name. Any other id takes the
            // image_resource_name of the first image entry of that material.
            if (rankingAvatarImage.background_m_avatar_material_id == 0)
            {
                backgroundImage = string.Empty;
            }
            else
            {
                backgroundImage = MasterData.GetMAvatarMaterialImage(rankingAvatarImage.background_m_avatar_material_id)[0].image_resource_name;
            }

            // エフェクト画像
            string effectImage;
            // Same rule as the background: 0 gives an empty name, otherwise the first entry's
            // resource name is used.
            if (rankingAvatarImage.effect_m_avatar_material_id == 0)
            {
                effectImage = string.Empty;
            }
            else
            {
                effectImage = MasterData.GetMAvatarMaterialImage(rankingAvatarImage.effect_m_avatar_material_id)[0].image_resource_name;
            }

            // ロゴ画像
            string logoImage;
            // Same rule again for the logo layer.
            if (rankingAvatarImage.logo_m_avatar_material_id == 0)
            {
                logoImage = string.Empty;
            }
            else
            {
                logoImage = MasterData.GetMAvatarMaterialImage(rankingAvatarImage.logo_m_avatar_material_id)[0].image_resource_name;
            }

            // 既存のアバター画像を全部削除
            for (int i = avatarContainer.transform.childCount; i > 0; i--)
            {
                // Counting down from childCount removes every child, including a thumbnail left by
                // an earlier fan or vote fill. Unity's Destroy takes effect at the end of the
                // frame, so old and new children coexist until then.
                Destroy(avatarContainer.transform.GetChild(i - 1).gameObject);
            }
            AvatarData avatarData = new AvatarData(
                characterBodyImage,
                characterFaceImage,
                characterMakingImage,
                backgroundImage,
                effectImage,
                logoImage);
            // The returned object is not kept here, so the next vote fill removes it through the
            // child loop above.
            AvatarImage.CreateThumbnail(avatarData, avatarContainer);
        }

        /// <summary>
        /// アバター画像のリソースを取得
        /// </summary>
        private void ShowAvatarImage()
        {
            // 前ページで作成したアバター要素を破壊
            if (avatarImageGameObject != null)
            {
                // Only the thumbnail remembered from the previous fan fill is destroyed here.
                // Other children of avatarContainer stay in place.
                Destroy(avatarImageGameObject);
                avatarImageGameObject = null;
            }

            // Built straight from the RankingInfo, whereas the vote path resolves each image name
            // itself before constructing AvatarData.
            AvatarData avatarData = new AvatarData(rankingInfo);
            avatarImageGameObject = AvatarImage.CreateThumbnail(avatarData, avatarContainer);
        }
        #endregion

        #region システム
        void OnDestroy()
        {
            // Detaches the handler attached in Start so the Button keeps no reference to this
            // destroyed component.
            avatarContainer.GetComponent<Button>().onClick.RemoveListener(OnPointerClick);
        }
        #endregion


        #region インターフェースボタン
        public void UpdateItem(RankingDataType rankingType, RankingInfo rankingInfo)
        {
            // Refresh entry for fan rows, with the same effect as calling SetRankingData directly.
            SetRankingData(rankingType, rankingInfo);
        }

        public void UpdateVoteItem(RankingDataType rankingType, VoteRanking VoteRankingInfo)
        {
            // Refresh entry for vote rows, with the same effect as calling SetVoteData directly.
            SetVoteData(rankingType, VoteRankingInfo);
        }
        #endregion
    }
}
