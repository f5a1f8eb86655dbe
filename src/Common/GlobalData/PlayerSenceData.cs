/*
 * Static fields hold player, guest, event and registration state that stays in memory for as long
 * as the app runs, so any code can read or write it without holding an instance. ClearCache resets
 * only the registration names, the selected character and the popup list; the other static fields
 * keep their values.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Main.Prologue;
using Game.Api.Model.PlayerSignIn;
using Game.Common.MasterEntities;
using Game.Common.Api.Model;

namespace Game.Common.GlobalData
{
    public class PlayerSenceData
    {
        /// <summary>
        /// Each list starts empty and is shared by all readers; nothing in this class resets it
        /// except where ClearCache does so for hasPopupInformations.
        /// </summary>
        public static List<int> hadPKGuestList = new List<int>();
        public static int mBossId = 0;
        public static int totalNum = 0;
        public static List<GuestPlayer> guestPlayerList = new List<GuestPlayer>();
        public static int eventTotalNum = 0;
        public static List<EventGuestPlayer> eventGuestPlayerList = new List<EventGuestPlayer>();
        public static List<int> eventHadPKGuestList = new List<int>();
        public static int gachaId = 0;
        public static int arataCloseFlagTime;
        public static int serverCurrentTime;
        public static int favorUpPoint = 0;
        public static string playerFirstName;
        public static string playerLastName;
        public static CharacterGroupItem registerSelectedCharacterGroup;
        public static CharacterItem registerSelectedCharacter;
        public static int eyeId;
        public static int hairId;
        public static PlayerCharacter playerCharacter;

        public static MCharacter currentCharacter;
        public static int currentMCharacterGroupId;
        public static int albumDetailCharacterId;

        public static List<int> hasPopupInformations = new List<int>();
        public static BELResponse response;

        public static bool duringFeverTime;
        public static bool eventDuringFeverTime;
        public static BELResponse eventResponse;
        public static string accessToken;
        /// <summary>
        /// Unlike the fields around it, this is an instance field, so each PlayerSenceData object
        /// has its own copy, starting at 4.
        /// </summary>
        public int guestPlayerCount = 4;

        /// <summary>
        /// Names become empty strings rather than null, so callers can use them without a null
        /// check after a reset; registerSelectedCharacterGroup, eyeId and hairId are left as they
        /// were.
        /// </summary>
        public static void ClearCache()
        {
            playerFirstName = string.Empty;
            playerLastName = string.Empty;
            registerSelectedCharacter = null;
            hasPopupInformations.Clear();
        }
    }
}
