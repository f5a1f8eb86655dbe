/*
 * Shows one entry player in the vote list as a name and avatar, and lets the player tap the avatar
 * to start voting for them. SetData stores the entry, copies its avatar material ids into a
 * BELRankingAvatarImage, and builds the avatar at 90% scale. Tapping the Button on avatarContainer
 * opens a VoteConfirmDlg seeded with the same entry. When that dialog confirms, the entry is
 * handed back out through confirmClicked. SetData must run before the first tap, or the dialog
 * receives a null entry.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Popup;
using Game.Common.Api.Model;
using Game.Common.Cache;
using Game.Common.GlobalData;
using Game.Common.Api.BusinessEntities;
using Game.Common.MyAvatarImage;
using Game.Main.Avatar;
using obj = Game.Common.Cache.ObjectCache;
using Game.Common.ConstDef;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Cache;
using Game.Util;
using Game.Common.Data;
using DG.Tweening;
using Game.Common.Language;
using Game.Common.View;
using Game.Common.Module;
using Game.Common.Factory;
using Game.Common.Sound;
using Game.Common.Scene;

namespace Game.Main.Ranking
{
    public class RankingVoteThumb : MonoBehaviour {
        public Text playerName;
        public GameObject avatarContainer;
        GameObject avatarImageGameObject;
        private EntryPlayer entryPlayer;
        /// <summary>
        /// This is set by whatever owns the thumbnail. If it is left null, a confirmed vote is
        /// swallowed here.
        /// </summary>
        public VoteConfirmDlg.ConfirmClickDelegate confirmClicked;

        void Start(){
            VoteRankingInfo rankInfo = PlayerDataGetter.GetVoteRankingInfo ();
            // This requires a Button component on avatarContainer, so the whole avatar area acts
            // as the tap target.
            avatarContainer.GetComponent<Button> ().onClick.AddListener (OnPointerClick);
        }

		public void SetData(EntryPlayer entryPlayer){
			this.entryPlayer = entryPlayer;
			playerName.text = entryPlayer.player_name;
			// Only the fields needed to draw the avatar are copied from the entry into the image
			// descriptor.
			BELRankingAvatarImage rankingAvatarImage = new BELRankingAvatarImage ();
			rankingAvatarImage.m_character_group_id = entryPlayer.m_character_group_id;
			rankingAvatarImage.selected_m_character_id = entryPlayer.selected_m_character_id;
			rankingAvatarImage.character_1_body_m_avatar_material_id = entryPlayer.character_1_body_m_avatar_material_id;
			rankingAvatarImage.character_1_face_m_avatar_material_id = entryPlayer.character_1_face_m_avatar_material_id;
			rankingAvatarImage.character_1_making_m_avatar_material_id = entryPlayer.character_1_making_m_avatar_material_id;
			rankingAvatarImage.background_m_avatar_material_id = entryPlayer.background_m_avatar_material_id;
			rankingAvatarImage.effect_m_avatar_material_id = entryPlayer.effect_m_avatar_material_id;
			rankingAvatarImage.logo_m_avatar_material_id = entryPlayer.logo_m_avatar_material_id;
			ShowAvatarImage (rankingAvatarImage); 
        }
        void ShowAvatarImage(BELRankingAvatarImage rankingAvatarImage){ 
			// Body, face and making are resolved from the selected character id together with each
			// material's image list.
			string characterBody = AvatarCharacterData.GetImageName (rankingAvatarImage.selected_m_character_id, Game.Common.GlobalData.MasterData.GetMAvatarMaterialImage (rankingAvatarImage.character_1_body_m_avatar_material_id));
			string characterFace = AvatarCharacterData.GetImageName (rankingAvatarImage.selected_m_character_id, Game.Common.GlobalData.MasterData.GetMAvatarMaterialImage (rankingAvatarImage.character_1_face_m_avatar_material_id));
			string characterMaking = AvatarCharacterData.GetImageName (rankingAvatarImage.selected_m_character_id, Game.Common.GlobalData.MasterData.GetMAvatarMaterialImage (rankingAvatarImage.character_1_making_m_avatar_material_id));
			string background;
			// A material id of 0 means the layer is absent and is passed as an empty string. Any
			// other id uses the image_resource_name of the first image in that material's list.
			if (rankingAvatarImage.background_m_avatar_material_id == 0) {
				background = string.Empty;
			} else {
                background = Game.Common.GlobalData.MasterData.GetMAvatarMaterialImage (rankingAvatarImage.background_m_avatar_material_id) [0].image_resource_name;
			}
			string effect;
			if (rankingAvatarImage.effect_m_avatar_material_id == 0) {
				effect = string.Empty;
			} else {
				effect = Game.Common.GlobalData.MasterData.GetMAvatarMaterialImage (rankingAvatarImage.effect_m_avatar_material_id) [0].image_resource_name;
			}
			string logo;
			if (rankingAvatarImage.logo_m_avatar_material_id == 0) {
				logo = string.Empty;
			} else {
				logo = Game.Common.GlobalData.MasterData.GetMAvatarMaterialImage (rankingAvatarImage.logo_m_avatar_material_id) [0].image_resource_name;
			}
            AvatarData avatarData = new AvatarData (characterBody, characterFace, characterMaking, background, effect, logo);
			// Each call creates a new avatar object under avatarContainer. This method does not
			// remove an earlier one.
			avatarImageGameObject = AvatarImage.Create (avatarData, avatarContainer.transform);
			avatarImageGameObject.transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
        }

        public void OnPointerClick(){
            GameObject obj = GameObjectFactory.Create ("Game/Main/Ranking/Prefab/VoteConfirmDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);
            VoteConfirmDlg cs = obj.GetComponent<VoteConfirmDlg> ();
            cs.SetData (entryPlayer);
            // The dialog's confirm is routed through VoteConfirmDlgConfrimBtnClick instead of
            // directly to confirmClicked. This means the thumb's delegate is read at confirm time,
            // so a change made after the dialog opened still takes effect.
            cs.confirmClicked = VoteConfirmDlgConfrimBtnClick;
        }

        void VoteConfirmDlgConfrimBtnClick(EntryPlayer entry){
            if (confirmClicked != null) {
                confirmClicked (entry);
            }
        }

        /// <summary>
        /// This mirrors the listener added in Start and also needs the Button on avatarContainer.
        /// </summary>
        void OnDestroy(){
            avatarContainer.GetComponent<Button> ().onClick.RemoveListener (OnPointerClick);
        }
    }
}
