/*
 * Builds the view models the game's screens read by joining the player's own records from
 * PlayerDataGetter with the MasterData tables: inventory items, character groups and their avatar
 * materials, the event character, album stills and scenarios, ending sheets and login bonuses.
 * Most methods build new objects on every call, so changing a result does not reach the player
 * records. Owned avatar materials are expanded into one entry per copy with a running serial
 * number. The serial-assignment methods then give those copies to the slots a group, the current
 * group or the event character has equipped, and set any unclaimed body, face or making slot back
 * to the character's master default. Two of those passes keep their results in static fields, and
 * serialBELPlayerItemList must be filled before the by-type lookup reads it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Events.Avatar;
using Game.Util;
using UnityEngine;

namespace Game.Common.Api.Model
{
    /// <summary>
    /// Holds no instance state; the three static fields below are the only data kept between calls.
    /// </summary>
    public class BELLocalPlayerData
    {
        /// <summary>
        /// Starts null; GetBELPlayerCharacterSerialList replaces it with the value
        /// ReflectUtils.DeepCopyWithReflection returns for every group it built. In that value,
        /// body, face and making slots that claimed no copy are reset to master defaults.
        /// </summary>
        public static List<BELPlayerCharacterGroup> allPlayerCharacterGroup;
        /// <summary>
        /// Starts null; GetBELPlayerItemSerialInUsing stores the player's current group here after
        /// claiming serials for it and resetting its unclaimed character slots.
        /// </summary>
        public static BELPlayerCharacterGroup currentBELPlayerCharacter;

        /// <summary>
        /// Starts null and is read by GetBELPlayerItemWrapperListByType, which iterates it without
        /// a null check, so it has to be assigned before that call.
        /// </summary>
        public static List<PlayerItem> serialBELPlayerItemList = null;

        /// <summary>
        /// Wraps one inventory record. favor_point and description are not in the record, so the
        /// caller supplies them, with defaults of 0 and an empty string. A nonzero
        /// m_avatar_material_id chooses the avatar path, which fills material, rarity and image
        /// from master data. Any other record takes the other path, which fills only item from the
        /// master item table. The avatar path dereferences the material it looks up, so that id
        /// must exist in master data.
        /// </summary>
        public static BELPlayerItem GetBELPlayerItem(PlayerItem playerItem, int favor_point = 0,
            string description = "")
        {
            var belPlayerItem = new BELPlayerItem();
            // id, created_at, item_type and num are copied as they are on both paths, so num stays
            // the stack size of the record.
            belPlayerItem.id = playerItem.id;
            belPlayerItem.created_at = playerItem.created_at;
            belPlayerItem.item_type = playerItem.item_type;
            belPlayerItem.num = playerItem.num;
            belPlayerItem.favor_point = favor_point;
            belPlayerItem.description = description;

            // Zero marks a record that is not an avatar material; any other value is treated as a
            // master material id.
            if (playerItem.m_avatar_material_id != 0)
            {
                belPlayerItem.avatarMaterial =
                    MasterData.GetMAvatarMaterial(playerItem.m_avatar_material_id);

                // Rarity is looked up through the material just fetched, so it depends on that
                // lookup having found a row.
                belPlayerItem.avatarMaterialRarity =
                    MasterData.GetMAvatarMaterialRarity(
                        belPlayerItem.avatarMaterial.m_avatar_material_rarity_id);

                // The image is keyed by the material's own id, not by its rarity.
                belPlayerItem.avatarMaterialImage =
                    MasterData.GetMAvatarMaterialImage(belPlayerItem.avatarMaterial.id);
                // character is cleared for avatar records, and item stays unset on this path.
                belPlayerItem.character = null;
            }
            else
            {
                // Non-avatar records go through GetBELItem, which needs m_item_id to exist in the
                // master item table.
                belPlayerItem.item = GetBELItem(playerItem.m_item_id);
            }

            return belPlayerItem;
        }

        /**
     * 獲取Item，給アイテム界面使用
     */

        public static List<BELPlayerItem> GetBELPlayerItemFromMItem()
        {
            // Output follows the enumeration order of the player's item dictionary.
            var belPlayerItemList = new List<BELPlayerItem>();

            foreach (var kvp in PlayerDataGetter.GetPlayerItemDictionary())
            {
                var playerItem = kvp.Value;
                // Keeps only records whose item_type is above the threshold, which is the
                // complement of the filter in GetBELPlayerItemAll and
                // GetPlayerAvatarPossessionNum. Records at or below the threshold are left out
                // here whether or not they carry an avatar material.
                if (playerItem.item_type > Constants.DISPOSABLE_ITEM_TYPE_THRESHOLD_NUM)
                {
                    belPlayerItemList.Add(GetBELPlayerItem(playerItem));
                }
            }

            return belPlayerItemList;
        }

        /// <summary>
        /// Returns one wrapped entry per owned avatar-material stack rather than per copy;
        /// GetBELPlayerItemWrapperList expands these entries into copies.
        /// </summary>
        public static List<BELPlayerItem> GetBELPlayerItemAll()
        {
            var belPlayerItemList = new List<BELPlayerItem>();

            foreach (var kvp in PlayerDataGetter.GetPlayerItemDictionary())
            {
                var playerItem = kvp.Value;
                // Skips records above the threshold and records without an avatar material. Every
                // entry returned therefore has avatarMaterial filled, which the serial-assignment
                // methods rely on when they read item.avatarMaterial.id.
                if (playerItem.item_type > Constants.DISPOSABLE_ITEM_TYPE_THRESHOLD_NUM || playerItem.m_avatar_material_id == 0)
                {
                    continue;
                }
                belPlayerItemList.Add(GetBELPlayerItem(playerItem));
            }

            return belPlayerItemList;
        }

        /// <summary>
        /// Returns the stack count of the first record that holds the given avatar material, or 0
        /// when none does. The loop stops at the first match, so a second record for the same
        /// material is not added in.
        /// </summary>
        public static int GetPlayerItemNum(int avatarID)
        {
            var num = 0;
            foreach (var kvp in PlayerDataGetter.GetPlayerItemDictionary())
            {
                var playerItem = kvp.Value;
                // An avatarID of 0 also matches records that are not avatar materials, because
                // those carry m_avatar_material_id 0.
                if (playerItem.m_avatar_material_id == avatarID)
                {
                    num = playerItem.num;
                    break;
                }
            }
            return num;
        }

        /**
     * 获取Item，同时給予Item加上序列号
     */

        public static List<BELPlayerItem> GetBELPlayerItemWrapperList()
        {
            // Starts from the avatar stacks and emits one entry per copy, numbering the entries
            // from 1 upward across all stacks in enumeration order. For stacks of 2 and 3, the
            // entries get serials 1 and 2, then 3, 4 and 5; a stack with num 0 produces nothing.
            var belPlayerItemList = GetBELPlayerItemAll();
            var belPlayerItemWrapperList = new List<BELPlayerItem>();
            // Serials restart at 1 on every call, so a serial only names a position in the list
            // this call builds and is comparable only with serials taken from a list built the
            // same way from the same inventory.
            var serialNum = 1;
            foreach (var belPlayerItem in belPlayerItemList)
            {
                // Copies share every field of their stack, including num, which is why num on a
                // copy is the stack size and not 1.
                for (var i = 0; i < belPlayerItem.num; i++)
                {
                    // Each copy is a new object, so setting serialNum on one copy does not change
                    // the others.
                    var belPlayerItemWrapper = new BELPlayerItem();
                    belPlayerItemWrapper.character = belPlayerItem.character;
                    belPlayerItemWrapper.created_at = belPlayerItem.created_at;
                    belPlayerItemWrapper.id = belPlayerItem.id;
                    belPlayerItemWrapper.item = belPlayerItem.item;
                    belPlayerItemWrapper.item_type = belPlayerItem.item_type;
                    belPlayerItemWrapper.avatarMaterial = belPlayerItem.avatarMaterial;
                    belPlayerItemWrapper.avatarMaterialImage = belPlayerItem.avatarMaterialImage;
                    belPlayerItemWrapper.avatarMaterialRarity = belPlayerItem.avatarMaterialRarity;
                    belPlayerItemWrapper.num = belPlayerItem.num;
                    // serialNum is the only field that differs between copies of the same stack.
                    belPlayerItemWrapper.serialNum = serialNum;
                    belPlayerItemWrapper.description = belPlayerItem.description;
                    belPlayerItemWrapper.favor_point = belPlayerItem.favor_point;
                    belPlayerItemWrapperList.Add(belPlayerItemWrapper);
                    serialNum++;
                }
            }
            return belPlayerItemWrapperList;
        }

        /// <summary>
        /// Filters serialBELPlayerItemList by exact item_type and returns the matches in list
        /// order; the result is empty when nothing matches.
        /// </summary>
        public static List<PlayerItem> GetBELPlayerItemWrapperListByType(int type, int characterId = 0)
        {
            var returnList = new List<PlayerItem>();

            foreach (var playerItem in serialBELPlayerItemList)
            {
                // Matching is on item_type alone; the records keep their own counts and are not
                // expanded into copies.
                if (type == playerItem.item_type)
                {
                    returnList.Add(playerItem);
                }
            }

            return returnList;
        }

        // Store界面に使用
        public static List<BELPlayerItem> GetBELPlayerItemStore(List<int> characterList)
        {
            var belPlayerItemList = new List<BELPlayerItem>();

            return belPlayerItemList;
        }

        //序列号状態を設定
        public static List<int> GetBELPlayerCharacterSerialList()
        {
            // Hands out copy serials to the slots of every group. Each group's background, effect
            // and logo, and each character's body, face and making, take the first unclaimed copy
            // of the matching material, scanning groups first, then characters, then copies. If a
            // background material is held twice as serials 4 and 5, the first group using it gets
            // 4 and the next gets 5. A third group finds no copy left and keeps bgSerialNum 0. The
            // claimed serials are returned, and the groups also go to allPlayerCharacterGroup.
            var returnSerialNumList = new List<int>();
            // The copy list and the groups are both built by this call, so nothing claimed by an
            // earlier call carries over.
            var playerItemList = GetBELPlayerItemWrapperList();
            var playerCharacterGroupList = GetBELCharacterPlayerGroup();

            // Group order decides which group gets the lower serials when several groups share a
            // material.
            foreach (var ce in playerCharacterGroupList)
            {
                foreach (var playerCharacter in ce.playerCharacterList)
                {
                    // Every copy is tested against every character of every group, so the work
                    // grows with groups times characters times copies.
                    foreach (var item in playerItemList)
                    {
                        // A copy already claimed by any slot in any group is never handed out
                        // again.
                        if (returnSerialNumList.Contains(item.serialNum))
                        {
                            continue;
                        }

                        // Each group slot is tested only for copies of one item_type, 16, 109 or
                        // 110 as written here, and only when the group material is not null.
                        // GetCharacterGroupAvatarMaterial returns null for id 0 or for a material
                        // the player does not own.
                        if (item.item_type == 16 && ce.backgroundAvatarMaterial != null)
                        {
                            if (ce.backgroundAvatarMaterial.id == item.avatarMaterial.id)
                            {
                                // The group slots are tested once for each character in the group,
                                // so this guard keeps the first claim. The continue also skips the
                                // body, face and making checks for this copy.
                                if (ce.bgSerialNum != 0)
                                {
                                    continue;
                                }
                                // The group's serial field records which copy it holds, and the
                                // list records that the copy is taken.
                                ce.bgSerialNum = item.serialNum;
                                returnSerialNumList.Add(item.serialNum);
                            }
                        }
                        else if (item.item_type == 109 && ce.effectAvatarMaterial != null)
                        {
                            if (ce.effectAvatarMaterial.id == item.avatarMaterial.id)
                            {
                                if (ce.effectSerialNum != 0)
                                {
                                    continue;
                                }
                                ce.effectSerialNum = item.serialNum;
                                returnSerialNumList.Add(item.serialNum);
                            }
                        }
                        else if (item.item_type == 110 && ce.logoAvatarMaterial != null)
                        {
                            if (ce.logoAvatarMaterial.id == item.avatarMaterial.id)
                            {
                                if (ce.logoSerailNum != 0)
                                {
                                    continue;
                                }
                                ce.logoSerailNum = item.serialNum;
                                returnSerialNumList.Add(item.serialNum);
                            }
                        }


                        // This chain is separate from the group chain above, so a copy can also be
                        // tested against the character's own slots after a group test. Body is
                        // checked before face and face before making, so a material equipped in
                        // more than one of these goes to the first one whose slot is still free.
                        // The body, face and making materials are read without null checks;
                        // GetPlayerCharacterList always looks them up.
                        if (item.avatarMaterial.id == playerCharacter.bodyAvatarMaterial.id)
                        {
                            // A continue on an already filled slot leaves this copy free for the
                            // next character or group.
                            if (playerCharacter.bodySerialNum != 0)
                            {
                                continue;
                            }
                            // Body, face and making claims are stored per character, so two
                            // characters in the same group can hold two copies of the same
                            // material.
                            returnSerialNumList.Add(item.serialNum);
                            playerCharacter.bodySerialNum = item.serialNum;
                        }

                        // 顔
                        else if (item.avatarMaterial.id == playerCharacter.faceAvatarMaterial.id)
                        {
                            if (playerCharacter.faceSerialNum != 0)
                            {
                                continue;
                            }
                            returnSerialNumList.Add(item.serialNum);
                            playerCharacter.faceSerialNum = item.serialNum;
                        }

                        // 髪
                        else if (item.avatarMaterial.id == playerCharacter.makingAvatarMaterial.id)
                        {
                            if (playerCharacter.makeSerialNum != 0)
                            {
                                continue;
                            }
                            returnSerialNumList.Add(item.serialNum);
                            playerCharacter.makeSerialNum = item.serialNum;
                        }
                    }
                }
            }


            // allPlayerCharacterGroup receives the result of ReflectUtils.DeepCopyWithReflection
            // on the groups built here. The serials claimed above are already set when that call
            // runs, and the resets below are applied to what it returns.
            allPlayerCharacterGroup = ReflectUtils.DeepCopyWithReflection(playerCharacterGroupList);

            // Only character slots are reset; a group background, effect or logo that claimed no
            // copy keeps its material.
            foreach (var ce in allPlayerCharacterGroup)
            {
                foreach (var playerCharacter in ce.playerCharacterList)
                {
                    // A character slot that claimed no copy is set back to the master character's
                    // default material for that slot. For example, a character wearing a face
                    // material the player holds no free copy of shows its default face here.
                    if (playerCharacter.bodySerialNum == 0)
                        playerCharacter.bodyAvatarMaterial =
                            MasterData.GetMAvatarMaterial(
                                MasterData.GetMcharacter(playerCharacter.character.id).body_m_avatar_material_id);
                    if (playerCharacter.faceSerialNum == 0)
                        playerCharacter.faceAvatarMaterial =
                            MasterData.GetMAvatarMaterial(
                                MasterData.GetMcharacter(playerCharacter.character.id).face_m_avatar_material_id);
                    if (playerCharacter.makeSerialNum == 0)
                        playerCharacter.makingAvatarMaterial =
                            MasterData.GetMAvatarMaterial(
                                MasterData.GetMcharacter(playerCharacter.character.id).making_m_avatar_material_id);
                }
            }
            // Only the serial list is returned; callers read the per-slot assignments from
            // allPlayerCharacterGroup.
            return returnSerialNumList;
        }

        /// <summary>
        /// Performs the same claiming as GetBELPlayerCharacterSerialList but for the player's
        /// current group alone, so serials are handed out as if no other group existed. Group slots
        /// are matched by material id only, without the item_type test. A copy that matches a group
        /// slot is not also tested against the character slots in the same pass. Unclaimed body,
        /// face and making slots are reset on the group itself, which is then stored in
        /// currentBELPlayerCharacter.
        /// </summary>
        public static List<int> GetBELPlayerItemSerialInUsing()
        {
            var returnSerialNumList = new List<int>();
            var playerItemList = GetBELPlayerItemWrapperList();
            // Expects the player's current group id to match one of the groups.
            // GetCurrentBELPlayerCharacterGroup returns null otherwise, and the loop below reads
            // its character list.
            var playerCharacterGroup = GetCurrentBELPlayerCharacterGroup();
            var characterList = new List<BELPlayerCharacter>();
            foreach (var playerCharacter in playerCharacterGroup.playerCharacterList)
            {
                // Copies are scanned in serial order, so each slot takes the lowest free serial of
                // its material.
                foreach (var item in playerItemList)
                {
                    // The current group's serials are claimed independently of any other group, so
                    // a copy held here may also be held by another group in the list from
                    // GetBELPlayerCharacterSerialList.
                    if (returnSerialNumList.Contains(item.serialNum))
                    {
                        continue;
                    }

                    // 背景
                    if (playerCharacterGroup.backgroundAvatarMaterial != null &&
                        playerCharacterGroup.backgroundAvatarMaterial.id == item.avatarMaterial.id)
                    {
                        // The group checks sit inside the per-character loop, so this guard stops
                        // a later character from taking the group background again. The continue
                        // also skips the character slots for this copy.
                        if (playerCharacterGroup.bgSerialNum != 0)
                        {
                            continue;
                        }
                        // Because this chain is one else-if sequence, a copy that matches a group
                        // slot is never also claimed for a character slot in the same iteration.
                        playerCharacterGroup.bgSerialNum = item.serialNum;
                        returnSerialNumList.Add(item.serialNum);
                    }

                    // キャラクター雰囲気の設定
                    else if (playerCharacterGroup.effectAvatarMaterial != null &&
                             playerCharacterGroup.effectAvatarMaterial.id == item.avatarMaterial.id)
                    {
                        if (playerCharacterGroup.effectSerialNum != 0)
                        {
                            continue;
                        }
                        playerCharacterGroup.effectSerialNum = item.serialNum;
                        returnSerialNumList.Add(item.serialNum);
                    }

                    //ロゴの設定
                    else if (playerCharacterGroup.logoAvatarMaterial != null &&
                             playerCharacterGroup.logoAvatarMaterial.id == item.avatarMaterial.id)
                    {
                        if (playerCharacterGroup.logoSerailNum != 0)
                        {
                            continue;
                        }
                        playerCharacterGroup.logoSerailNum = item.serialNum;
                        returnSerialNumList.Add(item.serialNum);
                    }

                    // キャラクター体格
                    else if (playerCharacter.bodyAvatarMaterial.id == item.avatarMaterial.id)
                    {
                        if (playerCharacter.bodySerialNum != 0)
                        {
                            continue;
                        }
                        // Body, face and making serials are kept per character, so each character
                        // in the group claims its own copy.
                        playerCharacter.bodySerialNum = item.serialNum;
                        returnSerialNumList.Add(item.serialNum);
                    }

                    // 顔
                    else if (playerCharacter.faceAvatarMaterial.id == item.avatarMaterial.id)
                    {
                        if (playerCharacter.faceSerialNum != 0)
                        {
                            continue;
                        }
                        playerCharacter.faceSerialNum = item.serialNum;
                        returnSerialNumList.Add(item.serialNum);
                    }

                    // 髪
                    else if (playerCharacter.makingAvatarMaterial.id == item.avatarMaterial.id)
                    {
                        if (playerCharacter.makeSerialNum != 0)
                        {
                            continue;
                        }
                        playerCharacter.makeSerialNum = item.serialNum;
                        returnSerialNumList.Add(item.serialNum);
                    }
                }
            }

            // Resets happen only after every copy has been handed out. They change the group
            // object this method built, which is the one stored and whose serials are returned.
            foreach (var playerCharacter in playerCharacterGroup.playerCharacterList)
            {
                if (playerCharacter.bodySerialNum == 0)
                    playerCharacter.bodyAvatarMaterial =
                        MasterData.GetMAvatarMaterial(
                            MasterData.GetMcharacter(playerCharacter.character.id).body_m_avatar_material_id);
                if (playerCharacter.faceSerialNum == 0)
                    playerCharacter.faceAvatarMaterial =
                        MasterData.GetMAvatarMaterial(
                            MasterData.GetMcharacter(playerCharacter.character.id).face_m_avatar_material_id);
                if (playerCharacter.makeSerialNum == 0)
                    playerCharacter.makingAvatarMaterial =
                        MasterData.GetMAvatarMaterial(
                            MasterData.GetMcharacter(playerCharacter.character.id).making_m_avatar_material_id);
            }
            // Keeping the group here lets later code read the claimed serials and reset materials
            // without rebuilding them.
            currentBELPlayerCharacter = playerCharacterGroup;
            return returnSerialNumList;
        }

        /// <summary>
        /// Builds the event character from the server's current event record and uses its master
        /// event character for defaults. Background, effect and logo stay null when the record's id
        /// is 0, while body, face and making fall back to the master event character's ids. Integer
        /// flags become booleans, with any nonzero value read as true. Serial fields are not filled
        /// here; GetEventAvatarSerialInUsing does that afterwards.
        /// </summary>
        public static BELEventPlayerCharacter GetEventPlayerCharacter()
        {
            var eventCharacter = new BELEventPlayerCharacter();

            // Assumes the event instance has a current event character and that its master entry
            // exists, since that entry's ids are read for the fallbacks.
            var serverEventcharacter = EventInstance.GetInstance().GetCurrentEventCharacter();
            var serverTmpEventcharacter = MasterData.GetMEventCharacter(serverEventcharacter.m_event_character_id);
            // A zero id in the server record means no background is equipped, so the field stays
            // null and counts 0 in GetEventCharacterAvatarPoint.
            eventCharacter.backgroundAvatarMaterial = serverEventcharacter.background_m_avatar_material_id == 0
                ? null
                : MasterData.GetMAvatarMaterial(serverEventcharacter.background_m_avatar_material_id);
            // For body, a zero id means the default; the master event character's body id is used,
            // so this slot is always looked up.
            eventCharacter.bodyAvatarMaterial = serverEventcharacter.body_m_avatar_material_id == 0
                ? MasterData.GetMAvatarMaterial(serverTmpEventcharacter.body_m_avatar_material_id)
                : MasterData.GetMAvatarMaterial(serverEventcharacter.body_m_avatar_material_id);
            eventCharacter.effectAvatarMaterial = serverEventcharacter.effect_m_avatar_material_id == 0
                ? null
                : MasterData.GetMAvatarMaterial(serverEventcharacter.effect_m_avatar_material_id);
            eventCharacter.faceAvatarMaterial = serverEventcharacter.face_m_avatar_material_id == 0
                ? MasterData.GetMAvatarMaterial(serverTmpEventcharacter.face_m_avatar_material_id)
                : MasterData.GetMAvatarMaterial(serverEventcharacter.face_m_avatar_material_id);
            eventCharacter.logoAvatarMaterial = serverEventcharacter.logo_m_avatar_material_id == 0
                ? null
                : MasterData.GetMAvatarMaterial(serverEventcharacter.logo_m_avatar_material_id);
            eventCharacter.makingAvatarMaterial = serverEventcharacter.making_m_avatar_material_id == 0
                ? MasterData.GetMAvatarMaterial(serverTmpEventcharacter.making_m_avatar_material_id)
                : MasterData.GetMAvatarMaterial(serverEventcharacter.making_m_avatar_material_id);
            // Kept on the result because GetEventAvatarSerialInUsing reads its default ids when a
            // slot claims no copy.
            eventCharacter.eventCharacter = serverTmpEventcharacter;
            eventCharacter.fever_end_at = serverEventcharacter.fever_end_at;
            // has_finished and is_current are stored as integers by the server; for example, a
            // value of 2 also becomes true.
            eventCharacter.has_finished = serverEventcharacter.has_finished == 0 ? false : true;
            eventCharacter.id = serverEventcharacter.id;
            eventCharacter.is_current = serverEventcharacter.is_current == 0 ? false : true;
            eventCharacter.avatar_point = serverEventcharacter.avatar_point;
            // battle_num is stored as battleNum here, while the other counters keep their server
            // names.
            eventCharacter.battleNum = serverEventcharacter.battle_num;
            eventCharacter.win_battle_num = serverEventcharacter.win_battle_num;
            eventCharacter.fever_point_num = serverEventcharacter.fever_point_num;
            return eventCharacter;
        }

        /// <summary>
        /// Claims copies for the six slots of an event character built by GetEventPlayerCharacter,
        /// testing background, effect, logo, body, face and making in that order. Each slot takes
        /// the first copy of its material. There is only one character, so each slot gets at most
        /// one serial. Afterward, unclaimed body, face and making slots are reset to the master
        /// event character's defaults, while background, effect and logo keep their materials. The
        /// claimed serials are returned.
        /// </summary>
        public static List<int> GetEventAvatarSerialInUsing(ref BELEventPlayerCharacter eventCharacter)
        {
            var returnSerialNumList = new List<int>();
            // The copies are built fresh for this call, so the event character's serials do not
            // account for copies held by any player group.
            var playerItemList = GetBELPlayerItemWrapperList();
            foreach (var item in playerItemList)
            {
                if (returnSerialNumList.Contains(item.serialNum))
                {
                    continue;
                }

                // 背景
                if (eventCharacter.backgroundAvatarMaterial != null &&
                    eventCharacter.backgroundAvatarMaterial.id == item.avatarMaterial.id)
                {
                    // Once a slot holds a serial, further copies of the same material are skipped
                    // and stay out of the returned list.
                    if (eventCharacter.bgSerialNum != 0)
                    {
                        continue;
                    }
                    eventCharacter.bgSerialNum = item.serialNum;
                    returnSerialNumList.Add(item.serialNum);
                }

                // キャラクター雰囲気の設定
                else if (eventCharacter.effectAvatarMaterial != null &&
                         eventCharacter.effectAvatarMaterial.id == item.avatarMaterial.id)
                {
                    if (eventCharacter.effectSerialNum != 0)
                    {
                        continue;
                    }
                    eventCharacter.effectSerialNum = item.serialNum;
                    returnSerialNumList.Add(item.serialNum);
                }

                //ロゴの設定
                else if (eventCharacter.logoAvatarMaterial != null &&
                         eventCharacter.logoAvatarMaterial.id == item.avatarMaterial.id)
                {
                    if (eventCharacter.logoSerialNum != 0)
                    {
                        continue;
                    }
                    eventCharacter.logoSerialNum = item.serialNum;
                    returnSerialNumList.Add(item.serialNum);
                }

                // キャラクター体格
                else if (eventCharacter.bodyAvatarMaterial.id == item.avatarMaterial.id)
                {
                    if (eventCharacter.bodySerialNum != 0)
                    {
                        continue;
                    }
                    // Body is reached only when the copy matched none of the three event-wide
                    // slots, so a material used there is not also given to the body.
                    eventCharacter.bodySerialNum = item.serialNum;
                    returnSerialNumList.Add(item.serialNum);
                }

                // 顔
                else if (eventCharacter.faceAvatarMaterial.id == item.avatarMaterial.id)
                {
                    if (eventCharacter.faceSerialNum != 0)
                    {
                        continue;
                    }
                    eventCharacter.faceSerialNum = item.serialNum;
                    returnSerialNumList.Add(item.serialNum);
                }

                // 髪
                else if (eventCharacter.makingAvatarMaterial.id == item.avatarMaterial.id)
                {
                    if (eventCharacter.makeSerialNum != 0)
                    {
                        continue;
                    }
                    eventCharacter.makeSerialNum = item.serialNum;
                    returnSerialNumList.Add(item.serialNum);
                }
            }

            // eventCharacter.eventCharacter must already be set, as GetEventPlayerCharacter does,
            // before these resets run.
            if (eventCharacter.bodySerialNum == 0)
                eventCharacter.bodyAvatarMaterial =
                    MasterData.GetMAvatarMaterial(eventCharacter.eventCharacter.body_m_avatar_material_id);
            if (eventCharacter.faceSerialNum == 0)
                eventCharacter.faceAvatarMaterial =
                    MasterData.GetMAvatarMaterial(eventCharacter.eventCharacter.face_m_avatar_material_id);
            if (eventCharacter.makeSerialNum == 0)
                eventCharacter.makingAvatarMaterial =
                    MasterData.GetMAvatarMaterial(eventCharacter.eventCharacter.making_m_avatar_material_id);
            return returnSerialNumList;
        }

        /// <summary>
        /// Rebuilds every group and returns the one whose id equals the player's current group id,
        /// or null if none matches. The object is new on each call, so serials claimed on an
        /// earlier result are not present.
        /// </summary>
        public static BELPlayerCharacterGroup GetCurrentBELPlayerCharacterGroup()
        {
            // The full rebuild runs even though only one group is kept, so each call pays for
            // every group's master lookups.
            var belPlayerCharacterGroupList = GetBELCharacterPlayerGroup();
            foreach (var belPlayerCharacterGroup in belPlayerCharacterGroupList)
            {
                if (belPlayerCharacterGroup.id == PlayerDataGetter.GetPlayer().current_player_character_group_id)
                {
                    return belPlayerCharacterGroup;
                }
            }
            return null;
        }

        /**
     * アカウント情報により、キャラクターグループを作る
     */

        public static List<BELPlayerCharacterGroup> GetBELCharacterPlayerGroup()
        {
            // Builds one view group per player group, in the dictionary's enumeration order. Group
            // slots go through GetCharacterGroupAvatarMaterial and can come back null; character
            // slots go through GetPlayerCharacterList and are always looked up.
            var retBELPlayerCharacterGroupList = new List<BELPlayerCharacterGroup>();
            var playerCharacterGroupDictionary = PlayerDataGetter.GetPlayerCharacterGroupDictionary();
            foreach (var kvpCharacterGroup in playerCharacterGroupDictionary)
            {
                var belPlayerCharacterGroup = new BELPlayerCharacterGroup();
                var playerCharacterGroup = kvpCharacterGroup.Value;
                belPlayerCharacterGroup.id = playerCharacterGroup.id;
                // leftMCharacter and selected_m_character_id both come from
                // selected_m_character_id: the first holds the master record and the second the
                // raw id.
                belPlayerCharacterGroup.leftMCharacter =
                    MasterData.GetMcharacter(playerCharacterGroup.selected_m_character_id);
                belPlayerCharacterGroup.selected_m_character_id = playerCharacterGroup.selected_m_character_id;
                belPlayerCharacterGroup.battle_num = playerCharacterGroup.battle_num;

                // A logo id of 0 or a logo the player no longer owns yields null here, so the logo
                // adds nothing to GetCharacterGroupAvatarPoint.
                belPlayerCharacterGroup.logoAvatarMaterial =
                    GetCharacterGroupAvatarMaterial(playerCharacterGroup.logo_m_avatar_material_id);
                // The view field successed_battle_num is filled from win_battle_num.
                belPlayerCharacterGroup.successed_battle_num = playerCharacterGroup.win_battle_num;

                belPlayerCharacterGroup.backgroundAvatarMaterial =
                    GetCharacterGroupAvatarMaterial(playerCharacterGroup.background_m_avatar_material_id);
                // The master character group must exist for m_character_group_id, otherwise this
                // field is whatever the lookup returns.
                belPlayerCharacterGroup.characterGroup = MasterData.GetMCharacterGroup(playerCharacterGroup.m_character_group_id);

                belPlayerCharacterGroup.effectAvatarMaterial =
                    GetCharacterGroupAvatarMaterial(playerCharacterGroup.effect_m_avatar_material_id);

                belPlayerCharacterGroup.playerCharacterList = GetPlayerCharacterList(playerCharacterGroup.player_character_list);

                // The ending progress status is passed through unchanged.
                belPlayerCharacterGroup.playerCharacterGroupProgressEndingStatus =
                    playerCharacterGroup.player_character_group_progress_ending_status;
                retBELPlayerCharacterGroupList.Add(belPlayerCharacterGroup);
            }

            return retBELPlayerCharacterGroupList;
        }

        /// <summary>
        /// Returns the master material for a group slot only when the id is nonzero and the player
        /// holds at least one copy; id 0 or a count of 0 gives null. For example, id 12 with a
        /// stack of 3 returns material 12, while the same id with no record returns null.
        /// </summary>
        static MAvatarMaterial GetCharacterGroupAvatarMaterial(int avatarID)
        {
            // The count is fetched before the zero check, but the check below returns null for id
            // 0 whatever the count is.
            var num = GetPlayerItemNum(avatarID);
            MAvatarMaterial retMAvatarMaterial = null;
            if (avatarID == 0)
            {
                return retMAvatarMaterial;
            }
            // Ownership is what decides the result: an equipped material that has been sold or
            // used up becomes null here.
            if (num > 0)
            {
                retMAvatarMaterial = MasterData.GetMAvatarMaterial(avatarID);
            }
            return retMAvatarMaterial;
        }

        /// <summary>
        /// Turns each player character into a view character. A body, face or making id of 0 means
        /// the master character's default id is used; otherwise the player's chosen id is used. All
        /// three slots are therefore always looked up, so later code can read their ids without
        /// null checks.
        /// </summary>
        public static List<BELPlayerCharacter> GetPlayerCharacterList(List<PlayerCharacter> playerCharacters)
        {
            var belPlayerCharacterList = new List<BELPlayerCharacter>();
            foreach (var pc in playerCharacters)
            {
                // The master character must exist for pc.m_character_id, since its default
                // material ids are read for the fallbacks.
                var mCharacter = MasterData.GetMcharacter(pc.m_character_id);
                var belPlayerCharacter = new BELPlayerCharacter();
                belPlayerCharacter.id = pc.id;
                // A chosen body id is looked up whether or not the player owns that material;
                // ownership only matters later, when serials are claimed.
                belPlayerCharacter.bodyAvatarMaterial = pc.body_m_avatar_material_id == 0
                    ? MasterData.GetMAvatarMaterial(mCharacter.body_m_avatar_material_id)
                    : MasterData.GetMAvatarMaterial(pc.body_m_avatar_material_id);
                belPlayerCharacter.character = mCharacter;
                belPlayerCharacter.faceAvatarMaterial = pc.face_m_avatar_material_id == 0
                    ? MasterData.GetMAvatarMaterial(mCharacter.face_m_avatar_material_id)
                    : MasterData.GetMAvatarMaterial(pc.face_m_avatar_material_id);
                belPlayerCharacter.favor_point = pc.favor_point;
                belPlayerCharacter.get_fan_from_battle = pc.get_fan_from_battle;
                belPlayerCharacter.got_favor_point = pc.got_favor_point;
                belPlayerCharacter.level = pc.level;
                belPlayerCharacter.experience_point = pc.experience_point;
                belPlayerCharacter.makingAvatarMaterial = pc.making_m_avatar_material_id == 0
                    ? MasterData.GetMAvatarMaterial(mCharacter.making_m_avatar_material_id)
                    : MasterData.GetMAvatarMaterial(pc.making_m_avatar_material_id);
                belPlayerCharacterList.Add(belPlayerCharacter);
            }
            return belPlayerCharacterList;
        }

        /// <summary>
        /// Sums avatar_point of body, face and making for every entry in the group whose master
        /// character id equals characterId; null materials add 0. No match gives 0, and two entries
        /// for the same character would both be added. For example, materials worth 10, 5 and 3
        /// give 18.
        /// </summary>
        public static int GetCharacterAvatarPoint(BELPlayerCharacterGroup currentPlayerGroup, int characterId)
        {
            var totalAvatarPoint = 0;
            //アバターポイントを計算する　の部分
            foreach (var eachCharacter in currentPlayerGroup.playerCharacterList)
            {
                // The match is on the master character's id, not on the player character's own id.
                if (eachCharacter.character.id == characterId)
                {
                    totalAvatarPoint += eachCharacter.bodyAvatarMaterial == null
                        ? 0
                        : eachCharacter.bodyAvatarMaterial.avatar_point;
                    totalAvatarPoint += eachCharacter.faceAvatarMaterial == null
                        ? 0
                        : eachCharacter.faceAvatarMaterial.avatar_point;
                    totalAvatarPoint += eachCharacter.makingAvatarMaterial == null
                        ? 0
                        : eachCharacter.makingAvatarMaterial.avatar_point;
                }
            }

            return totalAvatarPoint;
        }

        /**
     * キャラクターグループのポイントを計算する
     */

        public static int GetCharacterGroupAvatarPoint(BELPlayerCharacterGroup currentPlayerGroup)
        {
            // Sums body, face and making over every character, plus the group's background, effect
            // and logo, with each null counting 0. Two characters worth 10+5+3 and 8+0+2, with a
            // background of 20, no effect and a logo of 4, total 18+10+20+4 = 52.
            var totalAvatarPoint = 0;
            //アバターポイントを計算する　の部分
            foreach (var eachCharacter in currentPlayerGroup.playerCharacterList)
            {
                totalAvatarPoint += eachCharacter.bodyAvatarMaterial == null
                    ? 0
                    : eachCharacter.bodyAvatarMaterial.avatar_point;
                totalAvatarPoint += eachCharacter.faceAvatarMaterial == null
                    ? 0
                    : eachCharacter.faceAvatarMaterial.avatar_point;
                totalAvatarPoint += eachCharacter.makingAvatarMaterial == null
                    ? 0
                    : eachCharacter.makingAvatarMaterial.avatar_point;
            }
            // Group slots are often null, since GetCharacterGroupAvatarMaterial returns null for
            // id 0 or for an unowned material.
            totalAvatarPoint += currentPlayerGroup.backgroundAvatarMaterial == null
                ? 0
                : currentPlayerGroup.backgroundAvatarMaterial.avatar_point;
            totalAvatarPoint += currentPlayerGroup.effectAvatarMaterial == null
                ? 0
                : currentPlayerGroup.effectAvatarMaterial.avatar_point;
            totalAvatarPoint += currentPlayerGroup.logoAvatarMaterial == null
                ? 0
                : currentPlayerGroup.logoAvatarMaterial.avatar_point;

            return totalAvatarPoint;
        }

        /// <summary>
        /// Sums avatar_point of the event character's six slots, with nulls counting 0. Background,
        /// effect and logo are null when the event record left them at 0.
        /// </summary>
        public static int GetEventCharacterAvatarPoint(BELEventPlayerCharacter eventCharacter)
        {
            var totalAvatarPoint = 0;
            totalAvatarPoint += eventCharacter.bodyAvatarMaterial == null
                ? 0
                : eventCharacter.bodyAvatarMaterial.avatar_point;
            totalAvatarPoint += eventCharacter.faceAvatarMaterial == null
                ? 0
                : eventCharacter.faceAvatarMaterial.avatar_point;
            totalAvatarPoint += eventCharacter.makingAvatarMaterial == null
                ? 0
                : eventCharacter.makingAvatarMaterial.avatar_point;
            totalAvatarPoint += eventCharacter.backgroundAvatarMaterial == null
                ? 0
                : eventCharacter.backgroundAvatarMaterial.avatar_point;
            totalAvatarPoint += eventCharacter.logoAvatarMaterial == null
                ? 0
                : eventCharacter.logoAvatarMaterial.avatar_point;
            totalAvatarPoint += eventCharacter.effectAvatarMaterial == null
                ? 0
                : eventCharacter.effectAvatarMaterial.avatar_point;

            return totalAvatarPoint;
        }

        /// <summary>
        /// Counts owned avatar-material copies at or below the type threshold by summing stack
        /// sizes. The filter matches GetBELPlayerItemAll, so for non-negative stacks the total
        /// equals the number of entries GetBELPlayerItemWrapperList produces.
        /// </summary>
        public static int GetPlayerAvatarPossessionNum()
        {
            var num = 0;
            foreach (var kvp in PlayerDataGetter.GetPlayerItemDictionary())
            {
                var playerItem = kvp.Value;
                if (playerItem.item_type > Constants.DISPOSABLE_ITEM_TYPE_THRESHOLD_NUM)
                {
                    continue;
                }

                // Records without an avatar material are skipped, so plain items at or below the
                // threshold are not counted.
                if (playerItem.m_avatar_material_id != 0)
                {
                    num += playerItem.num;
                }
            }
            return num;
        }

        /// <summary>
        /// With includeLock, the result lists every master still of the character, opened or not. A
        /// still counts as opened when a player record has the same still id and character, and
        /// only opened entries get m_character_id and characterName. Without includeLock, the
        /// result lists only the player's records for the character, all opened. The master table
        /// is walked through DictionaryEntry, so the order follows that table's enumeration, not
        /// id.
        /// </summary>
        public static List<BELAlbumCgInfo> GetAlbumCg(int character, bool includeLock = true)
        {
            var returnAlbumCgList = new List<BELAlbumCgInfo>();
            if (includeLock)
            {
                foreach (DictionaryEntry kvp in MasterData.cgHb)
                {
                    var mCG = kvp.Value as MCG;
                    // Stills of other characters are skipped before any player record is scanned.
                    if (mCG.m_character_id != character)
                    {
                        continue;
                    }

                    var belAlbumCgInfo = new BELAlbumCgInfo();
                    belAlbumCgInfo.id = mCG.id;
                    belAlbumCgInfo.image_resource_name = mCG.image_resource_name;
                    belAlbumCgInfo.dlg_image_resource_name = mCG.GetDlgImageResourceName();
                    belAlbumCgInfo.title = mCG.title;
                    belAlbumCgInfo.type = mCG.still_type;
                    belAlbumCgInfo.voice_resource_name = mCG.voice_resource_name;
                    belAlbumCgInfo.isOpened = false;
                    // For each master still, all player still records are scanned; break keeps the
                    // first match.
                    foreach (var serverInfo in PlayerDataGetter.GetPlayerCGInfoDictionary())
                    {
                        var playerCGInfo = serverInfo.Value;
                        if (playerCGInfo.m_cg_id == mCG.id && playerCGInfo.m_character_id == character)
                        {
                            belAlbumCgInfo.isOpened = true;
                            belAlbumCgInfo.m_character_id = playerCGInfo.m_character_id;
                            belAlbumCgInfo.characterName = MasterData.GetMcharacter(playerCGInfo.m_character_id).name;
                            break;
                        }
                    }
                    returnAlbumCgList.Add(belAlbumCgInfo);
                }
            }
            else
            {
                // Without the lock view, master data is reached only through the player's records,
                // so stills the player has not seen never appear.
                foreach (var serverInfo in PlayerDataGetter.GetPlayerCGInfoDictionary())
                {
                    var playerCGInfo = serverInfo.Value;
                    if (playerCGInfo.m_character_id != character)
                    {
                        continue;
                    }

                    var belAlbumCgInfo = new BELAlbumCgInfo();
                    // GetMAlbumCG must find the still named by the record, since its fields are
                    // read without a null check.
                    var mCG = MasterData.GetMAlbumCG(playerCGInfo.m_cg_id);
                    belAlbumCgInfo.id = mCG.id;
                    belAlbumCgInfo.image_resource_name = mCG.image_resource_name;
                    belAlbumCgInfo.dlg_image_resource_name = mCG.GetDlgImageResourceName();
                    belAlbumCgInfo.title = mCG.title;
                    belAlbumCgInfo.type = mCG.still_type;
                    belAlbumCgInfo.voice_resource_name = mCG.voice_resource_name;
                    belAlbumCgInfo.isOpened = true;
                    belAlbumCgInfo.m_character_id = playerCGInfo.m_character_id;
                    belAlbumCgInfo.characterName = MasterData.GetMcharacter(playerCGInfo.m_character_id).name;
                    returnAlbumCgList.Add(belAlbumCgInfo);
                }
            }
            return returnAlbumCgList;
        }

        /// <summary>
        /// Works like GetAlbumCg without the character filter. A still counts as opened when any
        /// player record has its id, whatever the character, and the first such record supplies the
        /// character id and name.
        /// </summary>
        public static List<BELAlbumCgInfo> GetAlbumCgAll(bool includeLock = true)
        {
            var returnAlbumCgList = new List<BELAlbumCgInfo>();
            if (includeLock)
            {
                foreach (DictionaryEntry kvp in MasterData.cgHb)
                {
                    var mCG = kvp.Value as MCG;

                    var belAlbumCgInfo = new BELAlbumCgInfo();
                    belAlbumCgInfo.id = mCG.id;
                    belAlbumCgInfo.image_resource_name = mCG.image_resource_name;
                    belAlbumCgInfo.dlg_image_resource_name = mCG.GetDlgImageResourceName();
                    belAlbumCgInfo.title = mCG.title;
                    belAlbumCgInfo.type = mCG.still_type;
                    belAlbumCgInfo.voice_resource_name = mCG.voice_resource_name;
                    // Every entry starts locked and becomes opened only if the scan below finds a
                    // record for it.
                    belAlbumCgInfo.isOpened = false;
                    foreach (var serverInfo in PlayerDataGetter.GetPlayerCGInfoDictionary())
                    {
                        var playerCGInfo = serverInfo.Value;
                        if (playerCGInfo.m_cg_id == mCG.id)
                        {
                            belAlbumCgInfo.isOpened = true;
                            belAlbumCgInfo.m_character_id = playerCGInfo.m_character_id;
                            belAlbumCgInfo.characterName = MasterData.GetMcharacter(playerCGInfo.m_character_id).name;
                            break;
                        }
                    }
                    returnAlbumCgList.Add(belAlbumCgInfo);
                }
            }
            else
            {
                // Each player record becomes one opened entry, so two records naming the same
                // still produce two entries.
                foreach (var serverInfo in PlayerDataGetter.GetPlayerCGInfoDictionary())
                {
                    var playerCGInfo = serverInfo.Value;
                    var mCG = MasterData.GetMAlbumCG(playerCGInfo.m_cg_id);
                    var belAlbumCgInfo = new BELAlbumCgInfo();
                    belAlbumCgInfo.id = mCG.id;
                    belAlbumCgInfo.image_resource_name = mCG.image_resource_name;
                    belAlbumCgInfo.dlg_image_resource_name = mCG.GetDlgImageResourceName();
                    belAlbumCgInfo.title = mCG.title;
                    belAlbumCgInfo.type = mCG.still_type;
                    belAlbumCgInfo.voice_resource_name = mCG.voice_resource_name;
                    belAlbumCgInfo.isOpened = true;
                    belAlbumCgInfo.m_character_id = playerCGInfo.m_character_id;
                    belAlbumCgInfo.characterName = MasterData.GetMcharacter(playerCGInfo.m_character_id).name;
                    returnAlbumCgList.Add(belAlbumCgInfo);
                }
            }
            return returnAlbumCgList;
        }

        /// <summary>
        /// A character of 0 means every character and uses GetAlbumCgAll; any other value uses
        /// GetAlbumCg. The list is then filtered by comparing each entry's type, which holds the
        /// master still_type, with the enum's integer value.
        /// </summary>
        public static List<BELAlbumCgInfo> GetAlbumCgByType(AlbumType type, int character, bool includeLock = true)
        {
            var returnAlbumCgList = new List<BELAlbumCgInfo>();
            List<BELAlbumCgInfo> serverList = null;
            if (character == 0)
            {
                serverList = GetAlbumCgAll(includeLock);
            }
            else
            {
                serverList = GetAlbumCg(character, includeLock);
            }

            foreach (var belAlbumCgInfo in serverList)
            {
                if (belAlbumCgInfo.type == (int) type)
                {
                    returnAlbumCgList.Add(belAlbumCgInfo);
                }
            }
            return returnAlbumCgList;
        }

        public static List<BELAlbumScenarioInfo> GetAlbumScenario(
            AlbumType albumType, int character, bool includeLock = true)
        {
            // Entries are keyed by scenario id so that each scenario appears once;
            // ConvertToAlbumScenarioInfoList then flattens them into a list.
            var returnMAlbumScenarioDictionary = new Dictionary<int, BELAlbumScenarioInfo>();
            // These are the master scenarios linked to the character through the album-character
            // table; with includeLock, this set decides what is listed.
            var mainAlbumScenarioDictionary = GetAlbumScenarioByCharacter(character);

            if (includeLock)
            {
                foreach (var kvpAlbumScenario in mainAlbumScenarioDictionary)
                {
                    var mAlbumScenario = kvpAlbumScenario.Value;
                    // Only scenarios of the requested album type are listed.
                    if ((int) albumType != mAlbumScenario.scenario_type)
                    {
                        continue;
                    }

                    var belAlbumScenarioInfo = new BELAlbumScenarioInfo();
                    belAlbumScenarioInfo.id = mAlbumScenario.id;
                    belAlbumScenarioInfo.image_resource_name = mAlbumScenario.image_resource_name;
                    belAlbumScenarioInfo.title = mAlbumScenario.title;
                    belAlbumScenarioInfo.type = mAlbumScenario.scenario_type;
                    // Walks every player scenario record for each master scenario. The result
                    // dictionary gains this entry only after the walk, so the lookup below finds
                    // nothing during it, and every matching record takes the second branch. There
                    // the entry is marked opened and each record's detail id is appended, while
                    // the other fields end with the last matching record's values.
                    foreach (var playerAlbumScenarioInfoKvp in PlayerDataGetter.GetPlayerScenarioInfoDictionary())
                    {
                        var playerAlbumScenarioInfo = playerAlbumScenarioInfoKvp.Value;
                        if (playerAlbumScenarioInfo.m_album_scenario_id == mAlbumScenario.id)
                        {
                            var returnBelAlbumScenarioInfo = returnMAlbumScenarioDictionary.ContainsKey(mAlbumScenario.id)
                                ? returnMAlbumScenarioDictionary[mAlbumScenario.id]
                                : null;
                            if (returnBelAlbumScenarioInfo != null &&
                                !returnBelAlbumScenarioInfo.hasReadAlbumDetailIdList.Contains(playerAlbumScenarioInfo
                                    .m_album_scenario_detail_id))
                            {
                                returnMAlbumScenarioDictionary[mAlbumScenario.id].hasReadAlbumDetailIdList.Add(
                                    playerAlbumScenarioInfo.m_album_scenario_detail_id);
                            }
                            else if (returnBelAlbumScenarioInfo == null)
                            {
                                // The opened fields come from the player record; characterName
                                // lists every character linked to the scenario, not only this
                                // character.
                                belAlbumScenarioInfo.isOpened = true;
                                belAlbumScenarioInfo.m_character_id = playerAlbumScenarioInfo.m_character_id;
                                belAlbumScenarioInfo.m_album_scenario_detail_id =
                                    playerAlbumScenarioInfo.m_album_scenario_detail_id;
                                belAlbumScenarioInfo.m_album_scenario_id = playerAlbumScenarioInfo.m_album_scenario_id;
                                belAlbumScenarioInfo.characterName =
                                    GetAlbumCharacterName(playerAlbumScenarioInfo.m_album_scenario_id);
                                belAlbumScenarioInfo.hasReadAlbumDetailIdList.Add(
                                    playerAlbumScenarioInfo.m_album_scenario_detail_id);
                            }
                        }
                    }
                    // Added whether or not a record matched, so locked scenarios appear with id,
                    // image, title and type only. The source dictionary is keyed by scenario id,
                    // so this id is not yet present when Add runs.
                    returnMAlbumScenarioDictionary.Add(belAlbumScenarioInfo.id, belAlbumScenarioInfo);
                }
            }
            else
            {
                // Without includeLock, only player records are walked. A record is kept when its
                // master scenario has the requested type and MasterData.IsExistAlbum accepts it
                // for this character.
                foreach (var playerAlbumScenarioInfoKvp in PlayerDataGetter.GetPlayerScenarioInfoDictionary())
                {
                    var belAlbumScenarioInfo = new BELAlbumScenarioInfo();
                    var playerAlbumScenarioInfo = playerAlbumScenarioInfoKvp.Value;
                    // The master scenario must exist, since its scenario_type is read without a
                    // null check.
                    var mAlbumScenarioSelected = MasterData.GetMAlbumScenario(playerAlbumScenarioInfo.m_album_scenario_id);

                    if (mAlbumScenarioSelected.scenario_type != (int) albumType)
                    {
                        continue;
                    }

                    if (!MasterData.IsExistAlbum(character, playerAlbumScenarioInfo.m_album_scenario_id))
                        continue;

                    // The first record for a scenario creates the entry; later records for it add
                    // their detail id only if it is not already there, so hasReadAlbumDetailIdList
                    // holds each read detail once. For example, records (scenario 3, detail 1),
                    // (3, 2) and (3, 1) give one entry for scenario 3 with details 1 and 2.
                    var returnBelAlbumScenarioInfo =
                        returnMAlbumScenarioDictionary.ContainsKey(playerAlbumScenarioInfo.m_album_scenario_id)
                            ? returnMAlbumScenarioDictionary[playerAlbumScenarioInfo.m_album_scenario_id]
                            : null;
                    if (returnBelAlbumScenarioInfo != null &&
                        !returnBelAlbumScenarioInfo.hasReadAlbumDetailIdList.Contains(playerAlbumScenarioInfo
                            .m_album_scenario_detail_id))
                    {
                        returnMAlbumScenarioDictionary[playerAlbumScenarioInfo.m_album_scenario_id]
                            .hasReadAlbumDetailIdList.Add(playerAlbumScenarioInfo.m_album_scenario_detail_id);
                    }
                    else if (returnBelAlbumScenarioInfo == null)
                    {
                        belAlbumScenarioInfo.id = mAlbumScenarioSelected.id;
                        belAlbumScenarioInfo.image_resource_name = mAlbumScenarioSelected.image_resource_name;
                        belAlbumScenarioInfo.title = mAlbumScenarioSelected.title;
                        belAlbumScenarioInfo.type = mAlbumScenarioSelected.scenario_type;
                        belAlbumScenarioInfo.isOpened = true;
                        belAlbumScenarioInfo.m_character_id = playerAlbumScenarioInfo.m_character_id;
                        belAlbumScenarioInfo.m_album_scenario_detail_id =
                            playerAlbumScenarioInfo.m_album_scenario_detail_id;
                        belAlbumScenarioInfo.m_album_scenario_id = playerAlbumScenarioInfo.m_album_scenario_id;
                        belAlbumScenarioInfo.hasReadAlbumDetailIdList.Add(
                            playerAlbumScenarioInfo.m_album_scenario_detail_id);
                        belAlbumScenarioInfo.characterName =
                            GetAlbumCharacterName(playerAlbumScenarioInfo.m_album_scenario_id);
                        returnMAlbumScenarioDictionary.Add(belAlbumScenarioInfo.id, belAlbumScenarioInfo);
                    }
                }
            }
            return ConvertToAlbumScenarioInfoList(returnMAlbumScenarioDictionary);
        }

        /// <summary>
        /// Lists every master voice scenario of the character and marks one opened when a player
        /// voice record has its id. There is no lock switch, so locked entries are always included
        /// with id, image and title only.
        /// </summary>
        public static List<BELAlbumVoiceScenarioInfo> GetAlbumVoiceScenario(int Character)
        {
            var returnMAlbumScenarioDictionary = new Dictionary<int, BELAlbumVoiceScenarioInfo>();
            var mainAlbumScenarioDictionary = GetAlbumVoiceScenarioByCharacter(Character);

            foreach (var kvpAlbumMCharacter in mainAlbumScenarioDictionary)
            {
                var mAlbumScenario = kvpAlbumMCharacter.Value;
                var belAlbumScenarioInfo = new BELAlbumVoiceScenarioInfo();
                belAlbumScenarioInfo.id = mAlbumScenario.id;
                belAlbumScenarioInfo.image_resource_name = mAlbumScenario.image_resource_name;         
                belAlbumScenarioInfo.title = mAlbumScenario.title;
                foreach (var playerAlbumScenarioInfoKvp in PlayerDataGetter.GetPlayerVoiceScenarioInfoDictionary())
                {
                    var playerAlbumScenarioInfo = playerAlbumScenarioInfoKvp.Value;
                    // As in GetAlbumScenario, the entry is added to the result only after this
                    // walk, so the lookup is empty here and each matching record runs the second
                    // branch.
                    if (playerAlbumScenarioInfo.m_album_voice_scenario_id == mAlbumScenario.id)
                    {
                        var returnBelAlbumScenarioInfo = returnMAlbumScenarioDictionary.ContainsKey(mAlbumScenario.id)
                            ? returnMAlbumScenarioDictionary[mAlbumScenario.id]
                            : null;
                        if (returnBelAlbumScenarioInfo != null &&
                            !returnBelAlbumScenarioInfo.hasReadAlbumDetailIdList.Contains(playerAlbumScenarioInfo
                                .m_album_voice_scenario_id))
                        {
                            returnMAlbumScenarioDictionary[mAlbumScenario.id].hasReadAlbumDetailIdList.Add(
                                playerAlbumScenarioInfo.m_album_voice_scenario_id);
                        }
                        else if (returnBelAlbumScenarioInfo == null)
                        {
                            belAlbumScenarioInfo.id  = mAlbumScenario.id;
                            belAlbumScenarioInfo.title =  mAlbumScenario.title;
                            belAlbumScenarioInfo.m_scenario_id =  mAlbumScenario.m_scenario_id;
                            belAlbumScenarioInfo.isOpened = true;
                            // The name comes from the master voice scenario's character, not from
                            // the player record.
                            belAlbumScenarioInfo.characterName = MasterData.GetMcharacter(mAlbumScenario.m_character_id).name;   
                            belAlbumScenarioInfo.m_character_id = playerAlbumScenarioInfo.m_album_voice_scenario_id;
                         
                        }
                    }
                }
                // Every master voice scenario of the character ends up in the result once, opened
                // or not.
                returnMAlbumScenarioDictionary.Add(belAlbumScenarioInfo.id, belAlbumScenarioInfo);
            }
            return ConvertToAlbumVoiceScenarioInfoList(returnMAlbumScenarioDictionary);
        }

        /// <summary>
        /// Lists every master ending sheet of the character, keyed by sheet id. A sheet is opened
        /// when some player sheet record resolves to a master sheet with the same id; opened sheets
        /// also get the scenario id and the character's name. Unopened sheets keep only id, title,
        /// chapter index and character id.
        /// </summary>
        public static List<BELEndingCompleteSheetInfo> GetEndingCompleteSheetScenario(int character)
        {
            var returnMEndingCompleteSheetDictionary = new Dictionary<int, BELEndingCompleteSheetInfo>();
            var mainEndingCompleteSheetScenarioDictionary = GetEndingCompleteSheetScenarioByCharacter(character);

            foreach (var kvpSheetMCharacter in mainEndingCompleteSheetScenarioDictionary)
            {
                var mEndingCompleteSheet = kvpSheetMCharacter.Value;
                var belEndingCompleteSheetInfo = new BELEndingCompleteSheetInfo();
                belEndingCompleteSheetInfo.id = mEndingCompleteSheet.id;
                belEndingCompleteSheetInfo.title = mEndingCompleteSheet.title;
                belEndingCompleteSheetInfo.chapter_group_index = mEndingCompleteSheet.chapter_group_index;
                belEndingCompleteSheetInfo.m_character_id = mEndingCompleteSheet.m_character_id;

                foreach (var playerEndingCompleteSheetInfoKvp in PlayerDataGetter.GetPlayerEndingCompleteSheetInfoDictionary())
                {
                    var playerEndingCompleteSheetInfo = playerEndingCompleteSheetInfoKvp.Value;
                    // Each player record is resolved to its master sheet inside the per-sheet
                    // loop, so the lookup runs once per pair of master sheet and record, and the
                    // master sheet must exist.
                    var playerEndingCompleteSheet = MasterData.GetMEndingCompleteSheetById(playerEndingCompleteSheetInfo.m_ending_complete_sheet_id);
                    if (playerEndingCompleteSheet.id == mEndingCompleteSheet.id)
                    {
                        // The entry is added only after this walk, so the lookup is empty here and
                        // a matching record always fills the fields below.
                        var returnBelEndingCompleteSheetInfo = returnMEndingCompleteSheetDictionary.ContainsKey(mEndingCompleteSheet.id)
                            ? returnMEndingCompleteSheetDictionary[mEndingCompleteSheet.id]
                            : null;
                        if (returnBelEndingCompleteSheetInfo != null &&
                            !returnBelEndingCompleteSheetInfo.hasReadAlbumDetailIdList.Contains(playerEndingCompleteSheet
                                .m_character_id))
                        {
                            returnMEndingCompleteSheetDictionary[mEndingCompleteSheet.id].hasReadAlbumDetailIdList.Add(
                            playerEndingCompleteSheet.m_character_group_id);
                        }
                        else if (returnBelEndingCompleteSheetInfo == null)
                        {
                            belEndingCompleteSheetInfo.id = mEndingCompleteSheet.id;
                            belEndingCompleteSheetInfo.title = mEndingCompleteSheet.title;
                            belEndingCompleteSheetInfo.m_ending_complete_sheet_scenario_id = mEndingCompleteSheet.m_scenario_id;
                            belEndingCompleteSheetInfo.isOpened = true;
                            belEndingCompleteSheetInfo.characterName = MasterData.GetMcharacter(playerEndingCompleteSheet.m_character_id).name;
                            belEndingCompleteSheetInfo.chapter_group_index = mEndingCompleteSheet.chapter_group_index;
                            belEndingCompleteSheetInfo.m_character_id = mEndingCompleteSheet.m_character_id;

                        }
                    }
                }
                // Every master sheet of the character is added once, opened or not.
                returnMEndingCompleteSheetDictionary.Add(belEndingCompleteSheetInfo.id, belEndingCompleteSheetInfo);
            }
            return ConvertToEndingCompleteSheetInfoList(returnMEndingCompleteSheetDictionary);
        }

        /// <summary>
        /// Follows the same pattern as GetEndingCompleteSheetScenario for the sheets of a character
        /// group that belong to no character. Opened sheets get the scenario id, chapter index and
        /// character id from the resolved master sheet, but characterName is not set for these
        /// entries.
        /// </summary>
        static List<BELEndingCompleteSheetInfo> GetEndingCompleteSheetCommonScenario(int characterGroup)
        {
            var returnMEndingCompleteSheetDictionary = new Dictionary<int, BELEndingCompleteSheetInfo>();
            var mainEndingCompleteSheetScenarioDictionary = GetEndingCompleteSheetScenarioByCharacterGroup(characterGroup);

            foreach (var kvpSheetMCharacter in mainEndingCompleteSheetScenarioDictionary)
            {
                var mEndingCompleteSheet = kvpSheetMCharacter.Value;
                var belEndingCompleteSheetInfo = new BELEndingCompleteSheetInfo();
                belEndingCompleteSheetInfo.id = mEndingCompleteSheet.id;
                belEndingCompleteSheetInfo.title = mEndingCompleteSheet.title;
                belEndingCompleteSheetInfo.m_character_id = mEndingCompleteSheet.m_character_id;
                belEndingCompleteSheetInfo.chapter_group_index = mEndingCompleteSheet.chapter_group_index;

                foreach (var playerEndingCompleteSheetInfoKvp in PlayerDataGetter.GetPlayerEndingCompleteSheetInfoDictionary())
                {
                    var playerEndingCompleteSheetInfo = playerEndingCompleteSheetInfoKvp.Value;
                    // As above, each player record is resolved to its master sheet, which must
                    // exist.
                    var playerEndingCompleteSheet = MasterData.GetMEndingCompleteSheetById(playerEndingCompleteSheetInfo.m_ending_complete_sheet_id);

                    if (playerEndingCompleteSheet.id == mEndingCompleteSheet.id)
                    {
                        var returnBelEndingCompleteSheetInfo = returnMEndingCompleteSheetDictionary.ContainsKey(mEndingCompleteSheet.id)
                            ? returnMEndingCompleteSheetDictionary[mEndingCompleteSheet.id]
                            : null;
                        if (returnBelEndingCompleteSheetInfo != null &&
                            !returnBelEndingCompleteSheetInfo.hasReadAlbumDetailIdList.Contains(playerEndingCompleteSheet
                                .m_character_id))
                        {
                            returnMEndingCompleteSheetDictionary[mEndingCompleteSheet.id].hasReadAlbumDetailIdList.Add(
                                playerEndingCompleteSheet.m_scenario_id);
                        }
                        else if (returnBelEndingCompleteSheetInfo == null)
                        {
                            belEndingCompleteSheetInfo.isOpened = true;
                            belEndingCompleteSheetInfo.m_ending_complete_sheet_scenario_id = playerEndingCompleteSheet.m_scenario_id;
                            belEndingCompleteSheetInfo.chapter_group_index = playerEndingCompleteSheet.chapter_group_index;
                            belEndingCompleteSheetInfo.m_character_id = playerEndingCompleteSheet.m_character_id;
                        }
                    }
                }
                // Locked sheets keep the id, title, character id and chapter index copied before
                // the walk.
                returnMEndingCompleteSheetDictionary.Add(belEndingCompleteSheetInfo.id, belEndingCompleteSheetInfo);
            }
            return ConvertToEndingCompleteSheetInfoList(returnMEndingCompleteSheetDictionary);
        }

        /// <summary>
        /// Collects the master scenarios linked to a character through the album-character table,
        /// keyed by scenario id. Dictionary.Add throws if the table links the same scenario to the
        /// character twice.
        /// </summary>
        static Dictionary<int, MAlbumScenario> GetAlbumScenarioByCharacter(int character)
        {
            var returnMAlbumScenarioDictionary = new Dictionary<int, MAlbumScenario>();

            var mAlbumScenarioCharacterHb = MasterData.albumCharacterHb;
            foreach (DictionaryEntry kvp in mAlbumScenarioCharacterHb)
            {
                var mAlbumCharacter = kvp.Value as MAlbumCharacter;
                if (mAlbumCharacter.m_character_id != character)
                {
                    continue;
                }
                returnMAlbumScenarioDictionary.Add(mAlbumCharacter.m_album_scenario_id,
                    MasterData.GetMAlbumScenario(mAlbumCharacter.m_album_scenario_id));
            }

            return returnMAlbumScenarioDictionary;
        }

        /// <summary>
        /// Voice scenarios carry their own character id, so they are filtered directly and keyed by
        /// their own id.
        /// </summary>
        static Dictionary<int, MAlbumVoiceScenario> GetAlbumVoiceScenarioByCharacter(int character)
        {
            var returnMAlbumScenarioDictionary = new Dictionary<int, MAlbumVoiceScenario>();

            var mAlbumScenarioCharacterHb = MasterData.albumVoiceScenarioHb;
            foreach (DictionaryEntry kvp in mAlbumScenarioCharacterHb)
            {
                var mAlbumCharacter = kvp.Value as MAlbumVoiceScenario;
                if (mAlbumCharacter.m_character_id != character)
                {
                    continue;
                }
                returnMAlbumScenarioDictionary.Add(mAlbumCharacter.id, mAlbumCharacter);
            }

            return returnMAlbumScenarioDictionary;
        }

        /// <summary>
        /// Keeps ending sheets whose m_character_id equals the argument, keyed by sheet id.
        /// </summary>
        static Dictionary<int, MEndingCompleteSheet> GetEndingCompleteSheetScenarioByCharacter(int character)
        {
            var returnMEndingCompleteSheetDictionary = new Dictionary<int, MEndingCompleteSheet>();

            var mainEndingCompleteSheetScenarioHb = MasterData.endingCompleteSheetHb;
            foreach (DictionaryEntry kvp in mainEndingCompleteSheetScenarioHb)
            {
                var mainEndingCompleteSheetCharacter = kvp.Value as MEndingCompleteSheet;
                if (mainEndingCompleteSheetCharacter.m_character_id != character)
                {
                    continue;
                }
                returnMEndingCompleteSheetDictionary.Add(mainEndingCompleteSheetCharacter.id, mainEndingCompleteSheetCharacter);
            }

            return returnMEndingCompleteSheetDictionary;
        }

        /// <summary>
        /// Keeps sheets of the given group that belong to no character, that is, with
        /// m_character_id 0. A sheet with a character id is left to
        /// GetEndingCompleteSheetScenarioByCharacter.
        /// </summary>
        static Dictionary<int, MEndingCompleteSheet> GetEndingCompleteSheetScenarioByCharacterGroup(int characterGroup)
        {
            var retDictionary = new Dictionary<int, MEndingCompleteSheet>();

            var otherHb = MasterData.endingCompleteSheetHb;
            foreach (DictionaryEntry kvp in otherHb)
            {
                var otherEndingCompleteSheet = kvp.Value as MEndingCompleteSheet;
                if (otherEndingCompleteSheet.m_character_group_id != characterGroup || otherEndingCompleteSheet.m_character_id != 0)
                {
                    continue;
                }
                retDictionary.Add(otherEndingCompleteSheet.id, otherEndingCompleteSheet);
            }
            return retDictionary;
        }

        /// <summary>
        /// Joins the names of every character linked to the scenario, each prefixed with a space,
        /// so two characters named A and B give " A B" and no link gives an empty string.
        /// </summary>
        static string GetAlbumCharacterName(int m_album_scenario_id)
        {
            var characterName = string.Empty;
            var mAlbumCharacterList = MasterData.GetAlbumCharacter(m_album_scenario_id);
            foreach (var mAlbumCharacter in mAlbumCharacterList)
            {
                characterName += " " + MasterData.GetMcharacter(mAlbumCharacter.m_character_id).name;
            }

            return characterName;
        }

        /// <summary>
        /// Builds the scenario album across all characters. With includeLock, every master scenario
        /// of the requested type is returned in the order prepared by GetAlbumScenarioSort, opened
        /// or locked. Without it, only scenarios the player has records for are returned, in record
        /// order.
        /// </summary>
        public static List<BELAlbumScenarioInfo> GetAlbumScenarioAll(AlbumType albumType, bool includeLock = true)
        {
            var mainAlbumScenarioDictionary = GetAlbumScenarioSort();
            var returnBELAlbumScenarioInfoDictionary = new Dictionary<int, BELAlbumScenarioInfo>();

            if (includeLock)
            {
                foreach (var kvpAlbumScenario in mainAlbumScenarioDictionary)
                {
                    var mAlbumScenario = kvpAlbumScenario.Value;
                    // A null value from the master lookup, and scenarios of other types, are
                    // skipped.
                    if (mAlbumScenario == null || mAlbumScenario.scenario_type != (int) albumType)
                    {
                        continue;
                    }

                    var belAlbumScenarioInfo = new BELAlbumScenarioInfo();
                    belAlbumScenarioInfo.id = mAlbumScenario.id;
                    belAlbumScenarioInfo.image_resource_name = mAlbumScenario.image_resource_name;
                    belAlbumScenarioInfo.title = mAlbumScenario.title;
                    belAlbumScenarioInfo.type = mAlbumScenario.scenario_type;
                    // With no player records at all, the else branch adds the scenario as locked.
                    if (PlayerDataGetter.GetPlayerScenarioInfoDictionary().Count != 0)
                    {
                        foreach (var playerAlbumScenarioInfoKvp in PlayerDataGetter.GetPlayerScenarioInfoDictionary())
                        {
                            var playerAlbumScenarioInfo = playerAlbumScenarioInfoKvp.Value;
                            // For a record of this scenario, there are two cases. If the entry is
                            // already in the result, because an earlier record for another
                            // scenario added it as locked, the record's detail id is appended when
                            // new and the entry is marked opened. Otherwise this record fills the
                            // entry and adds it.
                            if (playerAlbumScenarioInfo.m_album_scenario_id == mAlbumScenario.id)
                            {
                                var returnBelAlbumScenarioInfo =
                                    returnBELAlbumScenarioInfoDictionary.ContainsKey(mAlbumScenario.id)
                                        ? returnBELAlbumScenarioInfoDictionary[mAlbumScenario.id]
                                        : null;
                                if (returnBelAlbumScenarioInfo != null &&
                                    !returnBelAlbumScenarioInfo.hasReadAlbumDetailIdList.Contains(
                                        playerAlbumScenarioInfo
                                            .m_album_scenario_detail_id))
                                {
                                    returnBelAlbumScenarioInfo.hasReadAlbumDetailIdList.Add(
                                        playerAlbumScenarioInfo.m_album_scenario_detail_id);

                                    // Besides the detail id, the entry is marked opened and its
                                    // character and id fields are overwritten with this record's
                                    // values, which turns a locked entry added earlier into an
                                    // opened one.
                                    returnBelAlbumScenarioInfo.isOpened = true;
                                    returnBelAlbumScenarioInfo.m_character_id =
                                        playerAlbumScenarioInfo.m_character_id;
                                    returnBelAlbumScenarioInfo.m_album_scenario_detail_id =
                                        playerAlbumScenarioInfo.m_album_scenario_detail_id;
                                    returnBelAlbumScenarioInfo.m_album_scenario_id =
                                        playerAlbumScenarioInfo.m_album_scenario_id;
                                    returnBelAlbumScenarioInfo.hasReadAlbumDetailIdList.Add(
                                        playerAlbumScenarioInfo.m_album_scenario_detail_id);
                                    returnBelAlbumScenarioInfo.characterName =
                                        GetAlbumCharacterName(playerAlbumScenarioInfo.m_album_scenario_id);
                                }
                                else if (returnBelAlbumScenarioInfo == null)
                                {
                                    belAlbumScenarioInfo.isOpened = true;
                                    belAlbumScenarioInfo.m_character_id = playerAlbumScenarioInfo.m_character_id;
                                    belAlbumScenarioInfo.m_album_scenario_detail_id =
                                        playerAlbumScenarioInfo.m_album_scenario_detail_id;
                                    belAlbumScenarioInfo.m_album_scenario_id =
                                        playerAlbumScenarioInfo.m_album_scenario_id;
                                    belAlbumScenarioInfo.hasReadAlbumDetailIdList.Add(
                                        playerAlbumScenarioInfo.m_album_scenario_detail_id);
                                    belAlbumScenarioInfo.characterName =
                                        GetAlbumCharacterName(playerAlbumScenarioInfo.m_album_scenario_id);
                                    returnBELAlbumScenarioInfoDictionary.Add(belAlbumScenarioInfo.id,
                                        belAlbumScenarioInfo);
                                }
                            }
                            else
                            {
                                // A record for another scenario still adds this scenario as locked
                                // if it is absent, so after the walk every master scenario of the
                                // type is in the result. A later matching record then finds the
                                // entry here and opens it through the first branch.
                                if (!returnBELAlbumScenarioInfoDictionary.ContainsKey(belAlbumScenarioInfo.id))
                                {
                                    returnBELAlbumScenarioInfoDictionary.Add(belAlbumScenarioInfo.id,
                                        belAlbumScenarioInfo);
                                }
                            }
                        }
                    }
                    else
                    {
                        returnBELAlbumScenarioInfoDictionary.Add(belAlbumScenarioInfo.id,
                            belAlbumScenarioInfo);
                    }
                }
            }
            else
            {
                // This branch lists only scenarios with player records, and the first record for
                // each supplies its fields.
                foreach (var playerAlbumScenarioInfoKvp in PlayerDataGetter.GetPlayerScenarioInfoDictionary())
                {
                    var playerAlbumScenarioInfo = playerAlbumScenarioInfoKvp.Value;
                    var mAlbumScenarioSelected = MasterData.GetMAlbumScenario(playerAlbumScenarioInfo
                        .m_album_scenario_id);
                    // Records whose master scenario is missing or of another type are skipped.
                    if (mAlbumScenarioSelected == null || (int) albumType != mAlbumScenarioSelected.scenario_type)
                    {
                        continue;
                    }

                    var belAlbumScenarioInfo = new BELAlbumScenarioInfo();
                    var returnBelAlbumScenarioInfo =
                        returnBELAlbumScenarioInfoDictionary.ContainsKey(mAlbumScenarioSelected.id)
                            ? returnBELAlbumScenarioInfoDictionary[mAlbumScenarioSelected.id]
                            : null;
                    // The first record for a scenario creates the entry; later ones add a detail
                    // id only once.
                    if (returnBelAlbumScenarioInfo != null &&
                        !returnBelAlbumScenarioInfo.hasReadAlbumDetailIdList.Contains(playerAlbumScenarioInfo
                            .m_album_scenario_detail_id))
                    {
                        returnBELAlbumScenarioInfoDictionary[mAlbumScenarioSelected.id].hasReadAlbumDetailIdList.Add(
                            playerAlbumScenarioInfo.m_album_scenario_detail_id);
                    }
                    else if (returnBelAlbumScenarioInfo == null)
                    {
                        belAlbumScenarioInfo.id = mAlbumScenarioSelected.id;
                        belAlbumScenarioInfo.image_resource_name = mAlbumScenarioSelected.image_resource_name;
                        belAlbumScenarioInfo.title = mAlbumScenarioSelected.title;
                        belAlbumScenarioInfo.type = mAlbumScenarioSelected.scenario_type;
                        belAlbumScenarioInfo.isOpened = true;
                        belAlbumScenarioInfo.m_character_id = playerAlbumScenarioInfo.m_character_id;
                        belAlbumScenarioInfo.m_album_scenario_detail_id =
                            playerAlbumScenarioInfo.m_album_scenario_detail_id;
                        belAlbumScenarioInfo.m_album_scenario_id = playerAlbumScenarioInfo.m_album_scenario_id;
                        belAlbumScenarioInfo.characterName =
                            GetAlbumCharacterName(playerAlbumScenarioInfo.m_album_scenario_id);

                        belAlbumScenarioInfo.hasReadAlbumDetailIdList.Add(
                            playerAlbumScenarioInfo.m_album_scenario_detail_id);
                        returnBELAlbumScenarioInfoDictionary.Add(belAlbumScenarioInfo.id, belAlbumScenarioInfo);
                    }
                }
            }
            return ConvertToAlbumScenarioInfoList(returnBELAlbumScenarioInfoDictionary);
        }

        /// <summary>
        /// Orders the album-character links by character id and then scenario id, both ascending,
        /// using an exchange sort that swaps whenever a later element sorts before the current one;
        /// the cost is quadratic in the number of links. Each scenario is then inserted once, at
        /// the position of its first link. For example, links (2, 7), (1, 9) and (1, 3) sort to (1,
        /// 3), (1, 9), (2, 7) and insert scenarios 3, 9 and 7 in that order.
        /// </summary>
        static Dictionary<int, MAlbumScenario> GetAlbumScenarioSort()
        {
            var returnMAlbumScenarioDictionary = new Dictionary<int, MAlbumScenario>();
            var mAlbumScenarioCharacterList = new List<MAlbumCharacter>();
            var mAlbumScenarioCharacterHb = MasterData.albumCharacterHb;

            foreach (DictionaryEntry kvp in mAlbumScenarioCharacterHb)
            {
                var mAlbumCharacter = kvp.Value as MAlbumCharacter;
                mAlbumScenarioCharacterList.Add(mAlbumCharacter);
            }

            for (var i = 0; i < mAlbumScenarioCharacterList.Count; i++)
            {
                for (var j = i + 1; j < mAlbumScenarioCharacterList.Count; j++)
                {
                    // Character id is the primary key of the order; the scenario id is compared
                    // only when the character ids are equal.
                    if (mAlbumScenarioCharacterList[j].m_character_id <
                        mAlbumScenarioCharacterList[i].m_character_id)
                    {
                        var tmpM = mAlbumScenarioCharacterList[j];
                        mAlbumScenarioCharacterList[j] = mAlbumScenarioCharacterList[i];
                        mAlbumScenarioCharacterList[i] = tmpM;
                    }
                    else if (mAlbumScenarioCharacterList[j].m_character_id ==
                             mAlbumScenarioCharacterList[i].m_character_id)
                    {
                        if (mAlbumScenarioCharacterList[j].m_album_scenario_id <
                            mAlbumScenarioCharacterList[i].m_album_scenario_id)
                        {
                            var tmpM = mAlbumScenarioCharacterList[j];
                            mAlbumScenarioCharacterList[j] = mAlbumScenarioCharacterList[i];
                            mAlbumScenarioCharacterList[i] = tmpM;
                        }
                    }
                }
            }

            // A scenario linked to several characters is inserted under the lowest character id,
            // and later links to it are skipped. Values come straight from the master lookup and
            // are not checked here; GetAlbumScenarioAll skips null values.
            foreach (var mAlbumCharacter in mAlbumScenarioCharacterList)
            {
                if (!returnMAlbumScenarioDictionary.ContainsKey(mAlbumCharacter.m_album_scenario_id))
                {
                    returnMAlbumScenarioDictionary.Add(mAlbumCharacter.m_album_scenario_id,
                        MasterData.GetMAlbumScenario(mAlbumCharacter.m_album_scenario_id));
                }
            }
            return returnMAlbumScenarioDictionary;
        }

        /// <summary>
        /// A character of 0 means every character and uses GetAlbumScenarioAll; any other value
        /// limits the result to that character through GetAlbumScenario.
        /// </summary>
        public static List<BELAlbumScenarioInfo> GetAlbumScenarioByType(AlbumType type, int character,
            bool includeLock = true)
        {
            var albumScenarioSelectedList = character == 0
                ? GetAlbumScenarioAll(type, includeLock)
                : GetAlbumScenario(type, character, includeLock);

            return albumScenarioSelectedList;
        }

        /// <summary>
        /// A character of 0 selects the group's sheets that belong to no character, using
        /// choiceCharacterGroupID; any other value selects that character's sheets and ignores the
        /// group id.
        /// </summary>
        public static List<BELEndingCompleteSheetInfo> GetEndingCompleteSheetByCharacter(int character, int choiceCharacterGroupID)
        {
            var endingCompleteSheetSelectedList = character == 0 ? 
                GetEndingCompleteSheetCommonScenario(choiceCharacterGroupID) : 
                GetEndingCompleteSheetScenario(character);
            return endingCompleteSheetSelectedList;
        }

        /// <summary>
        /// Flattens the dictionary into a list in its enumeration order; a null dictionary gives an
        /// empty list.
        /// </summary>
        static List<BELAlbumScenarioInfo> ConvertToAlbumScenarioInfoList(Dictionary<int, BELAlbumScenarioInfo> albumScenarioDictionary)
        {
            var albumScenarioInfoList = new List<BELAlbumScenarioInfo>();
            if (albumScenarioDictionary == null)
                return albumScenarioInfoList;
            foreach (var kv in albumScenarioDictionary)
            {
                albumScenarioInfoList.Add(kv.Value);
            }
            return albumScenarioInfoList;
        }

        /// <summary>
        /// Flattens voice scenario entries the same way.
        /// </summary>
        static List<BELAlbumVoiceScenarioInfo> ConvertToAlbumVoiceScenarioInfoList(Dictionary<int, BELAlbumVoiceScenarioInfo> albumVoiceScenarioDictionary)
        {
            var albumScenarioInfoList = new List<BELAlbumVoiceScenarioInfo>();
            if (albumVoiceScenarioDictionary == null)
                return albumScenarioInfoList;
            foreach (var kv in albumVoiceScenarioDictionary)
            {
                albumScenarioInfoList.Add(kv.Value);
            }
            return albumScenarioInfoList;
        }

        /// <summary>
        /// Flattens ending sheet entries the same way.
        /// </summary>
        static List<BELEndingCompleteSheetInfo> ConvertToEndingCompleteSheetInfoList(Dictionary<int, BELEndingCompleteSheetInfo> endingCompleteSheetDictionary)
        {
            var endingCompleteSheetInfoList = new List<BELEndingCompleteSheetInfo>();
            if (endingCompleteSheetDictionary == null)
                return endingCompleteSheetInfoList;
            foreach (var kv in endingCompleteSheetDictionary)
            {
                endingCompleteSheetInfoList.Add(kv.Value);
            }
            return endingCompleteSheetInfoList;
        }

        /// <summary>
        /// Copies the master item's fields; the id must exist in the master item table, since the
        /// result is read without a null check.
        /// </summary>
        public static BELItem GetBELItem(int id)
        {
            var belItem = new BELItem();
            var mItem = MasterData.GetMItem(id);
            belItem.id = mItem.id;
            belItem.image_resource_name = mItem.image_resource_name;
            belItem.name = mItem.name;
            belItem.type = mItem.item_type;
            belItem.value = mItem.value;
            belItem.description = mItem.description;
            return belItem;
        }

        /// <summary>
        /// Builds a standalone material view with its bonus scenario and rarity resolved; space is
        /// always 1 here, whatever the master data holds.
        /// </summary>
        public static BELAvatarMaterial GetBELAvatarMaterial(int id)
        {
            var belAvatarMaterial = new BELAvatarMaterial();
            var mAvatarMaterial = MasterData.GetMAvatarMaterial(id);
            belAvatarMaterial.id = mAvatarMaterial.id;
            belAvatarMaterial.is_charge_material = mAvatarMaterial.is_charge_material;
            belAvatarMaterial.avatar_point = mAvatarMaterial.avatar_point;
            belAvatarMaterial.bonusScenario = MasterData.GetMScenario(mAvatarMaterial.m_bonus_scenario_id);
            belAvatarMaterial.avatarMaterialRarity =
                GetBELAvatarMaterialRarity(mAvatarMaterial.m_avatar_material_rarity_id);
            belAvatarMaterial.sell_price = mAvatarMaterial.sell_price;
            belAvatarMaterial.space = 1;
            belAvatarMaterial.type = mAvatarMaterial.item_type;
            return belAvatarMaterial;
        }

        /// <summary>
        /// Copies id, image and rarity_num from the master rarity row, which must exist for the id.
        /// </summary>
        public static BELAvatarMaterialRarity GetBELAvatarMaterialRarity(int id)
        {
            var belAvatarMaterialRarity = new BELAvatarMaterialRarity();
            var mAvatarMaterialRarity = MasterData.GetMAvatarMaterialRarity(id);
            belAvatarMaterialRarity.id = mAvatarMaterialRarity.id;
            belAvatarMaterialRarity.image_resource_name = mAvatarMaterialRarity.image_resource_name;
            belAvatarMaterialRarity.rarity_num = mAvatarMaterialRarity.rarity_num;
            return belAvatarMaterialRarity;
        }

        /// <summary>
        /// Produces one entry per detail row of the player's current login bonus, each joined with
        /// its reward and reward detail; the login bonus info and each reward must exist.
        /// </summary>
        public static List<BELLoginBonusInfo> GetLoginBonusInfo()
        {
            var belLoginBonusInfoList = new List<BELLoginBonusInfo>();
            var playerLoginBonusInfo = PlayerDataGetter.GetPlayerLoginBonusInfo();
            var mLoginBonusDetailList = MasterData.GetMLoginBonusDetailByID(playerLoginBonusInfo.m_login_bonus_id);
            foreach (var mLoginBonusDetail in mLoginBonusDetailList)
            {
                var belLoginBonusInfo = new BELLoginBonusInfo();
                var mReward = MasterData.GetReward(mLoginBonusDetail.m_reward_id);
                // The reward detail is keyed by the same reward id as the reward itself.
                var rewardDetail = MasterData.GetRewardDetai(mLoginBonusDetail.m_reward_id);
                belLoginBonusInfo.id = mLoginBonusDetail.id;
                belLoginBonusInfo.reward_id = mReward.id;
                belLoginBonusInfo.login_num = mLoginBonusDetail.login_num;
                belLoginBonusInfo.rewardDetail = rewardDetail;
                belLoginBonusInfo.reward_sourcename = mReward.image_resource_name;
                belLoginBonusInfo.reward_message = mLoginBonusDetail.reward_message;
                belLoginBonusInfo.reward_title = mLoginBonusDetail.reward_title;
                belLoginBonusInfo.reward_name = mReward.name;
                belLoginBonusInfo.reward_description = mReward.description;
                belLoginBonusInfoList.Add(belLoginBonusInfo);
            }
            return belLoginBonusInfoList;
        }

        /// <summary>
        /// Returns the first record, in dictionary order, of the given item_type with a positive
        /// count. Records with num 0 or below are passed over, and null means none was found. The
        /// record returned is the player's own object, not a copy.
        /// </summary>
        public static PlayerItem GetPlayerItemByType(int type)
        {
            var playerItems = PlayerDataGetter.GetPlayerItemDictionary();
            foreach (var kv in playerItems)
            {
                var playerItem = kv.Value;
                if (playerItem.item_type == type && playerItem.num > 0)
                {
                    return playerItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Works like GetPlayerItemByType but matches on master item id.
        /// </summary>
        public static PlayerItem GetPlayerItemByMItemId(int mItemId)
        {
            var playerItems = PlayerDataGetter.GetPlayerItemDictionary();
            foreach (var kv in playerItems)
            {
                var playerItem = kv.Value;
                if (playerItem.m_item_id == mItemId && playerItem.num > 0)
                {
                    return playerItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Works on the raw player groups passed in, matching each group's own id field rather than
        /// the dictionary key, and returns null when none matches.
        /// </summary>
        public static PlayerCharacterGroup GetCurrentPlayerCharacterGroup(
            Dictionary<int, PlayerCharacterGroup> playerCharacterGroupList)
        {
            foreach (var kvp in playerCharacterGroupList)
            {
                if (kvp.Value.id == PlayerDataGetter.GetPlayer().current_player_character_group_id)
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        /**
     * 某一个CharacterGroupの获取Ending
     */

        public static PlayerEnding GetCharacterGroupEnding(int id)
        {
            // The ending dictionary may be null, which gives null just like a missing match;
            // otherwise the first ending tied to the given group id is returned.
            var playerEndingList = PlayerDataGetter.GetPlayerEndingDictionary();
            if (playerEndingList != null)
            {
                foreach (var kvp in playerEndingList)
                {
                    var playerEnding = kvp.Value;
                    if (playerEnding.player_character_group_id == id)
                    {
                        return playerEnding;
                    }
                }
            }
            return null;
        }
    }
}
