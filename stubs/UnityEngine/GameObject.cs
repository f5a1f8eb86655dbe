// Stand-in for the Unity engine's GameObject: components, activation, lookups and script messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        // A prefab held by Resources (or a clone being built): not part of the scene.
        internal bool isAsset;
        // Built from a blank prefab: lookups of parts it lacks add blank ones.
        internal bool blank;
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Engine.Register(this);
            // Every object gets a RectTransform as its first component and its transform. Unity
            // gives a plain GameObject a Transform and adds a RectTransform only for UI objects.
            Engine.AddComponentInternal(this, typeof(RectTransform), false);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfFlag || isAsset)
                {
                    return false;
                }
                Transform parent = transform.parentTransform;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            Engine.ActivationChanged(this, was);
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponentInternal(this, componentType, true);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            // On a blank object, a missing component is added when the engine allows the type.
            // Unity's GetComponent never adds anything; it returns null.
            if (blank && Engine.CanAdd(type))
            {
                return AddComponent(type);
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component found = FindInChildren(type, includeInactive);
            // On a blank object, a miss is retried among inactive objects too. If that also fails,
            // a child part named after the type is built and its component is returned. Unity
            // would return null.
            if (found == null && blank && Engine.CanAdd(type))
            {
                found = FindInChildren(type, true);
                if (found == null)
                {
                    GameObject part = Engine.CreatePart(this, type.Name);
                    found = part.GetComponent(type);
                }
            }
            return found;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        private Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                Component found = child.gameObject.FindInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            // On a miss, a blank object also gets the component added to itself. Unity returns
            // null instead.
            return blank && Engine.CanAdd(type) ? AddComponent(type) : null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            result.AddRange(components.FindAll(c => type.IsInstanceOfType(c)));
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.CollectInChildren(type, includeInactive, result);
            }
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            List<Component> result = new List<Component>();
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    result.AddRange(t.gameObject.GetComponents(type));
                }
            }
            return result.ToArray();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return Array.ConvertAll(GetComponentsInParent(typeof(T), includeInactive), c => (T)(object)c);
        }

        public void SendMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, value, true, options);
        }

        public void SendMessageUpwards(string methodName)
        {
            SendMessageUpwards(methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            SendMessageUpwards(methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            SendMessageUpwards(methodName, null, false, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            SendMessageUpwards(methodName, value, true, options);
        }

        private void SendMessageUpwards(string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            List<GameObject> targets = new List<GameObject>();
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                targets.Add(t.gameObject);
            }
            Engine.SendMessage(targets, methodName, value, hasValue, options);
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, true, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, false, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            BroadcastMessage(methodName, parameter, true, options);
        }

        private void BroadcastMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            List<GameObject> targets = new List<GameObject>();
            CollectActive(targets);
            Engine.SendMessage(targets, methodName, value, hasValue, options);
        }

        private void CollectActive(List<GameObject> result)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            result.Add(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.CollectActive(result);
            }
        }

        // A name finds an active object anywhere; a path walks down from an object named like its first part
        // ("A/B"), or from a root ("/A/B"); a blank prefab on the way holds the part looked up.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                return null;
            }
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject start in name[0] == '/' ? Engine.SceneRoots() : Engine.SceneObjects())
            {
                if (start.name != parts[0] || !start.activeInHierarchy)
                {
                    continue;
                }
                Transform t = start.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    Transform next = t.FindDirect(parts[i], true);
                    // Unity's Find gives null when a step of the path is missing. Here the walk
                    // goes on through the new part.
                    t = next == null && t.gameObject.blank ? Engine.CreatePart(t.gameObject, parts[i]).transform : next;
                }
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
