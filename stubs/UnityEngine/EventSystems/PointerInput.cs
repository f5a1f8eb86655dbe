// Host-facing input for the engine stand-in: a tap or typed text reaches the UI as a user's press or edit would
// (typed into a slider, the text is the value it is dragged to).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        /// <summary>
        /// Events go straight to target with no raycast, unlike Unity's input module, which sends a
        /// press to the topmost graphic that takes raycasts, so here an object covered by another
        /// still gets the tap.
        /// </summary>
        public static void Tap(GameObject target)
        {
            if (target == null || !target.activeInHierarchy || !GroupsAllow(target, true))
            {
                return;
            }
            EventSystem system = EventSystem.current;
            if (system != null)
            {
                // Clears the selection on every tap, unlike Unity, which clears it only when the
                // pressed object's select handler is not the object already selected.
                system.SetSelectedGameObject(null);
            }
            PointerEventData data = new PointerEventData(system);
            data.button = PointerEventData.InputButton.Left;
            data.position = target.transform.position;

            GameObject press = EventHandler<IPointerDownHandler>(target);
            if (press != null)
            {
                Execute<IPointerDownHandler>(press, h => h.OnPointerDown(data));
            }
            else
            {
                press = EventHandler<IPointerClickHandler>(target);
            }
            if (press == null)
            {
                return;
            }
            Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            if (EventHandler<IPointerClickHandler>(target) == press)
            {
                Execute<IPointerClickHandler>(press, h => h.OnPointerClick(data));
            }
        }

        // A long press: the pointer goes down on the target and stays while `hold` runs; it comes up over what the
        // press has opened, so no click follows.
        public static void Press(GameObject target, Action hold)
        {
            GameObject press = target == null || !target.activeInHierarchy || !GroupsAllow(target, true) ? null : EventHandler<IPointerDownHandler>(target);
            if (press == null)
            {
                return;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = PointerEventData.InputButton.Left;
            data.position = target.transform.position;
            Execute<IPointerDownHandler>(press, h => h.OnPointerDown(data));
            hold();
            Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
        }

        public static bool IsTappable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || !GroupsAllow(go, true))
            {
                return false;
            }
            foreach (Component c in Handlers(go))
            {
                if (c is IPointerClickHandler || c is IPointerDownHandler || c is IPointerUpHandler)
                {
                    Selectable selectable = c as Selectable;
                    if (selectable == null || selectable.IsInteractable())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static void Type(GameObject target, string text)
        {
            if (target == null || !target.activeInHierarchy || !GroupsAllow(target, true))
            {
                return;
            }
            foreach (Component c in Handlers(target))
            {
                InputField field = c as InputField;
                if (field != null && field.IsInteractable())
                {
                    field.text = text;
                    field.onEndEdit.Invoke(field.text);
                    return;
                }
                Slider slider = c as Slider;
                if (slider != null && slider.IsInteractable())
                {
                    slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                    return;
                }
            }
        }

        // False when a CanvasGroup on the object or above it stops raycasts (blocksRaycasts) or interaction.
        internal static bool GroupsAllow(GameObject go, bool raycast)
        {
            // Climbs to the root whatever a group's ignoreParentGroups says, unlike Unity, where
            // such a group stops the groups above it from counting.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    CanvasGroup group = c as CanvasGroup;
                    if (group != null && group.enabled && !(raycast ? group.blocksRaycasts : group.interactable))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // The object's components that take events: enabled behaviours and the other components.
        private static List<Component> Handlers(GameObject go)
        {
            List<Component> result = new List<Component>();
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour behaviour = c as Behaviour;
                if (behaviour == null || behaviour.enabled)
                {
                    result.Add(c);
                }
            }
            return result;
        }

        // The object, or the nearest one above it, that has a handler of type T.
        private static GameObject EventHandler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (Component c in Handlers(t.gameObject))
                {
                    if (c is T)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        private static void Execute<T>(GameObject go, Action<T> run)
        {
            foreach (Component c in Handlers(go))
            {
                if (!(c is T))
                {
                    continue;
                }
                try
                {
                    run((T)(object)c);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
