/*
 * Shows the outcome of a vote: SetData writes the reward amount, formatted by
 * NumberFormat.NumberThreeSprite, and the vote count into the success message. Both buttons play a
 * tap sound and close the popup, so vote again simply reveals the screen underneath.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Popup;
using Game.Common.Api.Model;
using Game.Common.Cache;
using Game.Common.GlobalData;
using Game.Common.Api.BusinessEntities;
using Game.Common.MyAvatarImage;
using Game.Main.Avatar;
using obj = Game.Common.Cache.ObjectCache;
using Game.Common.ConstDef;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Cache;
using Game.Util;
using Game.Common.Data;
using DG.Tweening;
using Game.Common.Language;
using Game.Common.View;
using Game.Common.Module;
using Game.Common.Factory;
using Game.Common.Sound;
using Game.Common.Scene;

namespace Game.Main.Ranking
{
    public class VoteSuccessDlg : MonoBehaviour {
        public Text getMoneyText;
        public Button voteAginBtn;
        public Button closeBtn;

        void Start(){
            voteAginBtn.onClick.AddListener (VoteAginBtnClickHandler);
            closeBtn.onClick.AddListener (CloseBtnClickHandler);
        }
        /// <summary>
        /// Only text is set here, so this can run before or after Start.
        /// </summary>
        public void SetData(int money,int count){
         getMoneyText.text = string.Format(LanguageJP.RANKING_VOTERANKING_DOVOTE_SUCCEED,NumberFormat.NumberThreeSprite(money),count.ToString());
        }
        private void VoteAginBtnClickHandler(){
            SoundControll.getInstance ().CreateSound ("tap", null, null);
            Destroy (gameObject);
        }
        private void CloseBtnClickHandler(){
            SoundControll.getInstance().CreateSound("tap", null, null);
            Destroy(gameObject);
        }

    }
}
