/*
 * Confirmation dialog for deleting one present. The caller fills it with SetData and a
 * delPresentClick delegate. Confirm plays a tap sound, destroys the dialog and passes the stored
 * id and item to that delegate. Close only plays a cancel sound and destroys the dialog.
 */
using Debuger = Game.Common.Debug.Debuger;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Language;
using Game.Common.Module;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Present
{
    public class DelPresentConfirm : MonoBehaviour {
        public Text titleText;
        public Text descriptionText;
        public Text delPresentName;
        public Button confirmBtn;
        public Button closeBtn;
        [HideInInspector]
        public int presentID;
        [HideInInspector]
        public PresentBox presentBoxItem;

        public delegate void ButtonClick(int presentID, PresentBox presentBoxItem);
        public ButtonClick delPresentClick;

		// Use this for initialization
		void Start()
		{
			SetStaticText();
			confirmBtn.onClick.AddListener(DelPresentClick);
			closeBtn.onClick.AddListener(CloseBtnClick);
		}

		/// <summary>
		/// 设定静态文字
		/// </summary>
		void SetStaticText()
		{
			titleText.text = LanguageJP.PRESENT_DELPRESENTCONFIRM_TITLETEXT;
			descriptionText.text = LanguageJP.PRESENT_DELPRESENTCONFIRM_DESCRIPTION;
			confirmBtn.GetComponentInChildren<Text>().text = LanguageJP.PRESENT_DELPRESENTCONFIRM_CONFIRMDELBTNTEXT;
		}

		/// <summary>
		/// 设定数据
		/// </summary>
		/// <param name="Item"></param>
		public void SetData(int ID, PresentBox Item)
		{
			presentID = ID;
			presentBoxItem = Item;
			// Item must not be null, since its name is read here.
			delPresentName.text = presentBoxItem.name;
		}

		void DelPresentClick()
		{
			SoundControll.getInstance().CreateSound("tap");
			// Unity destroys the object at the end of the frame, so the delegate below still runs
			// with the stored fields.
			Destroy(gameObject);
			// Nothing is called when no delegate was assigned.
			if (delPresentClick != null)
			{
				delPresentClick(presentID, presentBoxItem);
			}
		}

		void CloseBtnClick()
		{
			SoundControll.getInstance().CreateSound("cancel");
			Destroy(gameObject);
		}


		// Update is called once per frame
		void Update()
		{

		}

		void OnDestroy()
		{
			// Detaches the handlers that Start added.
			confirmBtn.onClick.RemoveListener(DelPresentClick);
			closeBtn.onClick.RemoveListener(CloseBtnClick);
		}
	}
}
