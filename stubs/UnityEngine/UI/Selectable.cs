// Stand-in for Unity's UnityEngine.UI.Selectable: the base of the controls a user can press.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable { get; set; } = true;

        public virtual bool IsInteractable()
        {
            return interactable && PointerInput.GroupsAllow(gameObject, false);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && eventData.currentEventSystem != null)
            {
                eventData.currentEventSystem.SetSelectedGameObject(gameObject);
            }
        }
    }
}
