/*
 * Instantiates prefabs, either from a Resources path or from an existing GameObject, under an
 * optional parent, then applies position and scale. Path-based calls load the asset with
 * Resources.Load and name the copy after the last path segment. The RectTransform overloads set
 * anchored position, size and scale through one shared helper and can move the copy to the front
 * of its siblings. A lazily created shared instance is exposed through GetInstance.
 */
using System;
using UnityEngine;

namespace Game.Common.View
{
    public class InstantiateController
    {

        /// <summary>
        /// Filled lazily by GetInstance; because the field is public, outside code can also replace
        /// or clear it.
        /// </summary>
        public static InstantiateController INSTANTIATE_CONTROLLER;

        public static InstantiateController GetInstance()
        {
            if (INSTANTIATE_CONTROLLER == null)
            {
                INSTANTIATE_CONTROLLER = new InstantiateController();
            }

            return INSTANTIATE_CONTROLLER;
        }

        public GameObject InstantiateGameObject(string path, Vector3 position, Vector3 scale, Transform parent = null)
        {
            // Position and scale are set after SetParent, so they end up as local values relative
            // to the new parent.
            Transform transform = GetTransformSetNameAndParent(path, parent);
            transform.transform.localPosition = position;
            transform.transform.localScale = scale;

			return transform.gameObject;
		}

        public GameObject InstantiateGameObject(GameObject go, Vector3 position, Vector3 scale, Transform parent = null)
        {
            GameObject transform = UnityEngine.Object.Instantiate(go);
            transform.transform.SetParent(parent);
            transform.transform.localPosition = position;
            transform.transform.localScale = scale;

			return transform;
		}

        public GameObject InstantiateGameObject(string path, Vector2 anchoredPosition, Vector2 sizeDelta, Vector3 scale, Transform parent = null, bool isASC = true)
        {
            Transform transform = GetTransformSetNameAndParent(path, parent);
            RectTransform rectTransform = transform.GetComponent<RectTransform>(); 
            SetRectTransform(rectTransform, anchoredPosition, sizeDelta, scale, isASC);

			return transform.gameObject;
		}

		public GameObject InstantiateGameObject(GameObject go, Vector2 anchoredPosition, Vector2 sizeDelta, Vector3 scale, Transform parent = null, bool isASC = true)
		{
			GameObject _prefabGameObject = UnityEngine.Object.Instantiate(go);
			_prefabGameObject.transform.SetParent(parent);
			RectTransform rectTransform = _prefabGameObject.GetComponent<RectTransform>();
			SetRectTransform(rectTransform, anchoredPosition, sizeDelta, scale, isASC);

			return _prefabGameObject;
		}

		private void SetRectTransform(RectTransform rectTransform, Vector2 anchoredPosition, Vector2 sizeDelta, Vector3 scale, bool isASC)
		{
			rectTransform.anchoredPosition = anchoredPosition;
			// Reassigning through anchoredPosition3D forces z to 0.
			rectTransform.anchoredPosition3D = new Vector3(anchoredPosition.x, anchoredPosition.y, 0f);
			rectTransform.sizeDelta = sizeDelta;
			rectTransform.localScale = scale;

			// When isASC is false, the copy becomes the first sibling, which Unity UI draws
			// beneath its siblings.
			if (!isASC)
			{
				rectTransform.SetSiblingIndex(0);
			}
		}

        private Transform GetTransformSetNameAndParent(string path, Transform parent = null)
        {
            Transform transform = UnityEngine.Object.Instantiate(Resources.Load<Transform>(path));
            transform.name = GetName(path);
            transform.transform.SetParent(parent);
            return transform;
        }

        /// <summary>
        /// Returns the text after the last '/', e.g. "Game/Main/Foo" gives "Foo"; a path without
        /// '/' is returned whole.
        /// </summary>
        private string GetName(string path)
        {
            string[] pathSplit = path.Split('/');
            return pathSplit[pathSplit.Length - 1];
        }
    }
}
