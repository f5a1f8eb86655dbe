/*
 * Shows the current player's own avatar as soon as the object starts. Start reads the current
 * character group. Init then copies its ids into the static PlayerAvatarData fields, rebuilds the
 * shared AvatarData from the player's stored dictionaries and selected character, and draws it in
 * one of three modes.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using UnityEngine;

namespace Game.Common.MyAvatarImage
{
    public class PlayerAvatarImage : MonoBehaviour
    {
        public bool isThumbnail; //縮小するか
        public bool isTransition;//遷移か
        public PlayerCharacterGroup currentPlayerGroup; //今のキャラクター

        // Use this for initialization
        void Start()
        {
            currentPlayerGroup = PlayerDataGetter.GetCurrentPlayerCharacterGroup();

            Init();
        }

        /// <summary>
        /// アバターを初期化
        /// </summary>
        private void Init()
        {
            //更新
            PlayerAvatarData.player_character_group_id = PlayerDataGetter.GetPlayer().current_player_character_group_id;
            PlayerAvatarData.m_character_group_id = currentPlayerGroup.m_character_group_id;
            PlayerAvatarData.selected_m_character_id = currentPlayerGroup.selected_m_character_id;
            PlayerAvatarData.avatarData =
                new AvatarData(
                    PlayerDataGetter.GetPlayerAvatarDictionary(), 
                    PlayerDataGetter.GetPlayerItemDictionary(), 
                    PlayerDataGetter.GetPlayerDefaultAvatarDictionary(), 
                    PlayerDataGetter.GetCurrentSelectedPlayerCharacter());
            // isThumbnail wins when both flags are set; the transition mode applies only when
            // isThumbnail is false.
            if (isThumbnail) //縮小版
            {
                AvatarImage.CreateThumbnail(PlayerAvatarData.avatarData, gameObject);
            }
            else if (isTransition) //遷移用
            {
                GameObject transitionAvatar = AvatarImage.CreateTransition(PlayerAvatarData.avatarData, transform);
                // FindChild returns null when the path is missing, so the transition prefab must
                // contain Mask/Container/Background.
                transitionAvatar.transform.FindChild("Mask/Container/Background").gameObject.SetActive(false);
                // Invoke looks up the method by its string name, so renaming Suicide would stop
                // the self-destroy after one second.
                Invoke("Suicide", 1.0f);
            }
            else //通常版
            {
                AvatarImage.Create(PlayerAvatarData.avatarData, transform);
            }
        }

        public void Suicide()
        {
            Destroy(gameObject);
        }
    }
}
