/*
 * Dialog shown when LP runs short; its only action sends the player to the shop's recovery tab.
 * Start runs the base InstanceSet and hooks the button. The click plays a sound, opens ShopItemDlg
 * under the UI container, switches it to the RecoverySp_Btn tab and destroys this dialog, and
 * OnDestroy unhooks the handler.
 */
using Game.Common.Api.Model;


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using DG.Tweening;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.View;
using Game.Common.Factory;
using Game.Common.Scene;

using Game.Common.Sound;
using Game.Main.Shop;

namespace Game.Main.Battle
{
    /// <summary>
    /// LP不足ダイアログコントローラー
    /// </summary>
    public class LPShortageDlg : BattleDialogCommon
    {
        /// <summary>
        /// LP回復ボタン
        /// </summary>
        public Button addLPBtn;

        // Use this for initialization
        void Start()
        {
            InstanceSet();

            addLPBtn.onClick.AddListener(AddLPBtnOnClickHandler);
        }

        /// <summary>
        /// LP回復ボタン押下イベント
        /// </summary>
        private void AddLPBtnOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("enter", null);

            var dialogManager = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
            var script = dialogManager.GetComponent<ShopItemDlg>();
            script.SwitchTabHandler("RecoverySp_Btn");

            // Unity destroys objects at the end of the frame, so the shop dialog opened above is
            // already in place when this one goes away.
            Destroy(gameObject);
        }

        /// <summary>
        /// ダイアログの削除時のハンドラ呼び出し解除
        /// </summary>
        private void OnDestroy()
        {
            addLPBtn.onClick.RemoveListener(AddLPBtnOnClickHandler);
        }
    }
}
