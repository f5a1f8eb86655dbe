/*
 * Dialog that enters the player in the current ranking vote with the avatar of their current
 * character group. Awake finds the group whose id matches the player's current group id and loads
 * the vote ranking info. Start builds a preview from that group's character at selectedPersonIndex
 * and wires the buttons. Confirming sends an entry request built from the same group; on success a
 * completion dialog opens and voteEntryFinish receives the vote info. The dialog destroys itself
 * whether or not the request succeeds. The avatar button closes the dialog and opens the avatar
 * screen instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Main.Avatar;
using Game.Common.GlobalData;
using Game.Common.Sound;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.MyAvatarImage;
using Game.Common.MasterEntities;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.Factory;
using Game.Common.Scene;

namespace Game.Main.Ranking
{
    public class RankingVoteEntryDlg : MonoBehaviour
    {
        /// <summary>
        /// Signature of the callback raised after a successful entry, carrying the vote ranking
        /// info read again from PlayerDataGetter.
        /// </summary>
        public delegate void VoteEntryFinishDelegate(VoteRankingInfo voteRankingInfo);
        /// <summary>
        /// 头像容器
        /// </summary>
        public GameObject avatarContainer;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public Button closeBtn;

        /// <summary>
        /// 参加投票按钮
        /// </summary>
        public Button entryConfirmBtn;

        /// <summary>
        /// 去变头像按钮
        /// </summary>
        public Button gotoJaketMakingBtn;

        /// <summary>
        /// 头像father_game_object
        /// </summary>
        private GameObject avatarImageGameObject;

        /// <summary>
        /// 投票活动信息
        /// </summary>
        VoteRankingInfo voteRankingInfo;

        /// <summary>
        /// 当前character表
        /// </summary>
        private PlayerCharacterGroup currentPlayerCharacterGroup;

        /// <summary>
        /// 相当于头像上面人
        /// </summary>
        private MCharacter characterA;
        /// <summary>
        /// 相当于旁边的人
        /// </summary>
        private MCharacter characterB;

        /// <summary>
        /// Index into the group's player_character_list used for both the preview and the entry
        /// body; Awake sets it to 0 and nothing here changes it.
        /// </summary>
        private int selectedPersonIndex;

        /// <summary>
        /// Image resource names collected in Start and passed to AvatarData for the preview.
        /// </summary>
        private string bodyName;
        private string faceName;
        private string makingName;
        private string backgroundName;
        private string effectName;
        private string logoName;

        public VoteEntryFinishDelegate voteEntryFinish;

        void Awake()
        {
            // Every group is checked, so if several share the current id, the last one enumerated
            // is kept.
            foreach (KeyValuePair<int, PlayerCharacterGroup> kvp in PlayerDataGetter.GetPlayerCharacterGroupDictionary())
            {
                if (kvp.Value.id == PlayerDataGetter.GetPlayer().current_player_character_group_id)
                {
                    currentPlayerCharacterGroup = kvp.Value;
                }
            }

            selectedPersonIndex = 0;
            voteRankingInfo = PlayerDataGetter.GetVoteRankingInfo();
        }

        void Start()
        {
            closeBtn.onClick.AddListener(CloseBtnClickHandler);
            entryConfirmBtn.onClick.AddListener(EntryConfirmBtnClickHandler);
            gotoJaketMakingBtn.onClick.AddListener(GotoAvatarMakingBtnClickHandler);

            //初始化头像
            PlayerCharacter player = currentPlayerCharacterGroup.player_character_list[selectedPersonIndex];
            characterA = MasterData.GetMcharacter(currentPlayerCharacterGroup.player_character_list[selectedPersonIndex].m_character_id);
            // Body, face and make-up names combine the character id with the images of that part's
            // material.
            bodyName = AvatarCharacterData.GetImageName(player.m_character_id, MasterData.GetMAvatarMaterialImage(player.body_m_avatar_material_id));
            faceName = AvatarCharacterData.GetImageName(player.m_character_id, MasterData.GetMAvatarMaterialImage(player.face_m_avatar_material_id));
            makingName = AvatarCharacterData.GetImageName(player.m_character_id, MasterData.GetMAvatarMaterialImage(player.making_m_avatar_material_id));
            // A material id of 0 means no background; otherwise the first image of the material
            // gives the resource name. Effect and logo below follow the same rule.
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
            // The preview is created under avatarContainer at 95 percent scale, with the avatar
            // background shown.
            avatarImageGameObject = AvatarImage.Create(avatarData, avatarContainer.transform);
            avatarImageGameObject.transform.localScale = new UnityEngine.Vector3(0.95f, 0.95f, 0.95f);
            AvatarPhoto avatarPhoto = avatarImageGameObject.GetComponent<AvatarPhoto>();
            avatarPhoto.ShowAvatarBg(true);
        }
        private void CloseBtnClickHandler()
        {
            Destroy(gameObject);
        }

        private void EntryConfirmBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);

            // The body carries the group id and selected character, the three part materials of
            // the character at selectedPersonIndex, and the group-wide background, logo and effect
            // ids.
            BELVoteRankingEntryBody body = new BELVoteRankingEntryBody();
            body.m_ranking_id = voteRankingInfo.m_ranking_id;
            body.m_character_group_id = currentPlayerCharacterGroup.m_character_group_id;
            body.selected_m_character_id = currentPlayerCharacterGroup.selected_m_character_id;
            body.character_1_body_m_avatar_material_id = currentPlayerCharacterGroup.player_character_list[selectedPersonIndex].body_m_avatar_material_id;
            body.character_1_face_m_avatar_material_id = currentPlayerCharacterGroup.player_character_list[selectedPersonIndex].face_m_avatar_material_id;
            body.character_1_making_m_avatar_material_id = currentPlayerCharacterGroup.player_character_list[selectedPersonIndex].making_m_avatar_material_id;
            body.background_m_avatar_material_id = currentPlayerCharacterGroup.background_m_avatar_material_id;
            body.logo_m_avatar_material_id = currentPlayerCharacterGroup.logo_m_avatar_material_id;
            body.effect_m_avatar_material_id = currentPlayerCharacterGroup.effect_m_avatar_material_id;

            // The request component is attached to this dialog's object, so the Destroy in
            // VoteRankingEntryFinish removes it too.
            BELRankingVoteEntryLogic rankingLogic = gameObject.AddComponent<BELRankingVoteEntryLogic>() as BELRankingVoteEntryLogic;
            rankingLogic.rankingEntryBody = body;
            rankingLogic.functionDel = VoteRankingEntryFinish;
            rankingLogic.launch = true;
        }

        private void VoteRankingEntryFinish(bool succeed,object obj)
        {
            if(succeed)
            {
                GameObject dialogGameObject = GameObjectFactory.Create("Game/Main/Ranking/Prefab/VoteJionFinishDlg",SceneConstant.UIContainer.transform);
                VoteJionFinishDlg dlg = dialogGameObject.GetComponent<VoteJionFinishDlg>();
                dlg.SetData(PlayerDataGetter.GetVoteRankingInfo());

                // Subscribing is optional; subscribers get the vote info as PlayerDataGetter holds
                // it once the request is done.
                if(voteEntryFinish != null)
                {
                    voteEntryFinish(PlayerDataGetter.GetVoteRankingInfo());
                }
            }
            
            // This also runs on failure, so a failed entry just closes the dialog with no message
            // from this code.
            Destroy(gameObject);
        }

        //换头像
        private void GotoAvatarMakingBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);
            // Destroy takes effect at the end of the frame, so the next line still runs and pushes
            // the avatar screen onto the page container.
            Destroy(gameObject);
            StackViewFactory.Create("Game/Main/Avatar/Prefab/Avatar", SceneConstant.sceneContainer.pageContainer);
        }
    }
}
