/*
 * Tracks the active event through one shared instance: isEvent and currentEventId are stored on
 * it, GetEvent resolves that id against the master events table, and the background sprite and the
 * time status both build on that result. GetCurrentEventCharacter reads the player's event
 * characters and does not depend on currentEventId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Common;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.MasterEntities;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Assetbundle;
using Game.Common.GlobalData;

namespace Game.Events.Avatar
{
    /// <summary>
    /// 获取标识是否有开启活动
    /// </summary>
    public class EventInstance
    {
        //是否有活动
        public bool isEvent;
        //当前活动ID
        public int currentEventId;

        /// <summary>
        /// Created by GetInstance on its first call and reused on every later call.
        /// </summary>
        private static EventInstance eventInstance;

        //GetEventEffectStatusの値
        public enum EventEffectStatusEnum
        {
            READY = 1,
            IN_PROGRESS = 2,
            AFTER = 3
        }
        
        public EventInstance()
        {
        }

        //获取单例
        public static EventInstance GetInstance()
        {
            if (null == eventInstance)
            {
                eventInstance = new EventInstance();
            }
            return eventInstance;
        }

        //创建活动背景图片
        public void CreateBgSprite(Transform transform)
        {
            if (null == transform)
            {
                return;
            }
            AssetBundleSpriteSetter spriteSetter = transform.gameObject.AddComponent<AssetBundleSpriteSetter>();
            string assetBundleName = AssetBundleName.EventCharacter.ToString();
            // GetEvent gives null when currentEventId is 0 or not found, and its result is read
            // here without a check, so a valid currentEventId must be set first.
            string assetName = GetEvent().backgroud_image_resource_name;
            GameObject eventBg = GameObjectFactory.CreateEventBg(transform);
            spriteSetter.CreateSprite(assetBundleName, assetName, eventBg.GetComponent<Image>());
        }

        /// <summary>
        /// 对比活动时间
        /// </summary>
        public int GetEventEffectStatus()
        {
            MEvents events = GetEvent();
            // Local DateTime.Now is compared with the parsed times, and the boundaries count as
            // running. Example: with start 10:00 and end 18:00, 18:00 gives 1, 18:01 gives 2 and
            // 09:59 gives 3.
            DateTime startTime = DateTime.Parse(events.start_at);
            DateTime endTime = DateTime.Parse(events.end_at);
            if (DateTime.Now > endTime)
            {
                return 2;   //活动结束
            }
            if (DateTime.Now < startTime)
            {
                return 3;   //活动未开始 
            }
            return 1;   //活动开始
        }
        
        //获取当前活动角色
        public EventCharacter GetCurrentEventCharacter()
        {
            EventCharacter eventCharacter = null;
            Dictionary<int, EventCharacter> eventCharacterDictionary = PlayerDataGetter.GetEventCharacterDictionary();
            if (null == eventCharacterDictionary)
            {
                return eventCharacter;
            }
            // The first entry with a non-zero is_current wins, in dictionary enumeration order;
            // null comes back when no entry is current.
            foreach (KeyValuePair<int, EventCharacter> kvp in eventCharacterDictionary)
            {
                if (0 == kvp.Value.is_current)
                {
                    continue;
                }
                eventCharacter= kvp.Value;
                break;
            }
            return eventCharacter;
        }
        
        /// <summary>
        /// 获取活动表数据
        /// </summary>
        /// <returns>当前活动MEvents</returns>
        public MEvents GetEvent()
        {
            // 0 means no event is selected, so null is returned without scanning.
            if (0 != currentEventId)
            {
                Hashtable eventsHashTable = MasterData.eventsHb;
                foreach (DictionaryEntry de in eventsHashTable)
                {
                    // Matches on each value's id field, not on the table key; no match falls
                    // through to null.
                    if ((de.Value as MEvents).id == currentEventId)
                    {
                        return de.Value as MEvents;
                    }
                }
            }
            return null;
        }
    }
}
