/*
 * One gacha entry in the GachaTop grid. SetData stores the gacha, shows its name and date range,
 * loads its thumbnail and picks the money or coin icon. A click opens a GachaDetail page for the
 * gacha and records its id in PlayerSenceData.gachaId, which GachaGet later sends with its pay
 * requests.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Delegate;
using Game.Common.Factory;
using Game.Common.Scene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.Util;
using Game.Common.GlobalData;

namespace Game.Main.Gacha
{
    public class GachaThumb : MonoBehaviour,IPointerClickHandler
    {
        [SerializeField]
        public Text name;

        [SerializeField]
        public Text time;

        [SerializeField]
        public Image itemImage;

        [SerializeField]
        public Image coinTypeImage;

        private GachaInfo gachaInfo;



        public void SetData(GachaInfo gachaInfo) {
            this.gachaInfo = gachaInfo;
            name.text = gachaInfo.name;
            // A zero timestamp drops that side of the range. Both set gives MM/dd~MM/dd, start
            // only gives MM/dd~, end only gives MM/dd, and neither gives empty text.
            string displayTime = gachaInfo.start_time == 0 ? string.Empty : DateTimeUtil.TimestampToDateTime(gachaInfo.start_time).ToString("MM/dd") + "~";
            displayTime += gachaInfo.end_time == 0 ? string.Empty : DateTimeUtil.TimestampToDateTime(gachaInfo.end_time).ToString("MM/dd");
            time.text = displayTime;
            SetItemImage(AssetBundleName.Gacha, gachaInfo.image_resource_name);
            if(gachaInfo.is_money_gacha)
            {
                coinTypeImage.sprite = PrefabImage.Get("Game/Main/Gacha/Prefab/Image/money");
            }
            else
            {
                coinTypeImage.sprite = PrefabImage.Get("Game/Main/Gacha/Prefab/Image/gacha_coin");
            }
            // Resizes the icon to the chosen sprite's own size, since the two icons come from
            // different sprites.
            coinTypeImage.SetNativeSize();
        }

        private void SetItemImage(AssetBundleName type, string resourceName)
        {
            // The thumbnail sprite name is the gacha's image resource name with _th appended, so
            // abc becomes abc_th.
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(type.ToString(), resourceName+"_th", itemImage);
        }



        public void OnPointerClick(PointerEventData eventData)
        {
            Debuger.Log("gacha item click...");
            GameObject gachaDetailPage = StackViewFactory.Create("Game/Main/Gacha/Prefab/GachaDetail", SceneConstant.sceneContainer.pageContainer).gameObject;
            GachaDetail gachaDetailScript = gachaDetailPage.GetComponent<GachaDetail>();
            gachaDetailScript.SetData(gachaInfo);
            PlayerSenceData.gachaId = gachaInfo.id;
        }
    }
}
