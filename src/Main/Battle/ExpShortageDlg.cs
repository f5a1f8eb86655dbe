/*
 * Dialog for an experience shortage. Its add button plays the enter sound, opens the shop item
 * dialog on its Others_Btn tab and then destroys itself. The listener is added in Start and
 * removed in OnDestroy.
 */
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Main.Shop;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Battle
{
    public class ExpShortageDlg : BattleDialogCommon
    {
        public Button addExpBtn;

        private void Start()
        {
            this.InstanceSet();
            this.addExpBtn.onClick.AddListener(this.AddLPBtnOnClickHandler);
        }

        private void AddLPBtnOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("enter");
            
            GameObject go = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
            ShopItemDlg shopItemDlg = go.GetComponent<ShopItemDlg>();
            shopItemDlg.SwitchTabHandler("Others_Btn");
            Destroy(this.gameObject);
        }

        private void OnDestroy()
        {
            this.addExpBtn.onClick.RemoveListener(this.AddLPBtnOnClickHandler);
        }
    }
}
