/*
 * Groups the callback signatures shared across screens: no-argument, int and GameObject callbacks,
 * a loaded AssetBundle, a picked ScenarioChoice, and battle callbacks that pass a GameObject with
 * a guest player, an event guest player or a boss id.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using UnityEngine;

namespace Game.Common.Delegate
{
    public class DelegateConstant
    {
        public delegate void VoidDelegate();

        public delegate void IntDelegate(int value);

        public delegate void GameObjectDelegate(GameObject go);

        public delegate void AssetBundleDelegate(AssetBundle assetBundle);

        public delegate void ScenarioChoiceDelegate(ScenarioChoice scenarioChoice);

        public delegate void BattleInfo(GameObject go, GuestPlayer guest);

        public delegate void EventBattleInfo(GameObject go, EventGuestPlayer guest);

        public delegate void BattleBossInfo(GameObject go, int appearedBossId);
    }
}
