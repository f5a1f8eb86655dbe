/*
 * Popup showing another player's vote ranking entry: their name and a composed avatar. The caller
 * passes a VoteRanking record to SetData. SetData copies the record's avatar fields into a
 * BELRankingAvatarImage and hands it to ShowAvatarImage. ShowAvatarImage looks up image resource
 * names in master data and creates the avatar under avatarContainer. The close button destroys the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Main.Avatar;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;
using Game.Common.MyAvatarImage;
using Game.Common.Api.Model;

namespace Game.Main.Ranking
{
    public class RankingVoteItemDetail : MonoBehaviour
    {
        public Button closeBtn;
        public GameObject avatarContainer;
        public Text playerName;

        /// <summary>
        /// 头像father_game_object
        /// </summary>
        private GameObject avatarImageGameObject;

        void Start()
        {
            closeBtn.onClick.AddListener(CloseBtnClickHandler);
        }

        /// <summary>
        /// The opener calls this to fill the popup. The avatar comes from the record's selected
        /// character and its material ids, not from the local player's data.
        /// </summary>
        public void SetData(VoteRanking voteRanking)
        {
            this.playerName.text = voteRanking.player_name;
            
            BELRankingAvatarImage rankingAvatarImage = new BELRankingAvatarImage();
            rankingAvatarImage.m_character_group_id = voteRanking.m_character_group_id;
            rankingAvatarImage.selected_m_character_id = voteRanking.selected_m_character_id;
            rankingAvatarImage.character_1_body_m_avatar_material_id = voteRanking.character_1_body_m_avatar_material_id;
            rankingAvatarImage.character_1_face_m_avatar_material_id = voteRanking.character_1_face_m_avatar_material_id;
            rankingAvatarImage.character_1_making_m_avatar_material_id = voteRanking.character_1_making_m_avatar_material_id;
            rankingAvatarImage.background_m_avatar_material_id = voteRanking.background_m_avatar_material_id;
            rankingAvatarImage.effect_m_avatar_material_id = voteRanking.effect_m_avatar_material_id;
            rankingAvatarImage.logo_m_avatar_material_id = voteRanking.logo_m_avatar_material_id;

            ShowAvatarImage(rankingAvatarImage);
        }

        /// <summary>
        /// 显示头像
        /// </summary>
        private void ShowAvatarImage(BELRankingAvatarImage rankingAvatarImage)
        {
            // Body, face and make-up names combine the selected character id with that part's
            // material images. Background, effect and logo take the first image of their material,
            // or stay empty when the id is 0.
            string backgroundName;
            string effectName;
            string logoName;
             //初始化头像
            string bodyName = AvatarCharacterData.GetImageName(rankingAvatarImage.selected_m_character_id, MasterData.GetMAvatarMaterialImage(rankingAvatarImage.character_1_body_m_avatar_material_id));
            string faceName = AvatarCharacterData.GetImageName(rankingAvatarImage.selected_m_character_id, MasterData.GetMAvatarMaterialImage(rankingAvatarImage.character_1_face_m_avatar_material_id));
            string makingName = AvatarCharacterData.GetImageName(rankingAvatarImage.selected_m_character_id, MasterData.GetMAvatarMaterialImage(rankingAvatarImage.character_1_making_m_avatar_material_id));
            if (rankingAvatarImage.background_m_avatar_material_id == 0)
            {
                backgroundName = string.Empty;
            }
            else
            {
                backgroundName = MasterData.GetMAvatarMaterialImage(rankingAvatarImage.background_m_avatar_material_id)[0].image_resource_name;
            }
            if (rankingAvatarImage.effect_m_avatar_material_id == 0)
            {
                effectName = string.Empty;
            }
            else
            {
                effectName = MasterData.GetMAvatarMaterialImage(rankingAvatarImage.effect_m_avatar_material_id)[0].image_resource_name;
            }
            if (rankingAvatarImage.logo_m_avatar_material_id == 0)
            {
                logoName = string.Empty;
            }
            else
            {
                logoName = MasterData.GetMAvatarMaterialImage(rankingAvatarImage.logo_m_avatar_material_id)[0].image_resource_name;
            }

            AvatarData avatarData = new AvatarData(bodyName, faceName, makingName, backgroundName, effectName, logoName);
            // Created at 90 percent scale with the avatar background turned on.
            avatarImageGameObject = AvatarImage.Create(avatarData, avatarContainer.transform);
            avatarImageGameObject.transform.localScale = new UnityEngine.Vector3(0.9f, 0.9f, 0.9f);
            AvatarPhoto avatarPhoto = avatarImageGameObject.GetComponent<AvatarPhoto>();
            avatarPhoto.ShowAvatarBg(true);
        }

        private void CloseBtnClickHandler()
        {
            // Destroying the object also triggers OnDestroy, which removes the close listener.
            Destroy(gameObject);
        }

        void OnDestroy()
        {
            // Removes the listener added in Start.
            closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
        }
    }
}
