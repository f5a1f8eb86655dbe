/*
 * Destroys its own GameObject when a pointer click reaches it through the UI event system.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Game.Common.Scene
{
    public class AutoDestroyByClick : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            Object.Destroy(gameObject);
        }
    }
}
