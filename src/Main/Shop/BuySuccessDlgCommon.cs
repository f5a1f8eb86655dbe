/*
 * Closes a purchase-success dialog: SetUp wires the close button, which plays a cancel sound and
 * destroys the dialog, and DestroyObject also removes one other object found by name.
 */
using Game.Common.Language;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Shop
{
    public class BuySuccessDlgCommon : MonoBehaviour
    {
        public Button closeBtn;

        /// <summary>
        /// Must be called after creation; the close listener is only added here and is removed in
        /// OnDestroy.
        /// </summary>
        public void SetUp()
        {
            closeBtn.onClick.AddListener(CloseBtnOnClickHandler);
        }

        public void CloseBtnOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("cancel", null, null);
            Destroy(gameObject);
        }

        public void DestroyObject(string destroyObjedtName)
        { 
            GameObject noteObject = GameObject.Find(destroyObjedtName);
            Destroy(noteObject);
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            closeBtn.onClick.RemoveListener(CloseBtnOnClickHandler);
        }
    }
}
