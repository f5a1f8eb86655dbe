/*
 * Popup showing the player's own standing in the vote ranking: full name, vote count, rank and
 * avatar. Awake loads the current character group and works out which of its characters is the
 * selected one. Start fills the texts from the player's own vote info. It then starts a coroutine
 * that builds the avatar from the selected character. A rank of 0 is shown as not ranked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Main.Avatar;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Common.MasterEntities;
using Game.Util;
using Game.Common.Api.Model;
using Game.Common.GlobalData;

namespace Game.Main.Ranking
{
    public class RankingVoteOwnDetail : MonoBehaviour
    {
        public Button closeBtn;
        public GameObject avatarContainer;

        public Text playerName;
        public Text voteRankingNumValue;
        public Text voteRankingValue;
        public Text voteUnit;
        /// <summary>
        /// 头像father_game_object
        /// </summary>
        private GameObject avatarImageGameObject;

        private PlayerCharacterGroup currentPlayerCharacterGroup;
        /// <summary>
        /// Index of the selected character in player_character_list; rightPersonIndex holds the
        /// other index.
        /// </summary>
        private int leftPersonIndex;
        private int rightPersonIndex;

        void Awake()
        {
            currentPlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(PlayerDataGetter.GetPlayerCharacterGroupDictionary());

            // Uses the first two entries. If the first character is the selected one the indices
            // are 0 and 1, otherwise 1 and 0. For example, a selected id equal to entry 1's id
            // gives left 1, right 0.
            if(currentPlayerCharacterGroup.selected_m_character_id == currentPlayerCharacterGroup.player_character_list[0].m_character_id)
            {
                leftPersonIndex = 0;
                rightPersonIndex = 1;
            }
            else
            {
                leftPersonIndex = 1;
                rightPersonIndex = 0;
            }
        }

        void Start()
        {
            closeBtn.onClick.AddListener(CloseBtnClickHandler);

            OneselfVoteRankingInfo oneSelfVoteInfo = PlayerDataGetter.GetOneSelfVoteRankingInfo();
            Player player = PlayerDataGetter.GetPlayer();
            playerName.text = player.first_name + " " + player.last_name;
            // The vote count and the rank both go through NumberFormat.NumberThreeSprite before
            // display.
            voteRankingNumValue.text = NumberFormat.NumberThreeSprite(oneSelfVoteInfo.vote_num);

            // Rank 0 means no rank yet: the rank number is hidden and the unit text shows the
            // not-ranked label instead.
            if(oneSelfVoteInfo.rank == 0)
            {
                voteRankingValue.gameObject.SetActive(false);
                voteUnit.text = LanguageJP.RANKING_NOTRANKING;
            }
            else
            {
                voteRankingValue.text = NumberFormat.NumberThreeSprite(oneSelfVoteInfo.rank);
            }
            

            StartCoroutine(ShowAvatarImage());
        }

        /// <summary>
        /// Everything before the yield runs inside the StartCoroutine call, so the avatar exists
        /// when Start returns; the coroutine ends on a later frame.
        /// </summary>
        private IEnumerator ShowAvatarImage()
        {
            string backgroundName;
            string effectName;
            string logoName;
            string faceName;

             //初始化头像
            PlayerCharacter leftPlayer = currentPlayerCharacterGroup.player_character_list[leftPersonIndex];
            MCharacter characterA = MasterData.GetMcharacter(currentPlayerCharacterGroup.player_character_list[leftPersonIndex].m_character_id);
            // Part images come from the selected character at leftPersonIndex; background, effect
            // and logo come from the group and stay empty when their id is 0.
            string bodyName = AvatarCharacterData.GetImageName(leftPlayer.m_character_id, MasterData.GetMAvatarMaterialImage(leftPlayer.body_m_avatar_material_id));
            faceName = AvatarCharacterData.GetImageName(leftPlayer.m_character_id, MasterData.GetMAvatarMaterialImage(leftPlayer.face_m_avatar_material_id));
            string makingName = AvatarCharacterData.GetImageName(leftPlayer.m_character_id, MasterData.GetMAvatarMaterialImage(leftPlayer.making_m_avatar_material_id));
            if (currentPlayerCharacterGroup.background_m_avatar_material_id == 0)
            {
                backgroundName = string.Empty;
            }
            else
            {
                backgroundName = MasterData.GetMAvatarMaterialImage(currentPlayerCharacterGroup.background_m_avatar_material_id)[0].image_resource_name;
            }
            if (currentPlayerCharacterGroup.effect_m_avatar_material_id == 0)
            {
                effectName = string.Empty;
            }
            else
            {
                effectName = MasterData.GetMAvatarMaterialImage(currentPlayerCharacterGroup.effect_m_avatar_material_id)[0].image_resource_name;
            }
            if (currentPlayerCharacterGroup.logo_m_avatar_material_id == 0)
            {
                logoName = string.Empty;
            }
            else
            {
                logoName = MasterData.GetMAvatarMaterialImage(currentPlayerCharacterGroup.logo_m_avatar_material_id)[0].image_resource_name;
            }

            AvatarData avatarData = new AvatarData(bodyName, faceName, makingName, backgroundName, effectName, logoName);
            avatarImageGameObject = AvatarImage.Create(avatarData, avatarContainer.transform);
            // Scaled to 88 percent with the avatar background shown.
            avatarImageGameObject.transform.localScale = new UnityEngine.Vector3(0.88f, 0.88f, 0.88f);
            AvatarPhoto avatarPhoto = avatarImageGameObject.GetComponent<AvatarPhoto>();
            avatarPhoto.ShowAvatarBg(true);

            yield return 1;
        }

        private void CloseBtnClickHandler()
        {
            Destroy(gameObject);
        }

        void OnDestroy()
        {
            // Removes the listener added in Start.
            closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
        }
    }
}
