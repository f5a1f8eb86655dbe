/*
 * Dialog shown when the player has no experience-up item. Its button opens the shop dialog on the
 * UIContainer, switched to the "Others_Btn" tab, and closes this dialog. Setup goes through
 * InstanceSet inherited from BattleDialogCommon, and the listener is removed again in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Sound;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Main.Battle;
using Game.Main.Shop;

namespace Game.Main.StoryPage {
    /**
     * 経験値アイテム不足時にショップへ誘導するダイアログ
     * 
     **/
	public class ExpUpLackDlg : BattleDialogCommon
    {
        public Button addLPBtn;                                                 // ショップを開くボタン

		// Use this for initialization
		void Start ()
        {
            // InstanceSetメソッド
            InstanceSet();

            // ショップを開くボタンクリック処理
            addLPBtn.onClick.AddListener(AddExpBtnOnClickHandler);
        }

        /**
         * ショップを開くボタンクリック処理
         * 
         **/
        private void AddExpBtnOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("enter", null, null);

            GameObject shopDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
            ShopItemDlg shopItemDlg = shopDlg.GetComponent<ShopItemDlg>();
            shopItemDlg.SwitchTabHandler("Others_Btn");
            
            // Destroying itself leaves only the shop dialog open.
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // ショップを開くボタンクリック処理
            addLPBtn.onClick.RemoveListener(AddExpBtnOnClickHandler);
        }
    }
}
