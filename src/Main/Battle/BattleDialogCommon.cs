/*
 * A shared close button for battle dialogs. InstanceSet must be called to hook up the button and
 * read the current response; closing runs the optional callback, plays a cancel sound and destroys
 * the dialog, and OnDestroy removes the listener.
 */
using Game.Common.Api.Model;
using Game.Common.Delegate;
using Game.Common.GlobalData;
using Game.Common.Sound;
using Game.Common.View;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Battle
{
    public class BattleDialogCommon : MonoBehaviour
    {
        public Button closeBtn;
        public BELResponse belResponse;

        public DelegateConstant.VoidDelegate closeBtnOnClickHandler;

        public void InstanceSet()
        {
            closeBtn.onClick.AddListener(CloseBtnOnClickHandler);
            belResponse = PlayerSenceData.response;
        }

        /// <summary>
        /// The callback runs before Destroy, so it can still read this dialog.
        /// </summary>
        void CloseBtnOnClickHandler()
        {
            if(closeBtnOnClickHandler != null)
            {
                closeBtnOnClickHandler();
            }
            SoundControll.getInstance().CreateSound("cancel");
            Destroy(this.gameObject);
        }

        void OnDestroy()
        {
            closeBtn.onClick.RemoveListener(CloseBtnOnClickHandler);
        }
    }
}
