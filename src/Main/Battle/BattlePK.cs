/*
 * Starts the versus animation: it creates the BattlePK prefab in the animation container and
 * passes the two player objects, their names and an optional end callback to its BattleAnim, whose
 * Start uses them after creation.
 */
using Game.Common.Factory;
using Game.Common.Scene;
using UnityEngine;

namespace Game.Main.Battle
{

    public class BattlePK
    {
        public void StartPK(GameObject player1,string playerName1,GameObject player2,string playerName2,BattleAnim.AnimOverCallBackDelegate AnimOverCallBack = null)
        {
            GameObject obj = GameObjectFactory.Create("Game/Main/Battle/Prefab/BattlePK", SceneConstant.animeEffectContainer.transform);

            BattleAnim script = obj.GetComponent<BattleAnim>();
            script.AnimOverCallBack = AnimOverCallBack;
            script.player1 = player1;
            script.player2 = player2;
            script.playerName1 = playerName1;
            script.playerName2 = playerName2;
        }
    }
}
