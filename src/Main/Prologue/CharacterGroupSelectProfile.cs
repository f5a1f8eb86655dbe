/*
 * Shows one character's detail art in a carousel, plays that character's voice line, and tells
 * taps apart from drags. A pointer-up that lands within 15 units of the pointer-down position
 * counts as a tap and snaps the carousel to its closest item.
 */
using AsPerSpec;
using DG.Tweening;
using Game.Common.Assetbundle;
using Game.Common.MasterEntities;
using Game.Common.Sound;
using Game.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Main.Prologue
{
    public class CharacterGroupSelectProfile : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Image characterDetail;
		public Button voiceBtn;
        private MCharacter mCharacter;
		private Vector2 beginPosition;
		public CarouselToggler carouselScript;

        void Start()
		{
			voiceBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(VoiceBtnOnClickHandler));
        }

        void OnDestroy()
		{
			voiceBtn.onClick.RemoveListener(new UnityEngine.Events.UnityAction(VoiceBtnOnClickHandler));
        }

		private void VoiceBtnOnClickHandler()
		{
			// The clip name is built from the id padded to three digits; for example, id 7 gives
			// "cv007_select". SetData must have run first, or mCharacter is null here.
			SoundControll.getInstance().CreateSound(string.Format("cv{0:D3}_select", mCharacter.id));
        }
        
        public void SetData(MCharacter mCharacter)
        {
            this.mCharacter = mCharacter;
			// The sprite path is image_resource_name with "_Detail" appended.
			characterDetail.sprite = PrefabImage.Get("Game/StartSplash/Prefab/Image/"+mCharacter.image_resource_name + "_Detail");
        }

		public void OnPointerDown(PointerEventData data)
		{
			Clear();
			beginPosition = data.position;
		}

		public void OnPointerUp(PointerEventData data)
		{
			// PointerEventData.position is in screen pixels, so any move shorter than 15 pixels
			// between down and up is taken as a tap.
			if (Vector2.Distance(data.position, beginPosition) < 15f)
			{
				EndClick();
			}
			Clear();
		}

		private void Clear()
		{
			beginPosition = Vector2.zero;
		}

		public void EndClick()
		{
			carouselScript.SnapToClosest();
		}
    }
}
