/*
 * Builds the layer-number-to-image-name map an avatar picture is drawn from. Avatars come from
 * player data (own, ranking or guest) or from plain image names on fixed layers. With player data,
 * default materials are laid down first and equipped items overwrite them layer by layer.
 * GetAvatarLayerDictionary then places the selected character's body, face and makeup beneath
 * those materials and emits each material once, at its lowest layer. SetPlayerItems can swap
 * equipped items later without reloading the defaults.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;

namespace Game.Common.MyAvatarImage
{
    /// <summary>
    /// アバターの中身。レイヤー番号ごとの素材と、着ているキャラクター
    /// </summary>
    public class AvatarData
    {
        // 画像名だけで作るアバターのレイヤー番号 (AvatarPhotoは100を背景、400を自前の層に使う)
        public const int BACKGROUND_LAYER = 100;
        public const int BODY_LAYER = 1600;
        public const int FACE_LAYER = 1700;
        public const int MAKING_LAYER = 1800;
        public const int EFFECT_LAYER = 2000;
        public const int LOGO_LAYER = 2100;

        /// <summary>
        /// レイヤー番号 -> 素材 (初期アバターと装備中アイテム)
        /// </summary>
        public Dictionary<int, MAvatarMaterial> avatarMaterialDictionary = new Dictionary<int, MAvatarMaterial>();

        public PlayerCharacter choicePlayerCharacter;

        /// <summary>
        /// Kept from Init so SetPlayerItems can rebuild the base layers each time the items change.
        /// </summary>
        private List<MAvatarMaterial> defaultMaterialList = new List<MAvatarMaterial>();

        /// <summary>
        /// Non-null only after the image-name constructor, which makes GetAvatarLayerDictionary
        /// return a copy of it.
        /// </summary>
        private Dictionary<int, string> imageNameDictionary;

        /// <summary>
        /// 自分の今のアバター
        /// </summary>
        public AvatarData()
            : this(PlayerDataGetter.GetPlayerAvatarDictionary(), PlayerDataGetter.GetPlayerItemDictionary(), PlayerDataGetter.GetPlayerDefaultAvatarDictionary(), PlayerDataGetter.GetCurrentSelectedPlayerCharacter())
        {
        }

        public AvatarData(Dictionary<int, PlayerAvatar> playerAvatarDictionary, Dictionary<int, PlayerItem> playerItemDictionary, Dictionary<int, PlayerDefaultAvatar> playerDefaultAvatarDictionary, PlayerCharacter playerCharacter)
        {
            Init(playerAvatarDictionary.Values, playerItemDictionary.Values, playerDefaultAvatarDictionary.Values, playerCharacter);
        }

        public AvatarData(RankingInfo rankingInfo)
        {
            PlayerCharacter playerCharacter = null;
            // There is no break, so the last matching character wins. If none matches, it stays
            // null and the avatar uses character id 0 with no body, face or makeup layer.
            foreach (PlayerCharacter character in rankingInfo.player_character_list)
            {
                if (character.m_character_id == rankingInfo.player_character_group.selected_m_character_id)
                {
                    playerCharacter = character;
                }
            }
            Init(rankingInfo.player_avatar_list, rankingInfo.player_item_list, rankingInfo.player_default_avatar_list, playerCharacter);
        }

        public AvatarData(GuestPlayer guestPlayer)
        {
            Init(guestPlayer.player_avatar_list, guestPlayer.player_item_list, guestPlayer.player_default_avatar_list, guestPlayer.SelectedPlayerCharacter());
        }

        /// <summary>
        /// 画像名で作るアバター。空の名前の層は出さない
        /// </summary>
        public AvatarData(string bodyName, string faceName, string makingName, string backgroundName, string effectName, string logoName)
        {
            imageNameDictionary = new Dictionary<int, string>();
            AddImageName(BACKGROUND_LAYER, backgroundName);
            AddImageName(BODY_LAYER, bodyName);
            AddImageName(FACE_LAYER, faceName);
            AddImageName(MAKING_LAYER, makingName);
            AddImageName(EFFECT_LAYER, effectName);
            AddImageName(LOGO_LAYER, logoName);
        }

        private void Init(IEnumerable<PlayerAvatar> playerAvatars, IEnumerable<PlayerItem> playerItems, IEnumerable<PlayerDefaultAvatar> playerDefaultAvatars, PlayerCharacter playerCharacter)
        {
            choicePlayerCharacter = playerCharacter;
            foreach (PlayerDefaultAvatar defaultAvatar in playerDefaultAvatars)
            {
                defaultMaterialList.Add(defaultAvatar.MAvatarMaterial);
            }

            List<PlayerItem> usingItems = new List<PlayerItem>();
            // Keeps only items whose id matches some avatar entry. An item referenced by two
            // entries is added twice, and AddMaterial's overwriting makes that harmless.
            foreach (PlayerAvatar playerAvatar in playerAvatars)
            {
                foreach (PlayerItem playerItem in playerItems)
                {
                    if (playerItem.id == playerAvatar.player_item_id)
                    {
                        usingItems.Add(playerItem);
                    }
                }
            }
            SetPlayerItems(usingItems);
        }

        private void AddImageName(int layer, string name)
        {
            // A null or empty name adds no layer, so that layer is simply absent from the result.
            if (!string.IsNullOrEmpty(name))
            {
                imageNameDictionary.Add(layer, name);
            }
        }

        /// <summary>
        /// 装備中のアイテムを入れ替える。初期アバターの上に重ねる
        /// </summary>
        public void SetPlayerItems(List<PlayerItem> playerItems)
        {
            // A fresh dictionary is built each time, so items from an earlier call never linger.
            avatarMaterialDictionary = new Dictionary<int, MAvatarMaterial>();
            foreach (MAvatarMaterial material in defaultMaterialList)
            {
                AddMaterial(avatarMaterialDictionary, material);
            }
            // Items come after the defaults, so an equipped item replaces the default on every
            // layer they share.
            foreach (PlayerItem playerItem in playerItems)
            {
                AddMaterial(avatarMaterialDictionary, playerItem.MAvatarMaterial);
            }
        }

        private static void AddMaterial(Dictionary<int, MAvatarMaterial> dictionary, MAvatarMaterial material)
        {
            // A material spanning several layers is entered under each of them; a later material
            // on the same layer replaces the earlier one.
            foreach (int layer in material.LayerIndexList)
            {
                dictionary[layer] = material;
            }
        }

        /// <summary>
        /// レイヤー番号 -> 画像名。素材はいちばん下のレイヤーに一枚だけ描く
        /// キャラクターの体、顔、メイクの上に着ている素材を重ねる（エフェクト、ロゴ、背景の画像はキャラクター0）
        /// </summary>
        public Dictionary<int, string> GetAvatarLayerDictionary()
        {
            if (imageNameDictionary != null)
            {
                // Returns a copy, so callers can change the result without touching this object.
                return new Dictionary<int, string>(imageNameDictionary);
            }

            Dictionary<int, MAvatarMaterial> materials = new Dictionary<int, MAvatarMaterial>();
            int characterId = 0;
            if (choicePlayerCharacter != null)
            {
                characterId = choicePlayerCharacter.m_character_id;
                foreach (int materialId in new int[] { choicePlayerCharacter.body_m_avatar_material_id, choicePlayerCharacter.face_m_avatar_material_id, choicePlayerCharacter.making_m_avatar_material_id })
                {
                    // An id of 0 means that slot has no material, so it is skipped.
                    if (materialId != 0)
                    {
                        AddMaterial(materials, MasterData.GetMAvatarMaterial(materialId));
                    }
                }
            }
            // Equipped and default materials overwrite the character's own base parts on any layer
            // they share.
            foreach (KeyValuePair<int, MAvatarMaterial> pair in avatarMaterialDictionary)
            {
                materials[pair.Key] = pair.Value;
            }

            Dictionary<int, string> layers = new Dictionary<int, string>();
            List<int> drawnMaterialIds = new List<int>();
            List<int> layerKeys = new List<int>(materials.Keys);
            // Ascending order makes the first entry seen for each material its lowest layer; e.g.
            // a material on layers 300 and 500 yields only key 300.
            layerKeys.Sort();
            foreach (int layer in layerKeys)
            {
                MAvatarMaterial material = materials[layer];
                if (!drawnMaterialIds.Contains(material.id))
                {
                    drawnMaterialIds.Add(material.id);
                    // Item types from Effect upward take their image with character id 0, so they
                    // look the same for every character; other items use the selected character's
                    // id.
                    layers.Add(layer, PlayerAvatarData.GetImageResource(material.item_type >= (int)ItemType.Effect ? 0 : characterId, material.id));
                }
            }
            return layers;
        }
    }
}
