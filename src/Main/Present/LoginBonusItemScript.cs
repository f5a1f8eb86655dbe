/*
 * Draws one day cell of the login bonus calendar and opens its detail popup on click. SetData
 * loads the day-number image, the reward image (item or avatar material, chosen as in
 * LoginBonusDetailDlg) and, if isGet is already true, the stamp. For this reason
 * LoginBonusDlgScript sets isGet and loginBonusDlg before calling it. Clicks are gated by the
 * parent dialog's isCanClick flag. This class clears the flag when a popup opens and sets it again
 * on the popup's OK, so cells sharing one dialog open only one popup at a time. BonusGetAnima
 * plays the stamp-drop animation for today's cell.
 */
using DG.Tweening;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Action = Game.Common.Scene.SceneConstant.Action;
using SecondAction = Game.Common.Scene.SceneConstant.SecondAction;
using TopPageId = Game.Common.Scene.SceneConstant.TopPageId;

namespace Game.Main.Present
{
    public class LoginBonusItemScript : MonoBehaviour,IPointerClickHandler
    {
        public Image dateNumImage;
        public Image bonusitem;
        public Image bonusItemAvatar;
        public Image bonusGet;
        [HideInInspector] public LoginBonusDlgScript loginBonusDlg;
        [HideInInspector] public bool isGet = false;
        private GameObject loginBonusDetailPopup;
        private BELLoginBonusInfo loginBonusDetail;

        public void SetData(int dateNumber,BELLoginBonusInfo loginBonus)
        {
            this.loginBonusDetail = loginBonus;
            // Day images are named by day number; day 3, for example, loads logbo_3 from the
            // LoginBonus bundle.
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.LoginBonus.ToString(), "logbo_" + dateNumber, dateNumImage);
            if(loginBonusDetail.rewardDetail.m_item_id != 0){
                // Item rewards use a logbo_-prefixed sprite from the LoginBonus bundle, unlike the
                // detail dialog, which loads reward_sourcename from the Item bundle.
                this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.LoginBonus.ToString(), "logbo_" + loginBonusDetail.reward_sourcename, bonusitem);
                bonusitem.gameObject.SetActive(true);
                bonusItemAvatar.gameObject.SetActive(false);
            } else if (loginBonusDetail.rewardDetail.m_avatar_material_id != 0) {
                bonusitem.gameObject.SetActive(false);
                bonusItemAvatar.gameObject.SetActive(true);
                MAvatarMaterial avatarMaterial= GlobalData.MasterData.GetMAvatarMaterial(loginBonusDetail.rewardDetail.m_avatar_material_id);
                // Same item_type-to-bundle mapping as LoginBonusDetailDlg; unknown codes load
                // nothing.
                switch (avatarMaterial.item_type)
                {
                    case 112:
                        {
                             SetItemImage(AssetBundleName.Make, avatarMaterial.image_resource_name);
                             break;
                             
                        } 
                    case 11:
                        {
                             SetItemImage(AssetBundleName.Face, avatarMaterial.image_resource_name);
                             break;
                             
                        } 
                    case 111:
                        {
                             SetItemImage(AssetBundleName.Body, avatarMaterial.image_resource_name);
                             break;
                        } 
                    case 110:
                        {
                             SetItemImage(AssetBundleName.Logo, avatarMaterial.image_resource_name);
                             break;
                        } 
                    case 109:
                        {
                             SetItemImage(AssetBundleName.Effect, avatarMaterial.image_resource_name);
                             break;
                        } 
                    case 16:
                        {
                             SetItemImage(AssetBundleName.Background, avatarMaterial.image_resource_name);
                             break;
                        } 
                }
            }
            // isGet is read only here, so setting it after SetData does not add the stamp.
            if (isGet)
            {
                gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.LoginBonus.ToString(), "logbo_stamp", bonusGet);
                bonusGet.gameObject.SetActive(true);
            }
        }
        private void SetItemImage(AssetBundleName type,string sourcName)
        {
            this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(type.ToString(), sourcName, bonusItemAvatar);
        }
        public void OnPointerClick(PointerEventData data)
        {
            // Cells without a parent dialog ignore clicks, as do all cells while the grid is still
            // building or a popup is open.
            if (loginBonusDlg!= null && loginBonusDlg.isCanClick)
            {
                loginBonusDlg.isCanClick = false;
                loginBonusDetailPopup = Game.Common.Factory.GameObjectFactory.Create("Game/Main/Present/Prefab/LoginBonusDetailDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);
                LoginBonusDetailDlg dlg = loginBonusDetailPopup.GetComponent<LoginBonusDetailDlg>();
                // The popup's OK calls ConfirmClick, which re-enables clicks and destroys the
                // popup; the popup itself only makes that callback.
                dlg.okButtonClick = ConfirmClick;
                dlg.SetData(loginBonusDetail);
            }
        }

        public void BonusGetAnima(bool isFirstLogin)
        {
            this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.LoginBonus.ToString(), "logbo_stamp", bonusGet);
            bonusGet.gameObject.SetActive(true);
            bonusGet.transform.localScale = new Vector3(3f, 3f, 3f);
            // GetComponentInParent checks the stamp's own object first, so this moves the stamp
            // itself last among its siblings, drawing it above the other images in the cell.
            bonusGet.GetComponentInParent<RectTransform>().SetAsLastSibling();
            // The stamp starts at 3x scale, waits 0.6 s, then shrinks linearly to 1x over 0.3 s,
            // for a total of 0.9 s.
            bonusGet.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetDelay(0.6f).SetEase(Ease.Linear).OnComplete(DestroyGameObject);
        }

        void DestroyGameObject()
        {
            // The same lookup returns the stamp's own RectTransform, so this moves the stamp back
            // to sibling index 4 once the animation ends.
            bonusGet.GetComponentInParent<RectTransform>().SetSiblingIndex(4);
        } 

		private void ConfirmClick()
		{
            // Re-enables clicks on every cell of the parent dialog before the popup is removed.
            loginBonusDlg.isCanClick = true;
            Destroy(loginBonusDetailPopup);
		}
    }
}
